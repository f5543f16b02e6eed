/*
 * When this item finishes attaching under a hand holder that matches its isLeft side and has a
 * child named "switch anim", it turns 180 degrees, moves up by its own height and saves the new
 * transform.
 */
using HotFix.Common;
using MainApp;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class ScissorsHand : MonoBehaviour
    {
        public bool isLeft = true;

        private void Awake()
        {
            transform.GetComponent<DragItem2D>().OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D item, AttachArea2D area)
        {
            // The holder name is read from the grandparent. The left and right names differ in
            // case, so each must match exactly.
            if ((isLeft && transform.parent.parent.name == "Left hand holder" ||
                 !isLeft && transform.parent.parent.name == "right hand holder")
                && transform.Find("switch anim"))
            {
                transform.localEulerAngles = new Vector3(0, 0, 180);
                transform.SetLocalPosY(transform.localPosition.y + transform.GetComponent<RectTransform>().sizeDelta.y);
                RoomSaveManager.Instance.SaveGameObjectTransform(transform, true, false);
            }
        }
    }
}
