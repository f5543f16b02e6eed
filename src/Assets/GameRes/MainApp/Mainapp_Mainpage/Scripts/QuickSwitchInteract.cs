/*
 * Interaction that flickers through a list of objects, showing one at a time in order for
 * _switchInterval seconds each, for as long as an optional sound lasts. It waits for the sound's
 * clip to arrive through the play callback and works out the number of switches from the clip
 * length. It then cycles through the list with wraparound and hides everything at the end.
 */
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp
{
    public class QuickSwitchInteract : InteractBase
    {
        /// <summary>
        /// Must hold at least one object, because index 0 is shown on the first switch.
        /// </summary>
        [SerializeField]
        private List<GameObject> _targetObjects;

        [SerializeField]
        private float _switchInterval = 0.1f;

        [SerializeField]
        private string _sound;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            bool wait = false;
            AudioClip audioClip = null;
            // With no sound name, the wait flag is set at once and audioClip stays null, which
            // gives the fixed count of 10.
            if (!string.IsNullOrEmpty(_sound))
            {
                Util.PlaySoundName(_sound, 1f, 0f, delegate (AudioClip clip)
                {
                    wait = true;
                    audioClip = clip;
                });
            }
            else
            {
                wait = true;
            }
            // Blocks until the play callback has fired, and no object is switched before then.
            yield return new WaitUntil(() => wait);
            int switchCount = 10;
            if (audioClip != null)
            {
                // The count follows the clip length: a 1.25 s clip with a 0.1 s interval gives
                // ceil(12.5) = 13 switches, and _switchInterval must be above zero for this
                // division to give a usable count.
                switchCount = Mathf.CeilToInt(audioClip.length / _switchInterval);
            }
            int index = 0;
            for (int i = 0; i < switchCount; i++)
            {
                DisableAll();
                _targetObjects[index].gameObject.SetActive(value: true);
                index++;
                // Wraps around, so with 3 objects the shown sequence is 0, 1, 2, 0, 1 and so on.
                if (index >= _targetObjects.Count)
                {
                    index = 0;
                }
                yield return new WaitForSeconds(_switchInterval);
            }
            // Leaves every object hidden once the switching ends.
            DisableAll();
        }

        //自制混淆代码 勿动
        void pricessworld()
        {

            int worldskill = 111;

            if (worldskill != 1 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2)
            {

            }
            else
            {

            }

        }

        //自制混淆代码 勿动

        private void DisableAll()
        {
            _targetObjects.ForEach(delegate (GameObject obj)
            {
                obj.SetActive(value: false);
            });
        }
    }
}
