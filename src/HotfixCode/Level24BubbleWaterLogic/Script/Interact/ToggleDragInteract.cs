/*
 * Sets the drag component's enabled state to _isDraggable. The base logic is started as a separate
 * coroutine, so the toggle happens at once instead of waiting for it.
 */
using System.Collections;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class ToggleDragInteract : InteractBase
    {
        [SerializeField]
        private UGUIDrag _drag;
        [SerializeField]
        private bool _isDraggable;
        public UGUIDrag Drag { set { _drag = value; } }
        protected override IEnumerator DoMyInteractLogic()
        {
            StartCoroutine(base.DoMyInteractLogic());

            if (_drag != null)
            {
                _drag.enabled = _isDraggable;
            }

            yield break;
        }
    }
}
