/*
 * Raises or lowers a character dropped into the pool's drag area by a vertical offset chosen by
 * its type. Awake listens for new items. The handler changes only the anchored y, and leaves other
 * types and non-characters alone.
 */
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level28.Scripts
{
    public class Pool : MonoBehaviour
    {
        [SerializeField] private DragArea2D _dragArea;
        [SerializeField] private float _kidOffset;
        [SerializeField] private float _babyOffset;

        private void Awake()
        {
            _dragArea.OnNewItemAdded += OnNewItemAdded;
        } 

        private void OnNewItemAdded(DragItem2D obj)
        {
            CharacterController characterController = obj.GetComponent<CharacterController>();
            if (characterController != null)
            {
                if (characterController.GetCurrentCharacterType() == CharacterController.CharacterType.Kid)
                {
                    // Adds to the current y, so a kid at y 100 with an offset of −30 ends at 70.
                    obj.RectTransform.anchoredPosition = new Vector2(obj.RectTransform.anchoredPosition.x, obj.RectTransform.anchoredPosition.y + _kidOffset);
                }
                else if (characterController.GetCurrentCharacterType() == CharacterController.CharacterType.Baby)
                {
                    obj.RectTransform.anchoredPosition = new Vector2(obj.RectTransform.anchoredPosition.x, obj.RectTransform.anchoredPosition.y + _babyOffset);
                }
            }
        }
    }
}
