/*
 * Card terminal. When an item with a `CreditCard` finishes attaching to `_attachArea2D`, the card
 * slides into the insert position with a sound. A bill prefab is then spawned and slides out to
 * the show position. At most one untaken bill is tracked. A new bill makes the previous one, if
 * nobody has started dragging it, fall away. Dragging a bill releases it from tracking.
 */
using DG.Tweening;
using HotFix.Common;
using UnityEngine;
using UnityEngine.Serialization;
using AttachArea2D = MainApp.Script.Drag2D.AttachArea2D;
using AttachItem2D = MainApp.Script.Drag2D.AttachItem2D;
using DragItem2D = MainApp.Script.Drag2D.DragItem2D;

namespace MainApp
{
    public class Pos : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _attachArea2D;
        [SerializeField] private RectTransform _creditCardInsertPosition;
        [SerializeField] private string _sound = "Credit Card Insert In Machine";
        [SerializeField] private DragItem2D _billPrefab;
        [SerializeField] private RectTransform _billGeneratePosition;
        [SerializeField] private RectTransform _billShowPosition;
        private CreditCard _currentCard;
        private Tweener _tweener;
        private DragItem2D _currentBill;

        private void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D item)
        {
            // Items without a `CreditCard` are ignored, though `_currentCard` is still overwritten
            // with null.
            _currentCard = item.DragParent.GetComponent<CreditCard>();
            if (_currentCard != null)
            {
                item.DragParent.Drag.enabled = false;
                _tweener?.Kill();
                if (!string.IsNullOrEmpty(_sound))
                {
                    Util.PlaySoundName(_sound);
                }
                // The card cannot be dragged during the 0.25 s insert move.
                _tweener = _currentCard.transform.DOMove(_creditCardInsertPosition.position, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    item.DragParent.Drag.enabled = true;
                    var bill = Instantiate(_billPrefab, _billGeneratePosition);
                    bill.transform.localPosition = Vector3.zero;
                    // The bill is locked until its own 0.25 s slide ends, so it cannot be grabbed
                    // mid-animation.
                    bill.Drag.enabled = false;
                    bill.transform.DOMove(_billShowPosition.position, 0.25f).SetEase(Ease.InOutQuad)
                        .OnComplete(() => { bill.Drag.enabled = true; });
                    // An untaken bill from an earlier insert is dropped, so only the newest bill
                    // stays at the show position.
                    if (_currentBill != null)
                    {
                        _currentBill.TriggerFallDownEffect(false);
                    }

                    _currentBill = bill;
                    // The subscription is removed in the handler, so each bill reports its first
                    // drag only once.
                    _currentBill.OnBeginDragEvent+=HandleOnCurrentBillBeginDrag;
                });
            }
        }

        private void HandleOnCurrentBillBeginDrag(DragItem2D item)
        {
            item.OnBeginDragEvent-=HandleOnCurrentBillBeginDrag;
            // The check keeps a drag of an older bill from clearing a newer `_currentBill`.
            if (_currentBill == item)
            {
                _currentBill = null;
            }
        }
    }
}
