// Stand-in for XDPaint's paint object and brush: a stroke marks, with the brush's colour and size, the texture pixels under the screen points it is given; a point off the object ends the line.
using System;
using UnityEngine;
using XDPaint.Tools.Raycast;

namespace XDPaint.Core
{
    public class Brush
    {
        internal Color color = Color.white;
        // The brush is 128 texture pixels wide at size 1.
        public float Size { get; set; } = 1f;
        public void SetColor(Color color) { this.color = color; }
    }

    public class PaintObject
    {
        readonly PaintManager m_Manager;
        readonly RectTransform m_Rect;
        readonly Texture2D m_Layer;
        bool m_Stroke;
        Vector2 m_Last;

        internal PaintObject(PaintManager manager, RectTransform rect, Texture2D layer) { m_Manager = manager; m_Rect = rect; m_Layer = layer; }

        public void OnMouseDown(Vector3 position, float pressure = 1f, Triangle triangle = null)
        {
            // A point off the object marks nothing: the line starts at the first point on it.
            m_Stroke = ToPixel(position, out m_Last);
            if (m_Stroke) Stamp(m_Last, pressure);
        }

        public void OnMouseButton(Vector3 position, float pressure = 1f, Triangle triangle = null)
        {
            if (!m_Stroke) { OnMouseDown(position, pressure, triangle); return; }
            Vector2 to;
            if (!ToPixel(position, out to)) { m_Stroke = false; return; }   // off the object the line ends
            float radius = Radius(pressure);
            int steps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(m_Last, to) / Mathf.Max(1f, radius * 0.5f)));
            for (int i = 1; i <= steps; i++) Stamp(m_Last + (to - m_Last) * ((float)i / steps), pressure);
            m_Last = to;
        }

        public void OnMouseUp(Vector3 position) { m_Stroke = false; }

        public void FinishPainting() { m_Stroke = false; m_Layer.Apply(); }

        float Radius(float pressure) { return Mathf.Max(0.5f, m_Manager.Brush.Size * 64f * pressure); }

        // Screen point (= world point) to a pixel of the layer, through the object's rect (and the sprite's place in its texture); answers whether the point is on the object.
        bool ToPixel(Vector3 screen, out Vector2 pixel)
        {
            var local = m_Rect.InverseTransformPoint(new Vector3(screen.x, screen.y, m_Rect.position.z));
            var r = m_Rect.rect;
            float u = r.width != 0 ? (local.x - r.xMin) / r.width : 0f, v = r.height != 0 ? (local.y - r.yMin) / r.height : 0f;
            var image = m_Rect.GetComponent<UnityEngine.UI.Image>();
            var area = image != null && image.sprite != null && image.sprite.texture == m_Layer ? image.sprite.textureRect : new Rect(0, 0, m_Layer.width, m_Layer.height);
            pixel = new Vector2(area.x + u * area.width, area.y + v * area.height);
            return u >= 0f && u <= 1f && v >= 0f && v <= 1f;
        }

        void Stamp(Vector2 centre, float pressure)
        {
            var brush = m_Manager.Brush;
            float radius = Radius(pressure);
            int x0 = (int)Math.Floor(centre.x - radius), x1 = (int)Math.Ceiling(centre.x + radius);
            int y0 = (int)Math.Floor(centre.y - radius), y1 = (int)Math.Ceiling(centre.y + radius);
            for (int y = Mathf.Max(0, y0); y <= Mathf.Min(m_Layer.height - 1, y1); y++)
                for (int x = Mathf.Max(0, x0); x <= Mathf.Min(m_Layer.width - 1, x1); x++)
                {
                    float dx = x + 0.5f - centre.x, dy = y + 0.5f - centre.y;
                    if (dx * dx + dy * dy > radius * radius) continue;
                    var old = m_Layer.GetPixel(x, y);
                    m_Layer.SetPixel(x, y, old + (brush.color - old) * brush.color.a);
                }
        }
    }
}
