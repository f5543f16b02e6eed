/*
 * Extends the body holder for the mouth, consuming items after the normal attach. An item on the
 * eat layer is locked from dragging, shrunk to zero over one second and destroyed. An item on the
 * drink layer is locked, then dropped again after a configurable delay. The eat layer wins when an
 * item targets both.
 */
using System;
using System.Collections;
using DG.Tweening;
using MAINAPP.ElsaDex.Level13.Common.Common;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace HotFix.Common
{
    public class CharacterMouthItemHolder : CharacterItemHolder
    {
        [SerializeField]
        private int _eatLayer = 100;
        [SerializeField]
        private int _drinkLayer = 106;
        [SerializeField]
        private float _delayToReleaseDrinkItem = 2f;
        /// <summary>
        /// Built once in Awake from the serialized delay, so later changes to that delay are not
        /// picked up.
        /// </summary>
        private WaitForSeconds _delayToReleaseDrinkItemWaitForSeconds;
        private Tweener _tweener;
        protected override void Awake()
        {
            base.Awake();
            _delayToReleaseDrinkItemWaitForSeconds = new WaitForSeconds(_delayToReleaseDrinkItem);
        }

        protected override void OnAttachItemFinishAttach(AttachItem2D item)
        {
            base.OnAttachItemFinishAttach(item);
            
            // -1 means the item matches neither layer, and it is then left as a plain held item.
            var applyLayer = -1;
            if(item.HasTargetLayer(_eatLayer))
            {
                applyLayer = _eatLayer;
            }
            else if(item.HasTargetLayer(_drinkLayer))
            {
                applyLayer = _drinkLayer;
            }

            if(applyLayer != -1)
            {
                // Both eat and drink items are locked from dragging while being consumed.
                item.DragParent.Drag.enabled = false;
                if(applyLayer == _eatLayer)
                {
                    // Killing the previous tween stops its shrink, and DOTween's default Kill does
                    // not run that tween's OnComplete.
                    _tweener?.Kill();
                    _tweener = item.DragParent.transform.DOScale(Vector3.zero, 1).SetEase(Ease.InOutQuad).OnComplete(() =>
                    {
                        // Reads the holder's current item at completion time and clears
                        // _holderItem directly, so OnHolderItemChange is not raised here.
                        Destroy(_holderItem.gameObject);
                        _attachArea.DoItemExitInteract(_holderItem.AttachItem);
                        _holderItem = null;
                    });
                }
                else if(applyLayer == _drinkLayer)
                {
                    StartCoroutine(DelayToReleaseDrinkItem(() =>
                    {
                        // Re-enables dragging and drops the item with the fall effect; clearing
                        // the slot is left to the detach path.
                        item.DragParent.Drag.enabled = true;
                        _holderItem.transform.SetParent(_holderItem.Drag.dragingParentNode);
                        _holderItem.TriggerFallDownEffect(true);
                        _attachArea.DoItemExitInteract(_holderItem.AttachItem);
                    }));
                }
            }
        }

        private IEnumerator DelayToReleaseDrinkItem(Action callback)
        {
            // Waits on the cached instance for the serialized delay, two seconds by default.
            yield return _delayToReleaseDrinkItemWaitForSeconds;
            callback?.Invoke();
        }

        #region Monobehaviour Callback

        private void OnDestroy()
        {
            // Killing the tween here stops its OnComplete from running after this holder is
            // destroyed.
            _tweener?.Kill();
        }

        #endregion
        
    }
}
