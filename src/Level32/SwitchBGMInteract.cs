/*
 * After the base logic runs, each interaction flips between two sub-BGM tracks for the current
 * room.
 */
using System.Collections;
using HotFix.Common;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level13.Common.Interact
{
	/// <summary>
	/// 切换BGM交互，会根据玩家交互时触碰到的切换物改变当前影响区域的BGM
	/// </summary>
    public class SwitchBGMInteract : InteractBase
    {
        [SerializeField] private bool _isBGM1 = true;
        [SerializeField] private string _bgm1Name;
        [SerializeField] private string _bgm2Name;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            // The flag flips before a track plays, so with the default of true the first
            // interaction plays _bgm2Name.
            _isBGM1 = !_isBGM1;
            
            if (_isBGM1)
            {
                Util.PlaySubBGM(RoomController.Instance.RoomID, _bgm1Name);
            }
            else
            {
                Util.PlaySubBGM(RoomController.Instance.RoomID, _bgm2Name);
            }
        }
    }
}
