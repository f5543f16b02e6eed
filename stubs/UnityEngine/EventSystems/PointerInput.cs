// Stand-in for Unity's input module (StandaloneInputModule, GraphicRaycaster, Physics2DRaycaster, ExecuteEvents): finds the object under the pointer and delivers the pointer events to its handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    internal static class PointerInput
    {
        static readonly List<Action> s_Queue = new List<Action>();
        static readonly List<GameObject> s_Hovered = new List<GameObject>();
        static PointerEventData s_Data;
        static Vector2 s_Last;
        internal static GameObject OverObject;

        static PointerInput()
        {
            Arm();
            EngineHost.OnReset(() => { s_Queue.Clear(); s_Hovered.Clear(); s_Data = null; OverObject = null; Arm(); });
        }
        static void Arm() { EngineLoop.beforeUpdate -= Run; EngineLoop.beforeUpdate += Run; }

        // The host queues pointer events; they are delivered in the next frame, after Start and before Update.
        internal static void Queue(Action a) { s_Queue.Add(a); }
        static void Run()
        {
            var list = s_Queue.ToArray(); s_Queue.Clear();
            if (!Enabled()) return;
            foreach (var a in list) a();
        }

        static bool Enabled()
        {
            var all = Object.FindObjectsOfType(typeof(EventSystem), true);
            // A scene with no EventSystem still gets pointer events here, while in Unity nothing
            // reaches the handlers without an active EventSystem.
            return all.Length == 0 || all.Any(e => ((EventSystem)e).isActiveAndEnabled);
        }
        static int Threshold()
        {
            var es = EventSystem.current;
            return es != null ? es.pixelDragThreshold : 10;
        }

        static PointerEventData Data(Vector2 pos)
        {
            if (s_Data == null) { s_Data = new PointerEventData(null) { position = pos }; s_Last = pos; }
            s_Data.Reset();
            s_Data.delta = pos - s_Last;
            s_Data.position = pos;
            s_Last = pos;
            return s_Data;
        }

        internal static void Down(Vector2 pos)
        {
            var d = Data(pos);
            d.delta = Vector2.zero;
            Camera cam;
            var over = Raycast(pos, out cam);
            d.eligibleForClick = true;
            d.dragging = false;
            d.useDragThreshold = true;
            d.pressPosition = pos;
            d.pressEventCamera = cam;
            // Only the left button is ever pressed here, while Unity's input module tracks left,
            // right and middle presses separately.
            d.button = PointerEventData.InputButton.Left;
            EnterExit(d, over, cam);
            var press = ExecuteHierarchy<IPointerDownHandler>(over, d, h => h.OnPointerDown(d));
            if (press == null) press = Handler<IPointerClickHandler>(over);
            // The count grows on each press of the same object however far apart the presses are,
            // unlike Unity, which counts a repeat only when it comes soon after the last click.
            d.clickCount = press != null && press == d.pointerPress ? d.clickCount + 1 : 1;
            d.pointerPress = press;
            d.pointerDrag = Handler<IDragHandler>(over);
            if (d.pointerDrag != null) Execute<IInitializePotentialDragHandler>(d.pointerDrag, d, h => h.OnInitializePotentialDrag(d));
        }

        internal static void Move(Vector2 pos, bool pressed)
        {
            var d = Data(pos);
            Camera cam;
            var over = Raycast(pos, out cam);
            EnterExit(d, over, cam);
            if (!pressed || d.pointerDrag == null || d.delta.sqrMagnitude <= 0f) return;
            if (!d.dragging)
            {
                float t = Threshold();
                if (d.useDragThreshold && (d.pressPosition - pos).sqrMagnitude < t * t) return;
                Execute<IBeginDragHandler>(d.pointerDrag, d, h => h.OnBeginDrag(d));
                d.dragging = true;
            }
            if (d.pointerPress != d.pointerDrag)
            {
                Execute<IPointerUpHandler>(d.pointerPress, d, h => h.OnPointerUp(d));
                d.eligibleForClick = false;
                d.pointerPress = null;
            }
            Execute<IDragHandler>(d.pointerDrag, d, h => h.OnDrag(d));
        }

        internal static void Up(Vector2 pos)
        {
            var d = Data(pos);
            Camera cam;
            var over = Raycast(pos, out cam);
            Execute<IPointerUpHandler>(d.pointerPress, d, h => h.OnPointerUp(d));
            var clickHandler = Handler<IPointerClickHandler>(over);
            if (d.pointerPress != null && d.pointerPress == clickHandler && d.eligibleForClick)
                Execute<IPointerClickHandler>(d.pointerPress, d, h => h.OnPointerClick(d));
            d.eligibleForClick = false;
            d.pointerPress = null;
            // No drop event is sent when a drag ends, unlike Unity, which delivers OnDrop to the
            // handler under the pointer.
            if (d.pointerDrag != null && d.dragging) Execute<IEndDragHandler>(d.pointerDrag, d, h => h.OnEndDrag(d));
            d.dragging = false;
            d.pointerDrag = null;
            // A finger lifted leaves everything it was over.
            EnterExit(d, null, null);
            OverObject = null;
        }

        static void EnterExit(PointerEventData d, GameObject target, Camera cam)
        {
            OverObject = target;
            s_Hovered.RemoveAll(g => g == null);
            if (target == null)
            {
                foreach (var g in s_Hovered.ToArray()) Execute<IPointerExitHandler>(g, d, h => h.OnPointerExit(d));
                s_Hovered.Clear();
                d.pointerEnter = null;
                return;
            }
            if (d.pointerEnter == target) return;
            d.enterEventCamera = cam;
            var chain = new List<GameObject>();
            for (var t = target.transform; t != null; t = t.parent) chain.Add(t.gameObject);
            foreach (var g in s_Hovered.ToArray())
                if (!chain.Contains(g)) { s_Hovered.Remove(g); Execute<IPointerExitHandler>(g, d, h => h.OnPointerExit(d)); }
            d.pointerEnter = target;
            foreach (var g in chain)
                if (!s_Hovered.Contains(g)) { s_Hovered.Add(g); Execute<IPointerEnterHandler>(g, d, h => h.OnPointerEnter(d)); }
        }

        // ExecuteEvents: handlers are the enabled components of an object implementing T; the handler object is the first up the parents having one.
        static bool Sends<T>(Component c)
        {
            if (!(c is T) || Object.IsNull(c)) return false;
            return c is Behaviour b ? b.isActiveAndEnabled : c.gameObject.activeInHierarchy;
        }
        internal static GameObject Handler<T>(GameObject go)
        {
            if (go == null) return null;
            for (var t = go.transform; t != null; t = t.parent)
                if (t.gameObject.m_Components.Any(c => Sends<T>(c))) return t.gameObject;
            return null;
        }
        internal static void Execute<T>(GameObject go, BaseEventData d, Action<T> call)
        {
            if (go == null) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!Sends<T>(c)) continue;
                try { call((T)(object)c); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
        static GameObject ExecuteHierarchy<T>(GameObject go, BaseEventData d, Action<T> call)
        {
            var h = Handler<T>(go);
            Execute(h, d, call);
            return h;
        }

        // The object under a screen point: the topmost raycast-target Graphic, else the nearest 2D collider with a pointer handler.
        internal static GameObject Raycast(Vector2 screen, out Camera cam)
        {
            cam = null;
            var order = new Dictionary<GameObject, int>();
            Graphic hit = null;
            foreach (var root in GameObject.s_Roots.ToArray())
            {
                if (Object.IsNull(root) || !root.InScene) continue;
                foreach (var go in root.EnumerateTree())
                {
                    if (!go.activeInHierarchy) continue;
                    order[go] = order.Count;
                    foreach (var c in go.m_Components)
                        if (c is Graphic g && !Object.IsNull(g) && g.raycastTarget && g.isActiveAndEnabled && Hits(g, screen)) hit = g;
                }
            }
            if (hit != null)
            {
                var canvas = hit.GetComponentsInParent<Canvas>().LastOrDefault();
                if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay) cam = canvas.worldCamera;
                return hit.gameObject;
            }
            // The screen point is used directly as a world point, and colliders without a handler
            // are passed over, whereas Unity's 2D raycaster casts a ray from the camera and lets
            // any collider on top block.
            var cols = Physics2D.OverlapPointAll(screen).Where(c => Handler<IEventSystemHandler>(c.gameObject) != null).ToArray();
            if (cols.Length == 0) return null;
            float z = cols.Min(c => c.transform.position.z);
            var top = cols.Where(c => c.transform.position.z <= z).OrderBy(c => order.TryGetValue(c.gameObject, out int i) ? i : -1).Last();
            cam = Camera.main;
            return top.gameObject;
        }

        static bool Hits(Graphic g, Vector2 screen)
        {
            var rt = g.rectTransform;
            if (rt == null) return false;
            Vector3 s = rt.lossyScale;
            if (s.x == 0f || s.y == 0f) return false;
            if (!rt.rect.Contains((Vector2)RectTransformUtility.ToLocal(rt, screen))) return false;
            for (var t = g.transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group == null || !group.enabled) continue;
                if (!group.blocksRaycasts) return false;
                if (group.ignoreParentGroups) break;
            }
            return true;
        }
    }
}
