// Stand-in for UnityEngine.UI ScrollRect and HorizontalLayoutGroup: dragging moves the content (elastic at the edges, springing back after release, no inertia); the layout group lines its children up left to right.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Only dragging moves the content here: unlike Unity's ScrollRect, this one has no
    /// IScrollHandler, so the mouse wheel does nothing, and it has no movementType, inertia,
    /// scrollbars, vertical normalized position or onValueChanged.
    /// </summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        const float Elasticity = 0.1f;
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [System.NonSerialized] bool m_Dragging;
        [System.NonSerialized] Vector2 m_PointerStart, m_ContentStart;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        // The content's bounds in the view's space, grown to the view's size (around the content's pivot) when smaller.
        void Bounds(out Rect view, out Rect content)
        {
            var vr = ViewRect;
            view = vr.rect;
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (var c in corners)
            {
                Vector3 p = vr.InverseTransformPoint(c);
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            Vector2 pivot = m_Content.pivot;
            float ex = view.width - (max.x - min.x), ey = view.height - (max.y - min.y);
            if (ex > 0f) { min.x -= ex * pivot.x; max.x += ex * (1f - pivot.x); }
            if (ey > 0f) { min.y -= ey * pivot.y; max.y += ey * (1f - pivot.y); }
            content = new Rect(min, max - min);
        }

        // How far the content must move back so that it covers the view.
        Vector2 Offset(Vector2 delta)
        {
            Rect view, c;
            Bounds(out view, out c);
            Vector2 off = Vector2.zero;
            if (m_Horizontal)
            {
                float min = c.xMin + delta.x, max = c.xMax + delta.x;
                if (min > view.xMin + 0.001f) off.x = view.xMin - min;
                else if (max < view.xMax - 0.001f) off.x = view.xMax - max;
            }
            if (m_Vertical)
            {
                float min = c.yMin + delta.y, max = c.yMax + delta.y;
                if (max < view.yMax - 0.001f) off.y = view.yMax - max;
                else if (min > view.yMin + 0.001f) off.y = view.yMin - min;
            }
            return off;
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                if (m_Content == null) return 0f;
                Rect view, c;
                Bounds(out view, out c);
                if (c.width <= view.width + 0.001f) return view.xMin > c.xMin ? 1f : 0f;
                return (view.xMin - c.xMin) / (c.width - view.width);
            }
            set
            {
                if (m_Content == null) return;
                Rect view, c;
                Bounds(out view, out c);
                float newMin = view.xMin - value * (c.width - view.width);
                Vector2 ap = m_Content.anchoredPosition;
                float x = ap.x + newMin - c.xMin;
                if (Mathf.Abs(ap.x - x) > 0.01f) m_Content.anchoredPosition = new Vector2(x, ap.y);
            }
        }

        bool Usable(PointerEventData e) { return e.button == PointerEventData.InputButton.Left && IsActive() && m_Content != null; }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!Usable(eventData)) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out m_PointerStart)) return;
            m_ContentStart = m_Content.anchoredPosition;
            m_Dragging = true;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !Usable(eventData)) return;
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out local)) return;
            Vector2 pos = m_ContentStart + (local - m_PointerStart);
            Vector2 cur = m_Content.anchoredPosition;
            if (!m_Horizontal) pos.x = cur.x;
            if (!m_Vertical) pos.y = cur.y;
            Vector2 off = Offset(pos - cur);
            Rect view = ViewRect.rect;
            if (off.x != 0f) pos.x += off.x - Rubber(off.x, view.width);
            if (off.y != 0f) pos.y += off.y - Rubber(off.y, view.height);
            if (pos != cur) m_Content.anchoredPosition = pos;
        }
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }
        // How far past its edge the content is let go when pulled `over` beyond it.
        static float Rubber(float over, float size) { return size <= 0f ? 0f : (1f - 1f / (Mathf.Abs(over) * 0.55f / size + 1f)) * size * System.Math.Sign(over); }

        void OnDisable() { m_Dragging = false; }
        void LateUpdate()
        {
            if (m_Content == null || m_Dragging) return;
            Vector2 off = Offset(Vector2.zero);
            if (off == Vector2.zero) return;
            // The spring-back is an exponential approach that closes the whole gap when a frame
            // lasts at least Elasticity or under one unit is left; Unity's ScrollRect uses
            // SmoothDamp with the elasticity as its smooth time instead.
            float k = Time.unscaledDeltaTime >= Elasticity ? 1f : 1f - (float)System.Math.Exp(-Time.unscaledDeltaTime * 3f / Elasticity);
            if (off.sqrMagnitude < 1f) k = 1f;
            m_Content.anchoredPosition += off * k;
        }
    }

    // Lines up the active children from the group's left edge, tops at its top edge, `spacing` apart (child sizes are left as they are);
    // as in Unity, it lays them out again only when the children, their sizes or the spacing change.
    public class HorizontalLayoutGroup : UIBehaviour
    {
        /// <summary>
        /// Unity's group also offers padding, child alignment and settings that control or expand
        /// child sizes, and reads LayoutElements on the children; this one has only spacing.
        /// </summary>
        [SerializeField] float m_Spacing;
        [System.NonSerialized] string m_Laid;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }

        void LateUpdate()
        {
            var key = new System.Text.StringBuilder().Append(m_Spacing);
            foreach (Transform t in transform)
                if (t is RectTransform c && c.gameObject.activeSelf) key.Append('|').Append(c.GetInstanceID()).Append(':').Append(c.rect.size);
            if (key.ToString() == m_Laid) return;
            m_Laid = key.ToString();
            float x = 0f;
            foreach (Transform t in transform)
            {
                if (!(t is RectTransform child) || !child.gameObject.activeSelf) continue;
                Vector2 size = child.rect.size, pivot = child.pivot;
                child.anchorMin = new Vector2(0f, 1f);
                child.anchorMax = new Vector2(0f, 1f);
                child.anchoredPosition = new Vector2(x + size.x * pivot.x, -size.y * (1f - pivot.y));
                x += size.x + m_Spacing;
            }
        }
    }
}
