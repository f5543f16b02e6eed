/*
 * Turns a draggable pen into a brush on one or more XDPaint canvases. Each drag callback projects
 * the brush tip's world position to screen space and replays it as mouse down, mouse held and
 * mouse up on each paint object. Awake and begin-drag push the configured colour and size into
 * each brush. Managers are enabled at begin-drag and disabled at end-drag. The single manager and
 * the array go through identical steps, so either or both can be assigned.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
using XDPaint;
using XDPaint.Tools;

namespace HotFix.Room1
{
    public class Pen : MonoBehaviour
    {

        [SerializeField] private Color _color = Color.black;
        [SerializeField] private float _brushSize = 0.05f;

        [SerializeField] private DragItem2D _dragItem2D;
        [SerializeField] private PaintManager _paintManager;
        [SerializeField] private PaintManager[] _paintManagers;
        /// <summary>
        /// The tip's world position, projected through the main camera, is what gets painted, not
        /// the pointer position from the drag event.
        /// </summary>
        [SerializeField] private RectTransform _brushPoint;

        private void Awake()
        {
            _dragItem2D.Drag.OnDragAction += OnDrag;
            _dragItem2D.Drag.OnBeginDragAction += HandleOnBeginDrag;
            _dragItem2D.Drag.OnEndDragAction += HandleOnEndDrag;
            if (_paintManager != null)
            {
                // The manager is enabled only long enough to set up its brush and is then disabled
                // again. If Brush is null, the manager stays enabled.
                _paintManager.enabled = true;
                if (_paintManager.Brush != null)
                {
                    _paintManager.Brush.SetColor(_color);
                    _paintManager.Brush.Size = _brushSize;
                    _paintManager.enabled = false;
                }
            }

            // Same setup for each manager in the array. The entries themselves are not
            // null-checked, so every slot must be assigned.
            if (_paintManagers != null && _paintManagers.Length > 0)
            {
                foreach (var paintManager in _paintManagers)
                {
                    paintManager.enabled = true;
                    if (paintManager.Brush != null)
                    {
                        paintManager.Brush.SetColor(_color);
                        paintManager.Brush.Size = _brushSize;
                        paintManager.enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Ends the stroke with a mouse-up at the tip position and FinishPainting. It then disables
        /// the manager, which stays off until the next begin-drag.
        /// </summary>
        private void HandleOnEndDrag(UGUIDrag arg1, UnityEngine.EventSystems.PointerEventData arg2)
        {
            if (_paintManager != null && _paintManager.PaintObject != null)
            {
                var pointerPosition =
                    RectTransformUtility.WorldToScreenPoint(Camera.main, _brushPoint.position);
                _paintManager.PaintObject.OnMouseUp(pointerPosition);
                _paintManager.PaintObject.FinishPainting();
                _paintManager.enabled = false;
            }

            if (_paintManagers != null && _paintManagers.Length > 0)
            {
                foreach (var pM in _paintManagers)
                {
                    if (pM.PaintObject != null)
                    {
                        var pointerPosition =
                            RectTransformUtility.WorldToScreenPoint(Camera.main, _brushPoint.position);
                        pM.PaintObject.OnMouseUp(pointerPosition);
                        pM.PaintObject.FinishPainting();
                        pM.enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a stroke on each canvas: it enables the manager, reapplies colour and size to the
        /// brush, and sends a mouse-down at the tip's screen position.
        /// </summary>
        private void HandleOnBeginDrag(UGUIDrag uguiDrag, UnityEngine.EventSystems.PointerEventData pointerEventData)
        {
            if (_paintManager != null)
            {
                _paintManager.enabled = true;
                if (_paintManager.Brush != null)
                {
                    _paintManager.Brush.SetColor(_color);
                    _paintManager.Brush.Size = _brushSize;
                }

                var pointerPosition =
                    RectTransformUtility.WorldToScreenPoint(Camera.main, _brushPoint.position);
                if (_paintManager.PaintObject != null)
                {
                    _paintManager.PaintObject.OnMouseDown(pointerPosition);
                }
            }

            if (_paintManagers != null && _paintManagers.Length > 0)
            {
                foreach (var paintManager in _paintManagers)
                {
                    paintManager.enabled = true;
                    if (paintManager.Brush != null)
                    {
                        paintManager.Brush.SetColor(_color);
                        paintManager.Brush.Size = _brushSize;
                    }

                    var pointerPosition =
                        RectTransformUtility.WorldToScreenPoint(Camera.main, _brushPoint.position);
                    if (paintManager.PaintObject != null)
                    {
                        paintManager.PaintObject.OnMouseDown(pointerPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every drag move. It feeds the current tip position as a held button and then
        /// calls Render on that manager within the same drag event.
        /// </summary>
        private void OnDrag(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData data)
        {
            if (_paintManager != null && _paintManager.PaintObject != null)
            {
                var pointerPosition =
                    RectTransformUtility.WorldToScreenPoint(Camera.main, _brushPoint.position);
                _paintManager.PaintObject.OnMouseButton(pointerPosition, 1, null);
                _paintManager.Render();
            }

            if (_paintManagers != null && _paintManagers.Length > 0)
            {
                foreach (var pM in _paintManagers)
                {
                    if (pM.PaintObject != null)
                    {
                        var pointerPosition =
                            RectTransformUtility.WorldToScreenPoint(Camera.main, _brushPoint.position);
                        pM.PaintObject.OnMouseButton(pointerPosition, 1, null);
                        pM.Render();
                    }
                }
            }
        }
    }
}
