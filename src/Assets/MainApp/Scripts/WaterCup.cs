/*
 * Manages a cup's water fill image: its colour, gradual or tweened filling, and a drink layer on
 * its attach item. IsWaterFull and HasWater compare the fill amount with fixed thresholds. The
 * tweened AddWater, which WaterDispenser uses, locks dragging of the cup until the fill finishes.
 * It then adds the drink layer, unlocks dragging and runs the caller's callback.
 */
using System;
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class WaterCup : MonoBehaviour
    {
        [SerializeField] private Image _water;
        [SerializeField] private AttachItem2D _attachItem2D;
        [SerializeField] private bool _setMaterialColor;

        private Tweener _tweener;
        private int? _colorID;
        private Material _materialInstance;

        public bool IsWaterFull => _water.fillAmount > 0.98f;
        public bool HasWater => _water.fillAmount > 0.1f;

        public void SetWaterColor(Color color)
        {
            if (!_setMaterialColor)
            {
                _water.color = color;
                return;
            }

            if (_materialInstance == null)
            {
                // The material is copied once, so only this cup's image is tinted and not others
                // sharing the original.
                _materialInstance = new Material(_water.material);
                _water.material = _materialInstance;
            }

            if (!_colorID.HasValue)
            {
                _colorID = Shader.PropertyToID("_Color");
            }

            _materialInstance.SetColor(_colorID.Value, color);
        }

        public void AddWater(float duration)
        {
            // Each call adds deltaTime divided by duration. Called every frame with duration 2,
            // the fill grows by 0.5 per second, and an empty cup fills in 2 seconds.
            _water.fillAmount += 1 / duration * Time.deltaTime;
        }

        public void AddWater(Action callback)
        {
            _attachItem2D.DragParent.Drag.enabled = false;
            // Killing the previous tween also skips its OnComplete, so that earlier callback does
            // not run.
            _tweener?.Kill();
            _tweener = _water.DOFillAmount(1, 1).OnComplete(() =>
            {
                AddDrinkLayer();
                _attachItem2D.DragParent.Drag.enabled = true;
                callback?.Invoke();
            });
        }
        public void AddDrinkLayer()
        {
            _attachItem2D.TryAddLayer((int)LayerEnum.LayerMask106_Drink);
        }

        public void RemoveDrinkLayer()
        {
            _attachItem2D.TryRemoveLayer((int)LayerEnum.LayerMask106_Drink);
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }
    }
}
