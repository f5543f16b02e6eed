/*
 * Cola cup whose water image fills over one second. During the fill, dragging is disabled;
 * afterwards the cup is reconfigured and made draggable again.
 */
using MainApp.Script.Drag2D;
using AttachArea2D = MainApp.Script.Drag2D.AttachArea2D;
using DragItem2D = MainApp.Script.Drag2D.DragItem2D;
using AttachInteract = MainApp.Script.Drag2D.AttachArea2D.AttachInteract;
using DG.Tweening;
using MainApp;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class ColaCup : MonoBehaviour
    {
        [SerializeField] private Image _water;
        [SerializeField] private AttachArea2D _attachArea2D;
        [SerializeField] private DragItem2D _dragItem2D;
        private Tweener _tweener;

        /// <summary>
        /// `Kettle` uses this to lock the cup while it is pouring.
        /// </summary>
        public void ToggleDrag(bool enable)
        {
            _dragItem2D.Drag.enabled = enable;
        }

        private void Awake()
        {
        }

        public void AddWater()
        {
            // The fill restarts from empty each time, and the cup cannot be moved while it is
            // filling.
            _dragItem2D.Drag.enabled = false;
            _water.fillAmount = 0;
            // Killing any previous tween keeps two fills from animating `fillAmount` at the same
            // time.
            _tweener?.Kill();
            _tweener = _water.DOFillAmount(1, 1f).OnComplete(() =>
            {
                // These steps run only once the fill completes. Killing the tween early skips
                // them, and dragging stays disabled.
                _dragItem2D.AttachItem.AddColliderLayer(106);
                if (_attachArea2D != null)
                {
                    // The interact fetched with key 3 is turned off, if the area has one.
                    AttachInteract attachInteract = _attachArea2D.GetTargetAttachInteract(3);
                    if (attachInteract != null)
                    {
                        attachInteract.Enable = false;
                    }
                }
                _dragItem2D.Drag.enabled = true;
            });
        }

        public void SetWaterColor(Color color)
        {
            _water.color = color;
        }
    }
}
