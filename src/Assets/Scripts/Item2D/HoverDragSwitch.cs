/*
 * Turns a UGUIDrag on or off as an interaction. When turning it off, it also releases the pointer
 * and shrinks the item back.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace MAINAPP
{
    public class HoverDragSwitch : InteractBase
    {
        public UGUIDrag _drag;
        public bool isSwitch;
        public Vector3 restSize;
        public HoverItemY itemY;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (!isSwitch)
            {
                // Clears the pointer event the input manager holds, shrinks the item to restSize
                // over 0.3 s and sets itemY.ison false. HoverItemY's trigger callbacks then do
                // nothing until the next drag begins.
                HotFix.Common.InputManager.Instance._currentPointerEventData = null;
                _drag.transform.DOScale(restSize,0.3f);
                if (itemY!=null)
                {
                    itemY.ison = false;
                }
            }
            _drag.enabled = isSwitch;
        }

       
    }
}
