/*
 * A slide-bar item that remembers the CharacterCommandDetector whose collider it last entered, and
 * sends its configured command type and index to that detector when a drag ends. Trigger enter
 * stores the detector. Trigger exit clears it only if it is the stored one. Init hooks the
 * end-drag handler onto the base item's drag component.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HotFix.Common
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class CharacterCommandDragItem : SlideDragBarItem
    {
        [SerializeField]
        private CharacterCommandDetector.CommandType _commandType;
        [SerializeField]
        private int _index;

        private CharacterCommandDetector _characterCommandDetector;

        public override void Init(bool isHorizontal)
        {
            base.Init(isHorizontal);
            // Each call to Init adds another subscription, so a second Init would send the command
            // twice per drag.
            _uguiDrag.OnEndDragAction += HandleOnEndDragAction;
        }

        private void HandleOnEndDragAction(UGUIDrag drag, PointerEventData eventData)
        {
            if (_characterCommandDetector != null)
            {
                _characterCommandDetector.HandleOnCharacterCommand(_commandType, _index);
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            CharacterCommandDetector commandDetector = other.GetComponent<CharacterCommandDetector>();
            if (commandDetector != null)
            {
                _characterCommandDetector = commandDetector;
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            CharacterCommandDetector commandDetector = other.GetComponent<CharacterCommandDetector>();
            // Comparing with the stored detector keeps a newer overlap from being cleared when an
            // older collider is left.
            if (commandDetector != null && _characterCommandDetector == commandDetector)
            {
                _characterCommandDetector = null;
            }
        }
    }
}
