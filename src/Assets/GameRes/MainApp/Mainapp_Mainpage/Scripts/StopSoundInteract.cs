/*
 * Interaction that stops the sound started by a linked PlaySoundInteract, after the base
 * interaction logic has run. It first waits until that interaction reports LoadFinish, so a stop
 * requested while the sound is still loading takes effect once the GUID exists.
 */
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace MainApp
{
    public class StopSoundInteract : InteractBase
    {
        [SerializeField]
        private PlaySoundInteract _playSoundInteract;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_playSoundInteract != null)
            {
                // The wait continues for as long as LoadFinish stays false.
                yield return new WaitUntil(() => _playSoundInteract.LoadFinish);
                if (!string.IsNullOrEmpty(_playSoundInteract.Guid))
                {
                    AudioManager.Instance.StopMusicByGUID(_playSoundInteract.Guid);
                    // Clearing the GUID makes a second stop do nothing instead of calling the
                    // audio manager again with an old id.
                    _playSoundInteract.Guid = null;
                }
            }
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
    }
}
