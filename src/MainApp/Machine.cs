/*
 * Drives a machine slot. While it holds more than its one fixed child, it shows the open sprites,
 * hides the closed ones and keeps a looping noise playing. With exactly one child it restores the
 * closed sprites and stops the noise by its stored id. On the first frame an extra child appears,
 * it plays a button sound, shakes child 1 and starts a coroutine that re-arms the trigger.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace MainApp
{
    public class Machine : DragTool
    {
        private bool IsTri;

        public string currentSound;

        void Start()
        {
        }

        void Update()
        {
            // This branch and the next exclude each other, so on the triggering frame the sprites
            // and the noise wait until the next frame.
            if (transform.childCount != 1 && !IsTri)//Save机器的动画以及声音
            {
                Util.PlaySoundName("bottom_Save button");
                IsTri = true;
                transform.GetChild(1).DOShakePosition(2, 5, 10, 90);
                StartCoroutine(New());
            }
            else if (transform.childCount != 1)
            {
                transform.parent.Find("open1").gameObject.SetActive(true);
                transform.parent.Find("open2").gameObject.SetActive(true);
                transform.parent.Find("close1").gameObject.SetActive(false);
                transform.parent.Find("close2").gameObject.SetActive(false);
                // The noise is started only while no id is stored, so one loop runs per occupied
                // period.
                if (string.IsNullOrEmpty(currentSound))
                   Util.PlayMusic("Electric Noise 1 (2)", str => { currentSound = str; }, 1, true);
            }
            else
            {
                transform.parent.Find("open1").gameObject.SetActive(false);
                transform.parent.Find("open2").gameObject.SetActive(false);
                transform.parent.Find("close1").gameObject.SetActive(true);
                transform.parent.Find("close2").gameObject.SetActive(true);
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
            }
        }
        
        /// <summary>
        /// The 0.2 s delay runs before the count is watched. IsTri resets only after the count is
        /// back to one, so the shake and the sound happen once per inserted item.
        /// </summary>
        IEnumerator New()
        {
            yield return new WaitForSeconds(0.2f);
            yield return new WaitUntil(() => transform.childCount == 1);
            IsTri = false;
        }
    }
}
