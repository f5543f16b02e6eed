/*
 * Ties a draggable tray to a character's foot. When the tray attaches on the foot layer to an area
 * under a CharacterController, its back visual is moved just behind the character and the tray's
 * own attach area is switched off. Dragging either the tray or the character undoes this, and
 * _characterController links those handlers. A coroutine started in Awake drops the tray if it
 * begins already attached.
 */
using System.Collections;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    public class FootBathTray : MonoBehaviour
    {
        [SerializeField]
        private DragItem2D _dragItem2D;

        [SerializeField]
        private AttachArea2D _attachArea2D;

        [SerializeField]
        private int _footLayer;

        [SerializeField]
        private RectTransform _backVisual;

        [SerializeField]
        private string _soundName = "wet liquid fart1";

        private HotFix.Common.CharacterController _characterController;

        private void Awake()
        {
            _dragItem2D.OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
            _dragItem2D.OnBeginDragEvent += HandleOnBeginDragEvent;
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnNewItemAdded;
            _attachArea2D.OnDetachItemEvent += HandleOnItemLeave;
            AutoDetachOnStart();
        }

        private void HandleOnItemLeave(Transform obj)
        {
            // Runs when something leaves the tray's area; giving back the foot layer lets the tray
            // attach to a foot again.
            _dragItem2D.AttachItem.TryAddLayer(_footLayer);
        }

        private void HandleOnNewItemAdded(AttachItem2D obj)
        {
            _dragItem2D.AttachItem.TryRemoveLayer(_footLayer);
        }

        private void HandleOnBeginDragEvent(DragItem2D obj)
        {
            // Unsubscribing matters because otherwise a later drag of that character would still
            // reparent and drop the tray.
            ResetVisual();
            if (_characterController != null)
            {
                _characterController.GetComponent<DragItem2D>().OnBeginDragEvent -=
                    HandleOnCharacterBeginDrag;
                _characterController = null;
            }
        }

        private void ResetVisual()
        {
            // Puts the back visual under the tray at its origin and as first child, so it draws
            // behind the tray's other children.
            _backVisual.SetParent(transform);
            _backVisual.anchoredPosition = Vector2.zero;
            _backVisual.SetSiblingIndex(0);
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D arg2, AttachArea2D area)
        {
            if (layer == _footLayer)
            {
                var controller = area.GetComponentInParent<HotFix.Common.CharacterController>();
                if (controller != null)
                {
                    _characterController = controller;
                    // Inserting at the character's sibling index shifts the character one place
                    // later, so the visual draws just behind it: with the character at index 3,
                    // the visual takes 3 and the character moves to 4.
                    _backVisual.SetParent(controller.transform.parent);
                    _backVisual.SetSiblingIndex(controller.transform
                        .GetSiblingIndex());
                    controller.GetComponent<DragItem2D>().OnBeginDragEvent +=
                        HandleOnCharacterBeginDrag;
                    
                    if (!string.IsNullOrEmpty(_soundName))
                    {
                        Util.PlaySoundName(_soundName);
                    }
                    
                    // The tray's area stays off while it sits on a foot; it is switched back on
                    // only when the character is dragged.
                    _attachArea2D.ToggleCollider(false);
                }
            }
        }

        private void HandleOnCharacterBeginDrag(DragItem2D obj)
        {
            obj.OnBeginDragEvent -= HandleOnCharacterBeginDrag;
            _attachArea2D.ToggleCollider(true);
            _characterController = null;
            ResetVisual();
            // The character moved away, so the tray goes to the input manager's release node and
            // falls instead of staying on the foot.
            _dragItem2D.transform.SetParent(InputManager.Instance.ReleaseParentNode);
            _dragItem2D.TriggerFallDownEffect(false);
        }
        
        [ContextMenu("AutoDetachOnStart")]
        private void AutoDetachOnStart()
        {
            StartCoroutine(AutoDetach());
        }
        
        /// <summary>
        /// Polls each frame for up to five seconds. On the first frame that has an attached area,
        /// it exits that area, removes it from the list, reparents to the drag parent and drops,
        /// then stops.
        /// </summary>
        private IEnumerator AutoDetach()
        {
            float timer = 0;
            while (timer < 5f)
            {
                if (_dragItem2D.AttachItem.AttachedArea != null)
                {
                    var area = _dragItem2D.AttachItem.AttachedArea;
                    _dragItem2D.AttachItem.AttachedArea.DoItemExitInteract(_dragItem2D.AttachItem);
                    if (_dragItem2D.AttachItem.AttachedAreas.Contains(area))
                    {
                        _dragItem2D.AttachItem.AttachedAreas.Remove(area);
                    }
                    
                    _dragItem2D.transform.SetParent(_dragItem2D.Drag.dragingParentNode);
                    _dragItem2D.TriggerFallDownEffect(false);
                    yield break;
                }

                timer += Time.deltaTime;
                yield return null;
            }
        }
    }
}
