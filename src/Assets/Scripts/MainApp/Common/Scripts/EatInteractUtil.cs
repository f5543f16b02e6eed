/*
 * Context-menu helpers that wire a prefab of interaction components to the drag item that contains
 * it. Each step looks up a child of this object by a fixed path and reads one interaction
 * component from it. It finds the DragItem2D by going up from this object to the nearest
 * AttachItem2D, then up again from there, and stores that item, its transform or its Drag in the
 * component. A missing child, component or ancestor skips only that step. EatRecycle first wraps
 * the drag item in a new "<name> parent" RectTransform, so later steps that read the item's parent
 * see that wrapper. Both menus then register layer 100 on the AttachItem2D with this object's
 * ToggleDragInteract, but EatAndDestroy does so only when its "destory" child exists.
 */
using HotFix.Interact;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class EatInteractUtil : MonoBehaviour
    {
        /// <summary>
        /// Run from the component's Inspector context menu as "EatRecycle", so the wiring is stored
        /// in the scene or prefab rather than set at runtime.
        /// </summary>
        [ContextMenu("EatRecycle")]
        void SetReference()
        {
            AttachItem2D attach2D = null;
            DragItem2D dragitem2D = null;
            // GetComponentInParent also checks this object itself, and the DragItem2D search
            // starts at the AttachItem2D's own object, so both can sit on the same GameObject.
            attach2D = GetComponentInParent<AttachItem2D>();
            if (attach2D != null)
            {
                dragitem2D  = attach2D.GetComponentInParent<DragItem2D>();
                if (dragitem2D != null)
                {
                    Transform tran = dragitem2D.transform.parent;
                    // The name check means that running the menu again adds no second wrapper,
                    // because the parent is already "<name> parent"; a drag item at the hierarchy
                    // root gets no wrapper at all.
                    if (tran != null && tran.name != dragitem2D.gameObject.name + " parent")
                    {
                        // The index is read before reparenting, so the wrapper takes the item's
                        // place among its siblings and keeps the UI draw order.
                        int SibilingIndex = dragitem2D.transform.GetSiblingIndex();
                        GameObject tranParent = new GameObject( dragitem2D.gameObject.name + " parent");
                        RectTransform goRectTransform = tranParent.AddComponent<RectTransform>();
                        tranParent.transform.SetParent(dragitem2D.transform.parent);
                        tranParent.transform.SetSiblingIndex(SibilingIndex);
                        // Anchors and pivot are copied so that the copied localPosition below puts
                        // the wrapper where the item already is.
                        goRectTransform.anchorMax = dragitem2D.GetComponent<RectTransform>().anchorMax;
                        goRectTransform.anchorMin = dragitem2D.GetComponent<RectTransform>().anchorMin;
                        goRectTransform.pivot = dragitem2D.GetComponent<RectTransform>().pivot;
                        tranParent.transform.localPosition = dragitem2D.transform.localPosition;
                        tranParent.transform.localScale = Vector3.one;
                        // worldPositionStays is true, so the item keeps its on-screen position and
                        // its local position becomes relative to the wrapper.
                        dragitem2D.transform.SetParent(tranParent.transform, true);
                    }
                }
            }
            ToggleDragInteract toggle1 = this.GetComponent<ToggleDragInteract>();
            if (toggle1 != null)
            {
                attach2D = GetComponentInParent<AttachItem2D>();
                if (attach2D != null)
                {
                    dragitem2D  = attach2D.GetComponentInParent<DragItem2D>();
                    if (dragitem2D != null)
                    { 
                        toggle1.Drag = dragitem2D.Drag;
                    }
                }
            }

            // transform.Find treats slashes as a path of child names below this object, so each
            // later path must match the prefab hierarchy exactly.
            Transform child = transform.Find("scale");
            if (child != null)
            {
                DoScaleInteract doscale = child.GetComponent<DoScaleInteract>();
                if (doscale != null)
                {
                    attach2D = GetComponentInParent<AttachItem2D>();
                    if (attach2D != null)
                    {
                        dragitem2D  = attach2D.GetComponentInParent<DragItem2D>();
                        if (dragitem2D != null)
                        { 
                            doscale.Target = dragitem2D.transform;
                        }
                    }
                }
            }
            child = transform.Find("scale/exit area");
            if (child != null)
            {
                ExitAreaInteract exitArea = child.GetComponent<ExitAreaInteract>();
                if (exitArea != null)
                {
                    attach2D = GetComponentInParent<AttachItem2D>();
                    if (attach2D != null)
                    {
                        dragitem2D  = attach2D.GetComponentInParent<DragItem2D>();
                        if (dragitem2D != null)
                        { 
                            exitArea.Item = dragitem2D;
                        }
                    }
                }
            }
            child = transform.Find("scale/exit area/stop move");
            if (child != null)
            {
                ForceStopMoveInteract stopmove = child.GetComponent<ForceStopMoveInteract>();
                if (stopmove != null)
                {
                    attach2D = GetComponentInParent<AttachItem2D>();
                    if (attach2D != null)
                    {
                        dragitem2D  = attach2D.GetComponentInParent<DragItem2D>();
                        if (dragitem2D != null)
                        { 
                            stopmove.DragItem2D = dragitem2D;
                        }
                    }
                }
            }
            child = transform.Find("scale/exit area/stop move/delay/set parent");
            if (child != null)
            {
                SetParentInteract setParent = child.GetComponent<SetParentInteract>();
                if (setParent != null)
                {
                    attach2D = GetComponentInParent<AttachItem2D>();
                    if (attach2D != null)
                    {
                        dragitem2D  = attach2D.GetComponentInParent<DragItem2D>();
                        if (dragitem2D != null)
                        { 
                            setParent.Target = dragitem2D.transform;
                            // This is read after the wrapper step, so it is the "<name> parent"
                            // wrapper unless the item has no parent.
                            setParent.Parent = dragitem2D.transform.parent;
                        }
                    }
                }
            }
            child = transform.Find("scale/exit area/stop move/delay/set parent/scale");
            if (child != null)
            {
                DoScaleInteract doscale = child.GetComponent<DoScaleInteract>();
                if (doscale != null)
                {
                    attach2D = GetComponentInParent<AttachItem2D>();
                    if (attach2D != null)
                    {
                        dragitem2D  = attach2D.GetComponentInParent<DragItem2D>();
                        if (dragitem2D != null)
                        { 
                            doscale.Target = dragitem2D.transform;
                        }
                    }
                }
            }
            child = transform.Find("scale/exit area/stop move/delay/set parent/scale/enable drag");
            if (child != null)
            {
                ToggleDragInteract togg = child.GetComponent<ToggleDragInteract>();
                if (togg != null)
                {
                    attach2D = GetComponentInParent<AttachItem2D>();
                    if (attach2D != null)
                    {
                        dragitem2D  = attach2D.GetComponentInParent<DragItem2D>();
                        if (dragitem2D != null)
                        { 
                            togg.Drag = dragitem2D.Drag;
                        }
                    }
                }
            }
            // HasTargetLayer is checked first so that layer 100 is added to the collider layers
            // only once when the menu is run repeatedly.
            attach2D = GetComponentInParent<AttachItem2D>();
            if (attach2D != null)
            {
                if(!attach2D.HasTargetLayer(100))
                    attach2D.AddColliderLayer(100);
                AttachItem2D.AttachInfo info = new AttachItem2D.AttachInfo();
                info.Layer = 100;
                // The attach action is the ToggleDragInteract on this object itself; if there is
                // none, the field is set to null.
                info.OnAttachedInteract = GetComponent<ToggleDragInteract>();
                info.Offset = Vector3.zero;
                attach2D.AddAttachInfo(info); 
            }
        }

        /// <summary>
        /// Same wiring as EatRecycle without the wrapper step; the end of the chain is a
        /// DestroyInteract whose target is the whole drag item GameObject.
        /// </summary>
        [ContextMenu("EatAndDestroy")]
        void SetReference2()
        {
            ToggleDragInteract toggle1 = this.GetComponent<ToggleDragInteract>();
            if (toggle1 != null)
            {
                AttachItem2D attach2D = GetComponentInParent<AttachItem2D>();
                if (attach2D != null)
                {
                    DragItem2D drag2D = attach2D.GetComponentInParent<DragItem2D>();
                    if (drag2D != null)
                    { 
                        toggle1.Drag = drag2D.Drag;
                    }
                }
            }

            Transform child = transform.Find("scale");
            if (child != null)
            {
                DoScaleInteract doscale = child.GetComponent<DoScaleInteract>();
                if (doscale != null)
                {                    
                    AttachItem2D attach2D = GetComponentInParent<AttachItem2D>();
                    if (attach2D != null)
                    {
                        DragItem2D drag2D = attach2D.GetComponentInParent<DragItem2D>();
                        if (drag2D != null)
                        { 
                            doscale.Target = drag2D.transform;
                        }
                    }
                }
            }
            child = transform.Find("scale/exit area");
            if (child != null)
            {
                ExitAreaInteract exitArea = child.GetComponent<ExitAreaInteract>();
                if (exitArea != null)
                {
                    AttachItem2D attach2D = GetComponentInParent<AttachItem2D>();
                    if (attach2D != null)
                    {
                        DragItem2D drag2D = attach2D.GetComponentInParent<DragItem2D>();
                        if (drag2D != null)
                        { 
                            exitArea.Item = drag2D;
                        }
                    }
                }
            }
            // The path segment "destory" must match the child's name exactly as spelled.
            child = transform.Find("scale/exit area/destory");
            if (child != null)
            {
                DestroyInteract destroy = child.GetComponent<DestroyInteract>();
                if (destroy != null)
                {
                    AttachItem2D attach2D = GetComponentInParent<AttachItem2D>();
                    if (attach2D != null)
                    {
                        DragItem2D drag2D = attach2D.GetComponentInParent<DragItem2D>();
                        if (drag2D != null)
                        { 
                            destroy.Target = drag2D.gameObject;
                        }
                    }
                }
                // The layer 100 registration lives inside the "destory" check, so it happens only
                // when that child exists, with or without a DestroyInteract on it.
                AttachItem2D attach2D2 = GetComponentInParent<AttachItem2D>();
                if (attach2D2 != null)
                {
                    if(!attach2D2.HasTargetLayer(100))
                        attach2D2.AddColliderLayer(100);
                    AttachItem2D.AttachInfo info = new AttachItem2D.AttachInfo();
                    info.Layer = 100;
                    info.OnAttachedInteract = GetComponent<ToggleDragInteract>();
                    info.Offset = Vector3.zero;
                    attach2D2.AddAttachInfo(info); 
                }
            }
        }

        void pricessworld()
        {
            int a = 111;
            if (a == 1 || a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2|| a==2 )  
            {
                
            }

        }
    }
}
