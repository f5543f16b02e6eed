/*
 * After the base interaction logic finishes, switches the current room's secondary background
 * music to the clip named in _bgmName, using the room ID from RoomController.
 */
using HotFix.Common;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix.Interact
{
    public class ChangeBGMInteract : InteractBase
    {
        [SerializeField]
        private string _bgmName;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            Util.PlaySubBGM(RoomController.Instance.RoomID, _bgmName);
        }
    }
}
