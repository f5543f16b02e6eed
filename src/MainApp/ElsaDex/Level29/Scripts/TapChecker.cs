/*
 * A Button whose click can fire on pointer down. With the flag set, onClick runs as the pointer
 * goes down and the later click is ignored, so each tap fires once. With the flag cleared, it acts
 * as an ordinary Button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    public class TapChecker : Button
    {
        [SerializeField]
        private bool _sendTapEventWhenPointerDown = true;
        
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (_sendTapEventWhenPointerDown)
            {
                base.OnPointerClick(eventData);
            }
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!_sendTapEventWhenPointerDown)
            {
                base.OnPointerClick(eventData);
            }
        }
    }
}
