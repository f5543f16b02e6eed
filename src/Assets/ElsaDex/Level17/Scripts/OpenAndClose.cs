/*
 * On interaction, flips the active state of whichever of _close and _open are assigned, then plays
 * the sound that matches the resulting state.
 */
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP
{
    public class OpenAndClose : InteractBase
    {
        [SerializeField] GameObject _close;
        [SerializeField] GameObject _open;
        [SerializeField] string _closeAudio;
        [SerializeField] string _openAudil;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_close != null)
            {
                _close.SetActive(!_close.activeSelf);
            }
            if (_open != null)
            {
                _open.SetActive(!_open.activeSelf);
            }
            // Checked after the flip. If _close is now active, its clip plays; else if _open is
            // now active, its clip plays. At most one sound plays, and an empty name plays
            // nothing.
            if (_close != null && _close.activeSelf && _closeAudio != "")
            {
                Util.PlaySoundName(_closeAudio);
            }
            else if (_open != null && _open.activeSelf && _openAudil != "")
            {
                Util.PlaySoundName(_openAudil);
            }
        }
    }
}
