/*
 * Puts the character under _parent to sleep by playing a looping snore, showing a sleep particle
 * on its head hover area and setting the sleeping eyes. The interaction logic does this setup. So
 * does the yan coroutine, half a second after Start, when index is not 0. The character's first
 * drag then switches emoji and eyes, sends a face event, stops the snore and the particle, and
 * unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MainApp.Script.Drag2D;
using UnityEngine.UI;
using DG.Tweening;
using MainApp.Script.Interact;

namespace MAINAPP
{
    public class PlayEmoji : InteractBase
    {
        public Transform _parent;
        public UIController uiController;
        public int index;
        public DragItem2D item2D;
        private DragToolPlayer playerTab;
        public locateSleep _sleep;
        ParticleSystem particle;
        /// <summary>
        /// GUID of the snore track now playing, kept so it can be stopped later.
        /// </summary>
        private string audioID;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            yield return new WaitForFixedUpdate();
            playerTab = _parent.GetChild(0).gameObject.GetComponent<DragToolPlayer>();
            item2D = _parent.GetChild(0).gameObject.GetComponent<DragItem2D>();
            item2D.OnBeginDragEvent += Item2D_OnBeginDragEvent;
            // Each callback stops the previously stored snore before storing the new GUID, so only
            // the latest one is tracked.
            Util.PlayMusic("snore", (a) =>
            {
                if (!string.IsNullOrEmpty(audioID))
                    AudioManager.Instance.StopMusicByGUID(audioID);
                audioID = a;
            }, 1f, true);
            // An existing sleep particle under the character is reused and played. Otherwise a new
            // one is created from _sleep under HeadHoverArea of the character's last child and is
            // not played here.
            if (_parent.GetChild(0).gameObject.GetComponentInChildren<locateSleep>())
            {
                locateSleep lSleep = _parent.GetChild(0).gameObject.GetComponentInChildren<locateSleep>();
                particle = lSleep.GetComponent<ParticleSystem>();
                particle.Play();
            }
            else
            {
                Transform parent = _parent.GetChild(0).GetChild(_parent.GetChild(0).childCount - 1).Find("HeadHoverArea");
                locateSleep sleep = Instantiate(_sleep, parent);
                sleep.transform.localPosition = Vector3.zero;
                particle = sleep.GetComponent<ParticleSystem>();
            }
            playerTab.ChangeEyes(0);
        }
        private void Item2D_OnBeginDragEvent(DragItem2D obj)
        {
            playerTab.PlayEmoji(0, true);
            playerTab.ChangeEyes(1);
            // Sends the event name "face0".
            uiController.SendEvt("face" + 0.ToString());
            if (!string.IsNullOrEmpty(audioID))
                AudioManager.Instance.StopMusicByGUID(audioID);
            // Unsubscribing makes this handler run only on the first drag after setup.
            item2D.OnBeginDragEvent -= Item2D_OnBeginDragEvent;
            particle?.Stop();
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(yan());
          
        }
        IEnumerator yan()
        {
            yield return new WaitForSeconds(.5f);
            // With index 0 this delayed setup is skipped, leaving it to the interaction logic.
            if (_parent.childCount > 0 && index != 0)
            {
                playerTab = _parent.GetChild(0).gameObject.GetComponent<DragToolPlayer>();
                item2D = _parent.GetChild(0).gameObject.GetComponent<DragItem2D>();
                item2D.OnBeginDragEvent += Item2D_OnBeginDragEvent;
                playerTab.PlayEmoji(0, true);
                playerTab.ChangeEyes(0);
                Util.PlayMusic("snore", (a) =>
                {
                    if (!string.IsNullOrEmpty(audioID))
                        AudioManager.Instance.StopMusicByGUID(audioID);
                    audioID = a;
                }, 1f, true);
                yield return new WaitForSeconds(.5f);
                Transform parent = _parent.GetChild(0).GetChild(_parent.GetChild(0).childCount - 1).Find("HeadHoverArea");
                locateSleep sleep = Instantiate(_sleep, parent);
                sleep.transform.localPosition = Vector3.zero;
                particle = sleep.GetComponent<ParticleSystem>();
                
            }
        }

    }
}
