/*
 * Places _item in a water area and keeps it floating. This runs on interaction, or half a second
 * after Start if the floating item sits two levels under a WaterArea_43. It tints _water with the
 * area colour, reports the item to the area and starts an endless bob. The item's first drag stops
 * the bob, hides the water and unsubscribes itself. The interaction also disables the attach
 * interact returned by GetTargetAttachInteract(110), and that drag enables it again.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
using HotFix.Common;
using DG.Tweening;
using MAINAPP.ElsaDex.Level22.Scripts;
using System.Collections;
using MainApp.Script.Interact;

namespace MAINAPP
{
    public class WaterUpDown : InteractBase
    {
        public WaterArea_43 waterArea;
        public AttachItem2D attach;
        public RectTransform _floatingItem;
        Tween _tweener;
        public WaterWave _water;
        public DragItem2D _item;
        public AttachArea2D _attach;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            _water.SetWaterColor(waterArea.WaterColor);
            waterArea.OnNewItemAdded(_item);
            _tweener?.Kill();
            // Moves the anchored Y to 50 over 2 seconds and back, looping until killed.
            _tweener = _floatingItem.DOAnchorPosY(50, 2f).SetEase(Ease.InOutSine)
                            .SetLoops(-1, LoopType.Yoyo);
            _item.OnBeginDragEvent += _item_OnBeginDragEvent;
            var attchItem = _attach.GetTargetAttachInteract(110);
            if (attchItem != null)
                attchItem.Enable = false;

        }

        private void _item_OnBeginDragEvent(DragItem2D obj)
        {
            _tweener?.Kill();
            if (_water != null)
            {
                _water.gameObject.SetActive(false);
            }
            var attchItem = _attach.GetTargetAttachInteract(110);
            if (attchItem != null)
                attchItem.Enable = true;
            _item.OnBeginDragEvent -= _item_OnBeginDragEvent;
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(yan());
        }
        IEnumerator yan()
        {
            yield return new WaitForSeconds(.5f);
            // Unity's implicit bool conversion tests whether the grandparent has a WaterArea_43.
            if (_floatingItem.parent.parent.GetComponent<WaterArea_43>())
            {
                _water.SetWaterColor(waterArea.WaterColor);
                waterArea.OnNewItemAdded(_item);
                _tweener?.Kill();
                _tweener = _floatingItem.DOAnchorPosY(50, 2f).SetEase(Ease.InOutSine)
                                .SetLoops(-1, LoopType.Yoyo);
                _item.OnBeginDragEvent += _item_OnBeginDragEvent;

            }
        }
    }
}
