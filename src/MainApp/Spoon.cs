/*
 * A spoon that scoops cake on tap. If it holds no cake, it disables its own dragging and the
 * cake's, then plays a 0.25 s punch rotation on the empty visual. It then shows cake on both spoon
 * and cake, re-enables interaction, adds attach layer 100 and runs the callback. The tap callback
 * reparents the spoon to its dragging parent node and triggers its fall effect. ToggleLayer
 * separately adds or removes layer 2 for callers outside.
 */
using System;
using System.Collections;
using DG.Tweening;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp
{
    public class Spoon : MonoBehaviour
    {
        [SerializeField] private Cake _cake;
        [SerializeField] private DragItem2D _dragItem2D;
        [SerializeField] private Transform _noCakeVisual;
        [SerializeField] private Transform _hasCakeVisual;

        [SerializeField] private Vector3 _punch;
        [SerializeField] private InteractButton _interactButton;
        private Tweener _tweener;

        public void GetCake(Action callback)
        {
            this.StartCoroutine(this.GetCakeCoroutine(callback));
        }

        IEnumerator GetCakeCoroutine(Action callback)
        {
            this.ToggleInteract(false);
            this._cake.ToggleDrag(false);
            // Kills any earlier punch still running so two rotations do not stack on the visual.
            this._tweener?.Kill();
            _tweener = this._noCakeVisual.DOPunchRotation(_punch, 0.25f).SetEase(Ease.InOutQuad);
            // The wait matches the punch duration, so the visuals swap as the punch ends.
            yield return new WaitForSeconds(0.25f);
            this._cake.ToggleVisual(true);
            this.ToggleVisual(true);
            this.ToggleInteract(true);
            this._cake.ToggleDrag(true);
            ToggleEatLayer(true);
            callback?.Invoke();
        }

        void ToggleVisual(bool hasCake)
        {
            this._noCakeVisual.gameObject.SetActive(!hasCake);
            this._hasCakeVisual.gameObject.SetActive(hasCake);
        }

        /// <summary>
        /// Kills a punch tween that may still be running when the spoon is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            this._tweener?.Kill();
        }

        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTap;
        }

        void HandleOnTap()
        {
            if (HasCake()) { return; }
            GetCake(() =>
            {
                _dragItem2D.transform.SetParent(_dragItem2D.Drag.dragingParentNode);
                _dragItem2D.TriggerFallDownEffect(false);
            });
        }

        bool HasCake()
        {
            // Cake presence is read from whether the filled visual is active, so it follows the
            // last ToggleVisual call.
            return _hasCakeVisual.gameObject.activeSelf;
        }

        void ToggleInteract(bool enable)
        {
            _interactButton.ToggleInteractable(enable);
            _dragItem2D.Drag.enabled = enable;
        }


        public void ToggleLayer(bool enable)
        {
            if (enable)
            {
                _dragItem2D.AttachItem.TryAddLayer(2);
            }
            else
            {
                _dragItem2D.AttachItem.TryRemoveLayer(2);
            }
        }

        void ToggleEatLayer(bool enable)
        {
            if (enable)
            {
                _dragItem2D.AttachItem.TryAddLayer(100);
            }
            else
            {
                _dragItem2D.AttachItem.TryRemoveLayer(100);
            }
        }
    }
}
