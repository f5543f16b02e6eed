/*
 * Switches a UI cabinet between two heights when its InteractButton is tapped, and starts the
 * configured interaction on each change. Opening happens only if the enclosing DragArea2D accepts
 * the open height through CheckHeight; closing always happens.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP
{
    public class Cabinet : MonoBehaviour
    {
        [SerializeField] private InteractButton _button;
        [SerializeField] private float _openHeight;
        [SerializeField] private float _closeHeight;
        [SerializeField] private InteractBase _interact;
        [SerializeField] private DragItem2D _dragItem2D;
        [SerializeField] private RectTransform _rectTransform;
        [SerializeField] private bool _isOpen;

        private void Awake()
        {
            // Replaces any serialized _rectTransform with the one on this object before any tap
            // can use it.
            _rectTransform = GetComponent<RectTransform>();
            _button.OnTapEvent += HandleOnButtonTap;
        }

        private void HandleOnButtonTap()
        {
            if (!_isOpen)
            {
                DragArea2D area = GetComponentInParent<DragArea2D>();
                if(area!=null)
                {
                    // With no DragArea2D ancestor, or a failed check, the tap does nothing: no
                    // interaction runs and _isOpen stays false.
                    if(area.CheckHeight(_openHeight))
                    {
                        _interact?.StartInteract(null);
                        // Only the height changes and the width is kept, so _openHeight and
                        // _closeHeight are absolute heights, not offsets.
                        _rectTransform.sizeDelta=new Vector2(_rectTransform.sizeDelta.x,_openHeight);
                        _isOpen=true;
                    }
                }
            }
            else
            {
                _interact?.StartInteract(null);
                _rectTransform.sizeDelta=new Vector2(_rectTransform.sizeDelta.x,_closeHeight);
                _isOpen=false;
            }
        }
    }
}
