/*
 * Slides a bar open or closed by animating its content's sizeDelta along the ScrollRect's scroll
 * axis. It also passes drags that its child items reject on to that ScrollRect. Awake wires the
 * items and tells each one whether the bar scrolls horizontally. ToggleVisible runs one tween at a
 * time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace HotFix.Common
{
    public class SlideDragBar : MonoBehaviour
    {
        [SerializeField] private RectTransform _container;
        [SerializeField] private RectTransform _content;
        [SerializeField] private ScrollRect _scrollRect;

        private List<SlideDragBarItem> _slideDragBarItems;

        private bool _isVisible;

        private Tweener _tweener;

        public void ToggleVisible(bool visible, bool immediately = false)
        {
            _isVisible = visible;

            // Kills any running tween first, so a quick toggle does not leave two tweens fighting
            // over sizeDelta.
            _tweener?.Kill();
            if (_scrollRect.horizontal)
            {
                if (immediately)
                {
                    // A sizeDelta of 0 leaves the content at its anchored size. A negative
                    // container size shrinks it by that much, so a 300 px wide container gives x =
                    // -300 when hidden. The other axis is kept as it is.
                    _content.sizeDelta = new Vector2(_isVisible ? 0 : -_container.sizeDelta.x, _content.sizeDelta.y);
                }
                else
                {
                    _tweener = _content.DOSizeDelta(new Vector2(_isVisible ? 0 : -_container.sizeDelta.x, _content.sizeDelta.y), 0.5f).SetEase(Ease.InOutQuad);
                }
            }
            else
            {
                if (immediately)
                {
                    _content.sizeDelta = new Vector2(_content.sizeDelta.x, _isVisible ? 0 : -_container.sizeDelta.y);
                }
                else
                {
                    _tweener = _content.DOSizeDelta(new Vector2(_content.sizeDelta.x, _isVisible ? 0 : -_container.sizeDelta.y), 0.5f).SetEase(Ease.InOutQuad);
                }
            }
        }

        private void Awake()
        {
            // Only items under the scroll content at Awake are wired; items added later do not
            // forward drags.
            _slideDragBarItems = _scrollRect.content.GetComponentsInChildren<SlideDragBarItem>().ToList();
            _slideDragBarItems.ForEach(item =>
            {
                // The item is told the scroll direction so it can tell which drags to reject.
                item.Init(_scrollRect.horizontal);
                item.OnInvalidDragEvent += HandleOnInvalidDragEvent;
                item.OnInvalidBeginDragEvent += HandleOnInvalidBeginDragEvent;
                item.OnInvalidEndDragEvent += HandleOnInvalidEndDragEvent;
            });
        }

        /// <summary>
        /// Rejected drags go to the ScrollRect, so swiping on an item still scrolls the bar.
        /// </summary>
        private void HandleOnInvalidEndDragEvent(PointerEventData obj)
        {
            _scrollRect.OnEndDrag(obj);
        }

        private void HandleOnInvalidBeginDragEvent(PointerEventData obj)
        {
            _scrollRect.OnBeginDrag(obj);
        }

        private void HandleOnInvalidDragEvent(PointerEventData obj)
        {
            _scrollRect.OnDrag(obj);
        }

        private void OnDestroy()
        {
            // Stops a running slide so it does not keep tweening a destroyed RectTransform.
            _tweener?.Kill();
        }
    }
}
