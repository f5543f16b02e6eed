/*
 * Each trigger alternates, after the base logic, between playing this instance's _bgmName and the
 * track named "bgm" as the current room's sub-BGM.
 */
using System.Collections;
using System.Collections.Generic;
using HotFix.Common;
using MAINAPP;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Interact
{
    public class SwitchBGMInteractAdvanced : InteractBase
    {
        [SerializeField]
        private string _bgmName;
        
        /// <summary>
        /// Static, so the state is shared by every instance: one instance can start its track, and
        /// the next trigger on any instance switches back to "bgm".
        /// </summary>
        private static bool _isPlaying;
       
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            if (!_isPlaying)
            {
                Util.PlaySubBGM(RoomController.Instance.RoomID, _bgmName);
            }
            else
            {
                Util.PlaySubBGM(RoomController.Instance.RoomID, "bgm");
            }

            _isPlaying = !_isPlaying;
        }
    }
}
