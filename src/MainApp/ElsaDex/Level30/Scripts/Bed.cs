/*
 * When a character finishes attaching to this bed's AttachArea2D, the bed turns off the
 * character's holders and shifts it by a serialized offset chosen by its type. The next drag off
 * the bed turns the holders back on and starts blinking.
 */
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;
namespace MAINAPP.ElsaDex.Level30.Scripts
{
    [RequireComponent(typeof(AttachArea2D))]
    public class Bed : MonoBehaviour
    {
        [SerializeField] private Vector2 _kidOffset;
        [SerializeField] private Vector2 _babyOffset;
        
        private AttachArea2D _attachArea;
        
        private void Awake()
        {
            _attachArea = GetComponent<AttachArea2D>();
            _attachArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            var characterController = obj.DragParent.GetComponent<CharacterController>();
            if (characterController != null)
            {
                characterController.ToggleHoldersEnable(false);
                // The variable is declared null first so that the lambda can refer to itself and
                // unsubscribe. The handler therefore runs only on the first drag after this
                // attach.
                System.Action<DragItem2D> onBeginDrag = null;
                onBeginDrag = item =>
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

                // A Baby gets _babyOffset and a Kid gets _kidOffset, while any other type stays
                // where the attach left it. The offset adds to anchoredPosition, so (0,0) plus
                // (10,-5) gives (10,-5).
                if (characterController.GetCurCharacterType() == CharacterController.CharacterType.Baby)
                {
                    obj.DragParent.RectTransform.anchoredPosition += _babyOffset;
                }
                else if (characterController.GetCurCharacterType() == CharacterController.CharacterType.Kid)
                {
                    obj.DragParent.RectTransform.anchoredPosition += _kidOffset;
                }
            }
        }
    }
}
