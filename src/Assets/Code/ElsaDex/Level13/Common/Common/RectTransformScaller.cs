/*
 * Resizes a RectTransform by multiplying the width and height it had at setup by a scale vector,
 * and writes the product to sizeDelta. A scaller not controlled by its parent first adds scallers
 * through its hierarchy, skipping subtrees marked with RectTransformScallerIgnore. Each later
 * change to its Scale rescales every descendant scaller by the same ratio.
 */
using Spine.Unity;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Common
{
    [RequireComponent(typeof(RectTransform))]
    public class RectTransformScaller : MonoBehaviour
    {
        [SerializeField] private Vector2 _scale = new Vector2(1f, 1f);
        [SerializeField] private bool _controlledByParent = true;
        [SerializeField] private bool _initOnAwake = true;

        public Vector2 Scale
        {
            get => _scale;
            set
            {
                _scale = value;
                ApplyScale();
                var previous = _appliedScale;
                _appliedScale = _scale;
                // This search includes inactive children and this object itself, hence the skip.
                // Children keep their relative scale: with previous (1,1) and new (2,2), a child
                // at (0.5,0.5) becomes (1,1).
                foreach (var child in GetComponentsInChildren<RectTransformScaller>(true))
                {
                    if (child != this)
                    { 
                        child.SetScaleValue(child.Scale / previous * _scale);
                        child.ApplyScale();
                    }
                }
            }
        }

        private RectTransform _rectTransform;
        private Vector2 _appliedScale = Vector2.one;
        private float _originalWidth;
        private float _originalHeight;

        /// <summary>
        /// The base size is read from the current rect, so calling Init after a scale has been
        /// applied makes the scaled size the new baseline.
        /// </summary>
        public void Init()
        {
            _rectTransform = GetComponent<RectTransform>();
            _originalWidth = _rectTransform.rect.width;
            _originalHeight = _rectTransform.rect.height;
            if (!_controlledByParent)
            {
                TryAddScaller(_rectTransform);
                Scale = _scale;
            }
        }
        
        private void Awake()
        {
            if (_initOnAwake)
            {
                Init();
            }
        }

        private void SetScaleValue(Vector2 scale)
        {
            _scale = scale;
        }
        

        /// <summary>
        /// Adds a scaller to each descendant that lacks one. An object with
        /// RectTransformScallerIgnore gets none, and its subtree is not visited.
        /// </summary>
        private void TryAddScaller(RectTransform rect)
        {
            var scaller = rect.GetComponent<RectTransformScaller>();
            var scallerIgnore = rect.GetComponent<RectTransformScallerIgnore>();
            if (scaller == null && scallerIgnore == null)
            {
                rect.gameObject.AddComponent<RectTransformScaller>();
            }

            if (scallerIgnore != null)
            {
                return;
            }
            
            for (var i = 0; i < rect.childCount; i++)
            {
                if (rect.GetChild(i).TryGetComponent<RectTransform>(out var child))
                {
                    TryAddScaller(child);
                }
            }
        }

        private void ApplyScale()
        {
            // Performs setup when Scale is set before Init. The nested Scale assignment re-enters
            // this method with _rectTransform already set, so it does not loop.
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
                _originalWidth = _rectTransform.rect.width;
                _originalHeight = _rectTransform.rect.height;
                if (!_controlledByParent)
                {
                    TryAddScaller(_rectTransform);
                    Scale = _scale;
                }
            }

            _rectTransform.sizeDelta = new Vector2(_originalWidth * _scale.x, _originalHeight * _scale.y);
        }
    }
}
