/*
 * On the first tap, locks the box's dragging, plays an effect, tilts the lid and flashes a
 * firework. It then grows a new gift at the generate point, hands that gift to the input manager's
 * release node and destroys the box. Each tween is kept in a list, so OnDestroy can kill any that
 * are still running.
 */
using UnityEngine;
using MainApp.Script.Interact;
using UnityEngine.UI;
using DG.Tweening;
using MainApp.Script.Drag2D;
using HotFix.Common;
using System.Collections;
using System.Collections.Generic;

namespace MainApp
{
    public class GiftBox : MonoBehaviour
    {
        [SerializeField] private InteractButton         _button;
        [SerializeField] private Image                  _firework;
        [SerializeField] private RectTransform          _cover;
        [SerializeField] private ParticleSystem         _effect;
        [SerializeField] private DragItem2D             _gift;
        [SerializeField] private CanvasGroup            _canvasGroup;
        [SerializeField] private RectTransform          _generatePoint;
        [SerializeField] private DragItem2D             _self;

        /// <summary>
        /// Set on the first tap, so repeated taps never start a second OpenGift.
        /// </summary>
        private bool                                    _isOpen;

        private List<Tweener>                           tweeners = new List<Tweener>();

        private void Awake()
        {
            _button.OnTapEvent += HandleOnButtonTapEvent;
        }

        private void HandleOnButtonTapEvent()
        {
            if(_isOpen == false)
            {
                _isOpen = true;
                StartCoroutine(OpenGift());
            }
        }

        private IEnumerator OpenGift()
        {
            // The box's drag is never re-enabled, because the box is destroyed at the end of this
            // sequence.
            _self.Drag.enabled = false;
            _effect.Play();
            tweeners.Add(_cover.DOLocalRotate(new Vector3(0, 0, 45), .25f).SetEase(Ease.InOutQuad));
            yield return new WaitForSeconds(.5f);
            // The firework fades in over 0.25s and fades back out over 0.25s once that completes,
            // while its scale grows to 1 alongside.
            tweeners.Add(_firework.DOFade(1, .25f).OnComplete(() =>
            {
                tweeners.Add(_firework.DOFade(0, .25f));
            }));
            tweeners.Add(_firework.transform.DOScale(1, .25f));

            DragItem2D gift = Instantiate(_gift, _generatePoint);
            gift.transform.localPosition = Vector3.zero;
            gift.transform.localScale = Vector3.zero;
            // The gift starts at zero scale and cannot be dragged until its 0.5s grow and the 1s
            // wait have finished.
            gift.Drag.enabled = false;

            tweeners.Add(gift.transform.DOScale(Vector3.one, .5f).SetEase(Ease.InOutQuad));
            yield return new WaitForSeconds(1);

            gift.transform.SetParent(InputManager.Instance.ReleaseParentNode);
            gift.TriggerFallDownEffect(false);
            gift.Drag.enabled = true;
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            tweeners.ForEach(tweener =>
            {
                if (tweener != null)
                {
                    tweener.Kill();
                }
            });
        }
    }
}
