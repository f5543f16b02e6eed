/*
 * Keeps the front layer of an attached veil under a separate parent while the veil sits in the
 * attach area. When a VeilSample finishes attaching, its forward veil image moves under
 * _forwardVeilParent. A one-shot begin-drag handler moves the image back onto the sample when the
 * user picks it up again. Start runs the same handling for a veil that is already in the area at
 * load.
 */
using System;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level20.Scripts
{
    public class VeilContainer : MonoBehaviour
    {
        [SerializeField] private Transform _forwardVeilParent;
        [SerializeField] private AttachArea2D _attachArea2D;

        private VeilSample _currentVeilSample;

        private void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttachEvent;
        }

        private void Start()
        {
            VeilSample veilSample = _attachArea2D.GetComponentInChildren<VeilSample>(true);
            if (veilSample != null)
            {
                HandleOnAttachItemFinishAttachEvent(veilSample.GetComponent<DragItem2D>().AttachItem);
            }
        }

        private void HandleOnAttachItemFinishAttachEvent(AttachItem2D item)
        {
            VeilSample veilSample = item.DragParent.GetComponent<VeilSample>();
            if (veilSample != null)
            {
                _currentVeilSample = veilSample;
                Action<DragItem2D> onBeginDrag = null;
                // The handler unsubscribes itself on its first call, so each attach adds a single
                // pending return. It also lines the forward veil up with the backward veil's
                // anchored position and resets its scale.
                onBeginDrag = (obj) =>
                {
                    item.DragParent.OnBeginDragEvent -= onBeginDrag; // 取消訂閱
                    _currentVeilSample.ForwardVeil.transform.SetParent(_currentVeilSample.transform, true);
                    _currentVeilSample.ForwardVeil.GetComponent<RectTransform>().anchoredPosition =
                        _currentVeilSample.BackwardVeil.GetComponent<RectTransform>().anchoredPosition;
                    _currentVeilSample.ForwardVeil.transform.localScale = Vector3.one;
                };
                item.DragParent.OnBeginDragEvent += onBeginDrag;
                _currentVeilSample.ForwardVeil.transform.SetParent(_forwardVeilParent, true);
                _currentVeilSample.ForwardVeil.transform.localScale = Vector3.one;
            }
        }
    }
}
