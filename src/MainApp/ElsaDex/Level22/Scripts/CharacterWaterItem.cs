/*
 * A WaterItem for a character that sets its float height by character type and puts off its base
 * setup until the character model exists. Awake either runs the setup at once or waits for the
 * room's model-loaded event for this controller. InitWaterWave then tints the water and starts the
 * floating tween when the item sits in a water drag area.
 */
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level22.Scripts
{
    public class CharacterWaterItem : WaterItem
    {
        [SerializeField] private float _kidOffsetRatio = 0.7f;
        [SerializeField] private float _babyOffsetRatio = 0.5f;

        [SerializeField] private CharacterController _characterController;

        protected override void Awake()
        {
            if (_characterController.SpineManager == null)
            {
                // With no SpineManager yet, setup waits. The handler unsubscribes itself once it
                // matches this controller, so it runs only once.
                RoomController.Instance.OnModelLoaded += HandleOnOnModelLoaded;
            }
            else
            {
                _floatingItem = transform.Find("Anim").GetComponent<RectTransform>();
                base.Awake();
                // Set after base.Awake, overriding any value it stored, so the float tween is
                // centred on the anchor origin.
                _originAnchorPos = Vector2.zero;
            }
        }

        private void HandleOnOnModelLoaded(CharacterController obj)
        {
            if (obj == _characterController)
            {
                RoomController.Instance.OnModelLoaded -= HandleOnOnModelLoaded;
                _floatingItem = transform.Find("Anim").GetComponent<RectTransform>();
                base.Awake();
                _originAnchorPos = Vector2.zero;
            }
        }

        public override void InitWaterWave()
        {
            if (_water == null)
            {
                _water = GetComponentInChildren<WaterWave>(true);
            }

            if (_water != null)
            {
                // A kid with an offset of 20 floats 0.7 × 20 = 14 units; every type other than Kid
                // takes the baby ratio.
                _floatingOffset = _characterController.GetCurrentCharacterType() == CharacterController.CharacterType.Kid ?
                    _kidOffsetRatio * _floatingOffset : _babyOffsetRatio * _floatingOffset;
                // The water stays hidden unless the parent carries both a DragArea2D and a
                // WaterArea; in that case the yoyo tween then loops without end.
                _water.gameObject.SetActive(false);
                DragArea2D dragArea = transform.parent.GetComponent<DragArea2D>();
                WaterArea waterArea = null;
                if (dragArea != null)
                {
                    waterArea = dragArea.GetComponent<WaterArea>();
                }
                if (dragArea != null && waterArea != null)
                {
                    _water.SetWaterColor(waterArea.WaterColor);
                    _water.gameObject.SetActive(true);
                    _tweener?.Kill();
                    _tweener = _floatingItem.DOAnchorPosY(_originAnchorPos.y + _floatingOffset, _duration)
                        .SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
                }
            }
        }
    }
}
