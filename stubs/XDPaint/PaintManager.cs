// Stand-in for XDPaint's PaintManager: the painted object's texture (a RawImage's or an Image sprite's) is copied once and strokes write into that copy; while enabled, a press on the object paints with the finger.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XDPaint.Controllers;
using XDPaint.Core;

namespace XDPaint
{
    public class PaintManager : MonoBehaviour
    {
        public GameObject ObjectForPainting;

        readonly Brush m_Brush = new Brush();
        PaintObject m_PaintObject;
        bool m_FingerStroke;

        // The scene's PaintController holds the brush shared by all managers; without one each manager has its own.
        public Brush Brush
        {
            get
            {
                var shared = Object.FindObjectOfType<PaintController>();
                return shared != null ? shared.Brush : m_Brush;
            }
        }

        public PaintObject PaintObject { get { Init(); return m_PaintObject; } }

        // Strokes are written into the texture as they come: nothing is left to draw.
        public void Render() { }

        void Start() { Init(); }

        void Init()
        {
            if (m_PaintObject != null) return;
            var target = ObjectForPainting != null ? ObjectForPainting : gameObject;
            var rt = target.transform as RectTransform;
            if (rt == null) return;
            m_PaintObject = new PaintObject(this, rt, LayerOf(target, rt));
            var input = target.GetComponent<PaintInput>() ?? target.AddComponent<PaintInput>();
            input.manager = this;
        }

        // The copy that strokes mark, put in place of the object's own texture (a blank white one when it has none).
        static Texture2D LayerOf(GameObject target, RectTransform rt)
        {
            var raw = target.GetComponent<RawImage>();
            var image = target.GetComponent<Image>();
            Texture source = raw != null ? raw.texture : image != null && image.sprite != null ? image.sprite.texture : null;
            Texture2D layer;
            if (source != null && source.width > 0 && source.height > 0)
            {
                layer = new Texture2D(source.width, source.height, TextureFormat.RGBA32, false);
                var copy = new RenderTexture(source.width, source.height, 0);
                var was = RenderTexture.active;
                Graphics.Blit(source, copy);
                RenderTexture.active = copy;
                layer.ReadPixels(new Rect(0, 0, source.width, source.height), 0, 0);
                RenderTexture.active = was;
                layer.name = source.name;
            }
            else
            {
                int w = Mathf.Max(1, (int)System.Math.Round(rt.rect.width)), h = Mathf.Max(1, (int)System.Math.Round(rt.rect.height));
                layer = new Texture2D(w, h, TextureFormat.RGBA32, false);
                var white = new Color[w * h];
                for (int i = 0; i < white.Length; i++) white[i] = Color.white;
                layer.SetPixels(white);
            }
            layer.Apply();
            if (raw != null) raw.texture = layer;
            else if (image != null)
            {
                var old = image.sprite;
                var rect = old != null ? old.textureRect : new Rect(0, 0, layer.width, layer.height);
                var pivot = old != null ? new Vector2(old.pivot.x / rect.width, old.pivot.y / rect.height) : new Vector2(0.5f, 0.5f);
                image.sprite = Sprite.Create(layer, rect, pivot, old != null ? old.pixelsPerUnit : 100f);
                image.sprite.name = old != null ? old.name : layer.name;
            }
            return layer;
        }

        // A press on the painted object starts a finger stroke; it follows the pointer until it is lifted.
        internal void PressedAt(Vector2 position)
        {
            if (!isActiveAndEnabled) return;
            m_FingerStroke = true;
            PaintObject.OnMouseDown(position);
        }

        void Update()
        {
            if (!m_FingerStroke) return;
            if (Input.GetMouseButton(0)) PaintObject.OnMouseButton(Input.mousePosition);
            else { m_FingerStroke = false; PaintObject.OnMouseUp(Input.mousePosition); }
        }

        void OnDisable()
        {
            if (m_FingerStroke && m_PaintObject != null) m_PaintObject.OnMouseUp(Input.mousePosition);
            m_FingerStroke = false;
        }
    }

    // Put on the painted object so that a press reaching it (nothing above it caught the press) paints.
    internal sealed class PaintInput : MonoBehaviour, IPointerDownHandler
    {
        internal PaintManager manager;
        public void OnPointerDown(PointerEventData eventData) { if (manager != null) manager.PressedAt(eventData.position); }
    }
}
