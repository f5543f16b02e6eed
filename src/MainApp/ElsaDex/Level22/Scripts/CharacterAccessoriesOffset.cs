/*
 * Shifts a dragged accessory by an offset for the character's type once it finishes attaching to
 * an area that holds a character. Awake takes the sibling AttachItem2D and listens to its drag
 * parent's attach-finished event; the handler reads the character type from the area's holder.
 */
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level22.Scripts
{
    [RequireComponent(typeof(AttachItem2D))]
    public class CharacterAccessoriesOffset : MonoBehaviour
    {
        [SerializeField] private Vector2 _kidOffset = new Vector2(0, 0);
        [SerializeField] private Vector2 _babyOffset = new Vector2(0, 0);

        private AttachItem2D _attachItem2D;

        private void Awake()
        {
            _attachItem2D = GetComponent<AttachItem2D>();
            _attachItem2D.DragParent.OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D item, AttachArea2D area)
        {
            CharacterItemHolder holder = area.GetComponent<CharacterItemHolder>();
            if (holder != null)
            {
                CharacterController.CharacterType characterType = holder.CharacterController.GetCurrentCharacterType();
                // The offset is added to the current anchored position each time an attach
                // finishes; types other than Kid and Baby leave the position unchanged.
                if (characterType == CharacterController.CharacterType.Kid)
                {
                    _attachItem2D.DragParent.RectTransform.anchoredPosition += _kidOffset;
                }
                else if (characterType == CharacterController.CharacterType.Baby)
                {
                    _attachItem2D.DragParent.RectTransform.anchoredPosition += _babyOffset;
                }
            }
        }
    }
}
