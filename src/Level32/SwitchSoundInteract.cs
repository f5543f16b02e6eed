/*
 * After the base logic runs, each interaction toggles a sound: turning it on starts _soundName
 * through the music player and keeps its handle, and turning it off stops the sound by that
 * handle.
 */
using System.Collections;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level13.Common.Interact
{
	/// <summary>
	/// 开关音效交互
	/// </summary>
    public class SwitchSoundInteract : InteractBase
    {
        [SerializeField] private string _soundName;

        [SerializeField] private bool _isOn;
        private string _guid;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            _isOn = !_isOn;

            if (_isOn)
            {
                // The handle arrives through the callback; turning off before it has arrived stops
                // nothing.
                Util.PlayMusic(_soundName, guid => { _guid = guid; });
            }
            else
            {
                if (!string.IsNullOrEmpty(_guid))
                {
                    AudioManager.Instance.StopMusicByGUID(_guid);
                }
            }
        }
    }
}
