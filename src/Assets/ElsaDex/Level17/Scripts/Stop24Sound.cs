/*
 * On interaction, waits until the linked Play24Sound reports LoadFinish, then stops the music with
 * the GUID it stored. It clears that GUID afterward, so a second stop does nothing.
 */
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP
{
    public class Stop24Sound : InteractBase
    {
        [SerializeField] Play24Sound _playSoundInteract;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_playSoundInteract != null)
            {
                // If LoadFinish never becomes true, this coroutine stays suspended here.
                yield return new WaitUntil(() => _playSoundInteract.LoadFinish);
                if (!string.IsNullOrEmpty(_playSoundInteract.Guid))
                {
                    AudioManager.Instance.StopMusicByGUID(_playSoundInteract.Guid);
                    _playSoundInteract.Guid = null;
                }
            }
        }
    }
}
