/*
 * Adjusts a character once it finishes attaching to this bed. It looks up the items held in each
 * hand (the first child of the holder's first child), disables the hand holders, straightens those
 * items' rotation, and nudges the character's anchored position by a baby or kid offset. A
 * one-shot begin-drag handler then re-enables the holders and restarts blinking when the character
 * is next dragged away.
 */
using UnityEngine;
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using MAINAPP.ElsaDex.Level30.Scripts;
using System;
using HotFix;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP
{
    public class Bed_43 : Bed
    {
        [SerializeField]
        private Vector2 _kidOffset2;

        [SerializeField]
        private Vector2 _babyOffset2;

        private AttachArea2D _attachArea2;

        private void Awake()
        {
            _attachArea2 = GetComponent<AttachArea2D>();
            _attachArea2.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            // Only attachments whose drag parent carries a CharacterController are adjusted. Any
            // other item attaches with no change.
            var characterController = obj.DragParent.GetComponent<CharacterController>();
            if (characterController != null)
            {
                DragItem2D leftItem = null;
                DragItem2D rightItem = null;
                if (characterController._leftHandHolder != null && characterController._leftHandHolder.transform.GetChild(0).childCount > 0) {
                    leftItem = characterController._leftHandHolder.transform.GetChild(0).GetChild(0).GetComponent<DragItem2D>();
                }
                if (characterController.RightHandHolder != null && characterController.RightHandHolder.transform.GetChild(0).childCount > 0)
                {
                    rightItem = characterController.RightHandHolder.transform.GetChild(0).GetChild(0).GetComponent<DragItem2D>();
                }
               
                // Holders are disabled before the held items are straightened, and they stay
                // disabled until the character is dragged again.
                characterController.ToggleHoldersEnable(false);
               
                if(leftItem!=null)
                {
                    leftItem.transform.localRotation = Quaternion.identity;
                    leftItem = null;
                }
                if(rightItem!=null)
                {
                    rightItem.transform.localRotation = Quaternion.identity;
                    rightItem = null;
                }
                Action<DragItem2D> onBeginDrag = null;
                // The handler removes itself on the first drag begin, so each attach adds exactly
                // one pending handler. That handler re-enables the holders and sets blinking, both
                // on DragToolPlayer and on the SpineManager when one exists.
                onBeginDrag = (DragItem2D item) =>
                {
                    item.OnBeginDragEvent -= onBeginDrag;
                    characterController.ToggleHoldersEnable(true);
                    characterController.DragToolPlayer.isBlink = true;
                    if (characterController.SpineManager != null)
                    {
                        characterController.SpineManager.Blink(true);
                    }
                };
                obj.DragParent.OnBeginDragEvent += onBeginDrag;
                // The offset is added to the current anchored position. A baby placed at (0,0)
                // with _babyOffset2 of (0,40) ends at (0,40), and other character types get no
                // offset.
                if (characterController.GetCurCharacterType() == CharacterController.CharacterType.Baby)
                {
                    obj.DragParent.RectTransform.anchoredPosition += _babyOffset2;
                }
                else if (characterController.GetCurCharacterType() == CharacterController.CharacterType.Kid)
                {
                    obj.DragParent.RectTransform.anchoredPosition += _kidOffset2;
                }
            }

        }
    }
}
