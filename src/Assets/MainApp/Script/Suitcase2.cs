/*
 * Suitcase cycled by its button through three states: vertical, lying closed, and lying open.
 * Closing from the open state returns straight to vertical. Each state sets the rect's height: by
 * default 463 when vertical, 153 when lying closed and 286 when open. The vertical and horizontal
 * visuals, and the open and closed visuals, are swapped on and off to match.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;

namespace MainApp
{
    public class Suitcase2 : MonoBehaviour
    {
        [SerializeField] private InteractButton _button;
        [SerializeField] private GameObject _verticalVisual;
        [SerializeField] private GameObject _horizontalVisual;
        [SerializeField] private GameObject _openVisual;
        [SerializeField] private GameObject _closeVisual;
        [SerializeField] private bool _isOpen;
        [SerializeField] private bool _isVertical = true;
        [SerializeField] private float _verticalY = 463f;
        [SerializeField] private float _horizontalOpenY = 286f;
        [SerializeField] private float _horizontalCloseY = 153f;
        [SerializeField] private string _openSound;
        [SerializeField] private string _closeSound;
        private RectTransform _rectTransform;
        
        private void Awake()
        {
            _button.OnTapEvent += HandleOnButtonTapEvent;
            _rectTransform = GetComponent<RectTransform>();
        }

        private void HandleOnButtonTapEvent()
        {
            // Tap 1 lays the suitcase down closed, tap 2 opens it, and tap 3 closes it and stands
            // it upright again.
            if (_isVertical)
            {
                _verticalVisual.SetActive(false);
                _horizontalVisual.SetActive(true);
                _isVertical = false;
                _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _horizontalCloseY);
            }
            else
            {
                if (!_isOpen)
                {
                    // If opening is refused, the tap does nothing and the suitcase stays lying
                    // closed.
                    if (!CanOpen())
                    {
                        return;
                    }
                    if (!string.IsNullOrEmpty(_openSound))
                    {
                        Util.PlaySoundName(_openSound);
                    }
                    _openVisual.SetActive(true);
                    _closeVisual.SetActive(false);
                    _isOpen = true;
                    _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _horizontalOpenY);
                }
                else
                {
                    if (!string.IsNullOrEmpty(_closeSound))
                    {
                        Util.PlaySoundName(_closeSound);
                    }
                    _openVisual.SetActive(false);
                    _closeVisual.SetActive(true);
                    _isOpen = false;
                    _verticalVisual.SetActive(true);
                    _horizontalVisual.SetActive(false);
                    _isVertical = true;
                    // The width is kept; only the height changes in each state.
                    _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _verticalY);
                }
            }
        }

        private bool CanOpen()
        {
            // Outside a `DragArea2D` there is nothing to check, so opening is always allowed.
            // Inside one, the area decides whether the open height of `_horizontalOpenY` fits.
            var dragParent = this.GetComponentInParent<DragArea2D>();
            if (dragParent == null)
            {
                return true;
            }
            else
            {
                return dragParent.CheckHeight(_horizontalOpenY);
            }
        }
        
    }
}
