/*
 * Editor helper that wires a drink prefab's interact components to the draggable item that owns
 * it, run by hand from the component's context menu in three variants. Each variant finds the
 * nearest AttachItem2D among its parents and the DragItem2D above that. It gives that item, or its
 * Drag, to a ToggleDragInteract on this object and to components found at fixed child paths under
 * "set fill amount/exit area". It then registers attach layer 106 on the AttachItem2D, with an
 * AttachInfo that fires this object's ToggleDragInteract and shifts the item down by the drag
 * item's height. Every lookup is null-checked, so a missing component or path just skips that
 * step.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;

namespace MAINAPP.ElsaDex.Level13.Common.Interact
{
    using HotFix.Interact;
    using UnityEngine;

    public class DrinkInteractUtil : MonoBehaviour
    {
        /// <summary>
        /// Runs only when chosen from the component's context menu; nothing calls it automatically.
        /// </summary>
        [ContextMenu("Drink once")]
        private void SetReference()
        {
            // set drag data
            var toggleDragInteract = GetComponent<ToggleDragInteract>();
            // The chain is this object, then the nearest AttachItem2D above it, then the nearest
            // DragItem2D above that; if any link is missing, the Drag field keeps its old value.
            if (toggleDragInteract != null)
            {
                var attachItem2D = GetComponentInParent<AttachItem2D>();
                if (attachItem2D != null)
                {
                    // GetComponentInParent checks the AttachItem2D's own object first, so a
                    // DragItem2D on that same object wins over any ancestor.
                    var dragItem2D = attachItem2D.GetComponentInParent<DragItem2D>();
                    if (dragItem2D != null)
                    {
                        toggleDragInteract.Drag = dragItem2D.Drag;
                    }
                }
            }

            // set exit data
            var exitArea = transform.Find("set fill amount/exit area");
            // transform.Find with a slash path walks named children from this object; renaming or
            // moving any node on the path makes Find return null, and the step is skipped without
            // any message.
            if (exitArea != null)
            {
                var exitAreaInteract = exitArea.GetComponent<ExitAreaInteract>();
                if (exitAreaInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        var dragItem2D = attachItem2D.GetComponentInParent<DragItem2D>();
                        if (dragItem2D != null)
                        {
                            // The exit area gets the DragItem2D itself, while the toggle interacts
                            // get only its Drag.
                            exitAreaInteract.Item = dragItem2D;
                        }
                    }
                }
            }

            // set reset attach info
            var removeLayer = transform.Find("set fill amount/exit area/remove drink layer");
            if (removeLayer != null)
            {
                var setAttachLayerInteract = removeLayer.GetComponent<SetAttachLayerInteract>();
                if (setAttachLayerInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        // This SetAttachLayerInteract gets the AttachItem2D itself as its target.
                        setAttachLayerInteract.AttachItem = attachItem2D;
                    }
                }
            }

            // set drag data
            var enableDrag = transform.Find("set fill amount/exit area/enable drag");
            // This is a second ToggleDragInteract, nested under the exit area, and it gets the
            // same Drag as the one on this object.
            if (enableDrag != null)
            {
                var toggleInteract = enableDrag.GetComponent<ToggleDragInteract>();
                if (toggleInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        var dragItem2D = attachItem2D.GetComponentInParent<DragItem2D>();
                        if (dragItem2D != null)
                        {
                            toggleInteract.Drag = dragItem2D.Drag;
                        }
                    }
                }
            }

            var attachItem = GetComponentInParent<AttachItem2D>();
            // HasTargetLayer prevents duplicates, so running the menu item again on the same
            // prefab adds neither a second collider layer nor a second AttachInfo for 106.
            if (attachItem != null && !attachItem.HasTargetLayer(106))
            {
                attachItem.AddColliderLayer(106);

                // Offset example: if the DragItem2D's RectTransform has a sizeDelta of (80, 120),
                // the offset is (0, -120), one item height straight down. If no DragItem2D is
                // found, Offset keeps the AttachInfo's default.
                var attachInfo = new AttachItem2D.AttachInfo();
                attachInfo.Layer = 106;
                // This is null when this object has no ToggleDragInteract; the AttachInfo is added
                // anyway.
                attachInfo.OnAttachedInteract = GetComponent<ToggleDragInteract>();
                var drag = attachItem.GetComponentInParent<DragItem2D>();
                if (drag != null)
                {
                    attachInfo.Offset = new Vector2(0, -drag.GetComponent<RectTransform>().sizeDelta.y);
                }

                // Added inside the same guard as the collider layer, so the layer and its
                // AttachInfo are only ever added together.
                attachItem.AddAttachInfo(attachInfo);
            }
        }

        /// <summary>
        /// Runs the same steps as "Drink once", with one extra: the first SetAttachLayerInteract in
        /// the exit area's PostInteracts list is taken out of that list.
        /// </summary>
        [ContextMenu("Drink multiple")]
        private void SetReference2()
        {
            Debug.Log("Drink multiple");
            // set drag data
            var toggleDragInteract = GetComponent<ToggleDragInteract>();
            if (toggleDragInteract != null)
            {
                var attachItem2D = GetComponentInParent<AttachItem2D>();
                if (attachItem2D != null)
                {
                    var dragItem2D = attachItem2D.GetComponentInParent<DragItem2D>();
                    if (dragItem2D != null)
                    {
                        toggleDragInteract.Drag = dragItem2D.Drag;
                    }
                }
            }

            // set exit data
            var exitArea = transform.Find("set fill amount/exit area");
            if (exitArea != null)
            {
                var exitAreaInteract = exitArea.GetComponent<ExitAreaInteract>();
                if (exitAreaInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        var dragItem2D = attachItem2D.GetComponentInParent<DragItem2D>();
                        if (dragItem2D != null)
                        {
                            exitAreaInteract.Item = dragItem2D;
                            // remove reset attach layer
                            var removeAttachLayerInteract = exitAreaInteract.PostInteracts.Find(interact => interact is SetAttachLayerInteract) as SetAttachLayerInteract;
                            if (removeAttachLayerInteract != null)
                            {
                                exitAreaInteract.PostInteracts.Remove(removeAttachLayerInteract);
                            }
                        }
                    }
                }
            }

            // set reset attach info
            var removeLayer = transform.Find("set fill amount/exit area/remove drink layer");
            // The remove-drink-layer node is still wired as in "Drink once"; the removal above
            // edits only the PostInteracts list.
            if (removeLayer != null)
            {
                var setAttachLayerInteract = removeLayer.GetComponent<SetAttachLayerInteract>();
                if (setAttachLayerInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        setAttachLayerInteract.AttachItem = attachItem2D;
                    }
                }
            }

            // set drag data
            var enableDrag = transform.Find("set fill amount/exit area/enable drag");
            if (enableDrag != null)
            {
                var toggleInteract = enableDrag.GetComponent<ToggleDragInteract>();
                if (toggleInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        var dragItem2D = attachItem2D.GetComponentInParent<DragItem2D>();
                        if (dragItem2D != null)
                        {
                            toggleInteract.Drag = dragItem2D.Drag;
                        }
                    }
                }
            }

            var attachItem = GetComponentInParent<AttachItem2D>();
            if (attachItem != null && !attachItem.HasTargetLayer(106))
            {
                attachItem.AddColliderLayer(106);

                var attachInfo = new AttachItem2D.AttachInfo();
                attachInfo.Layer = 106;
                attachInfo.OnAttachedInteract = GetComponent<ToggleDragInteract>();
                var drag = attachItem.GetComponentInParent<DragItem2D>();
                if (drag != null)
                {
                    attachInfo.Offset = new Vector2(0, -drag.GetComponent<RectTransform>().sizeDelta.y);
                }

                attachItem.AddAttachInfo(attachInfo);
            }
        }

        /// <summary>
        /// Same as "Drink once", plus one more SetAttachLayerInteract found deeper under the
        /// remove-drink-layer node, which also gets the AttachItem2D as its target.
        /// </summary>
        [ContextMenu("Drink recycle")]
        private void SetReference3()
        {
            // set drag data
            var toggleDragInteract = GetComponent<ToggleDragInteract>();
            if (toggleDragInteract != null)
            {
                var attachItem2D = GetComponentInParent<AttachItem2D>();
                if (attachItem2D != null)
                {
                    var dragItem2D = attachItem2D.GetComponentInParent<DragItem2D>();
                    if (dragItem2D != null)
                    {
                        toggleDragInteract.Drag = dragItem2D.Drag;
                    }
                }
            }

            // set exit data
            var exitArea = transform.Find("set fill amount/exit area");
            if (exitArea != null)
            {
                var exitAreaInteract = exitArea.GetComponent<ExitAreaInteract>();
                if (exitAreaInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        var dragItem2D = attachItem2D.GetComponentInParent<DragItem2D>();
                        if (dragItem2D != null)
                        {
                            exitAreaInteract.Item = dragItem2D;
                        }
                    }
                }
            }

            // set reset attach info
            var removeLayer = transform.Find("set fill amount/exit area/remove drink layer");
            if (removeLayer != null)
            {
                var setAttachLayerInteract = removeLayer.GetComponent<SetAttachLayerInteract>();
                if (setAttachLayerInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        setAttachLayerInteract.AttachItem = attachItem2D;
                    }
                }
            }

            // set drag data
            var enableDrag = transform.Find("set fill amount/exit area/enable drag");
            if (enableDrag != null)
            {
                var toggleInteract = enableDrag.GetComponent<ToggleDragInteract>();
                if (toggleInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        var dragItem2D = attachItem2D.GetComponentInParent<DragItem2D>();
                        if (dragItem2D != null)
                        {
                            toggleInteract.Drag = dragItem2D.Drag;
                        }
                    }
                }
            }

            // set recycle attach info
            var setLayer = transform.Find("set fill amount/exit area/remove drink layer/delay/set fill amount/set drink layer");
            // This path passes through "delay" and a second "set fill amount" node; if any name
            // along the way differs, the step is skipped.
            if (setLayer != null)
            {
                var setAttachLayerInteract = setLayer.GetComponent<SetAttachLayerInteract>();
                if (setAttachLayerInteract != null)
                {
                    var attachItem2D = GetComponentInParent<AttachItem2D>();
                    if (attachItem2D != null)
                    {
                        setAttachLayerInteract.AttachItem = attachItem2D;
                    }
                }
            }

            // The layer 106 registration is the same in all three variants.
            var attachItem = GetComponentInParent<AttachItem2D>();
            if (attachItem != null && !attachItem.HasTargetLayer(106))
            {
                attachItem.AddColliderLayer(106);

                var attachInfo = new AttachItem2D.AttachInfo();
                attachInfo.Layer = 106;
                attachInfo.OnAttachedInteract = GetComponent<ToggleDragInteract>();
                var drag = attachItem.GetComponentInParent<DragItem2D>();
                if (drag != null)
                {
                    attachInfo.Offset = new Vector2(0, -drag.GetComponent<RectTransform>().sizeDelta.y);
                }

                attachItem.AddAttachInfo(attachInfo);
            }
        }
    }
}
