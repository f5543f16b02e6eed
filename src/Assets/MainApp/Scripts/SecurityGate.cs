/*
 * Scans an item dropped into _attachArea and reports whether it is safe. Each finished attach
 * stops any running scan and starts CheckCoroutine. The coroutine sweeps two laser bars out and
 * back with DOTween and waits for both sweeps to end. It then checks every SafeTag under the gate,
 * plays the safe or unsafe sound and lights the matching alert light. Detaching stops the scan and
 * sets the lights to NoItem, and _checkCoroutine holds the running scan so that either event can
 * stop it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MainApp
{
    public class SecurityGate : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _attachArea;
        [SerializeField] private RectTransform _horizontalLaser;
        [SerializeField] private RectTransform _verticalLaser;
        /// <summary>
        /// Indexed by Status, so it needs at least three entries in the order NoItem, ItemSafe,
        /// ItemUnsafe.
        /// </summary>
        [SerializeField] private List<GameObject> _alertLights;
        [SerializeField] private string _safeSound;
        [SerializeField] private string _unsafeSound;

        [SerializeField] private float _laserDuration = 1f;
        [SerializeField] private float _laserHorizontalStartX = -100;
        [SerializeField] private float _laserHorizontalEndX = 100;
        [SerializeField] private float _laserVerticalStartY = -100;
        [SerializeField] private float _laserVerticalEndY = 100;

        public enum Status
        {
            NoItem,
            ItemSafe,
            ItemUnsafe,
        }

        private Coroutine _checkCoroutine;
        private Tweener _leftLaserTweener;
        /// <summary>
        /// Only the outward sweeps are held in these fields; the return tweens started in
        /// OnComplete are not stored.
        /// </summary>
        private Tweener _rightLaserTweener;

        private void Awake()
        {
            _attachArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
            _attachArea.OnDetachItemEvent += HandleOnDetachItem;
            ToggleLightStatus(Status.NoItem);
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            // Stopping first means a second attach restarts the scan rather than running two at
            // once.
            StopCheck();
            _checkCoroutine = StartCoroutine(CheckCoroutine());
        }

        private void HandleOnDetachItem(Transform obj)
        {
            StopCheck();
        }

        private void StopCheck()
        {
            if (_checkCoroutine != null)
            {
                StopCoroutine(_checkCoroutine);
                _checkCoroutine = null;
            }

            ToggleLightStatus(Status.NoItem);
        }

        private IEnumerator CheckCoroutine()
        {
            ToggleLightStatus(Status.NoItem);
            _horizontalLaser.gameObject.SetActive(true);
            _verticalLaser.gameObject.SetActive(true);

            // Each scan resets both lasers to their start positions, so a repeated scan sweeps the
            // full range.
            _horizontalLaser.anchoredPosition = new Vector2(_laserHorizontalStartX, _horizontalLaser.anchoredPosition.y);
            _verticalLaser.anchoredPosition = new Vector2(_verticalLaser.anchoredPosition.x, _laserVerticalStartY);

            _leftLaserTweener?.Kill();
            _rightLaserTweener?.Kill();
            _leftLaserTweener = _horizontalLaser.DOAnchorPosX(_laserHorizontalEndX, _laserDuration).OnComplete(() =>
            {
                _horizontalLaser.DOAnchorPosX(_laserHorizontalStartX, _laserDuration);
            });
            _rightLaserTweener = _verticalLaser.DOAnchorPosY(_laserVerticalEndY, _laserDuration).OnComplete(() =>
            {
                _verticalLaser.DOAnchorPosY(_laserVerticalStartY, _laserDuration);
            });
            // Waits for the outward and return sweeps. With the defaults, the horizontal bar
            // reaches 100 after 1 second and is back at -100 after 2 seconds, and the result
            // appears then.
            yield return new WaitForSeconds(_laserDuration * 2f);
            _horizontalLaser.gameObject.SetActive(false);
            _verticalLaser.gameObject.SetActive(false);

            var isSafe = CheckSafe();
            var status = isSafe ? Status.ItemSafe : Status.ItemUnsafe;

            if (status == Status.ItemSafe)
            {
                Util.PlaySoundName(_safeSound);
            }
            else
            {
                Util.PlaySoundName(_unsafeSound);
            }

            ToggleLightStatus(status);
            // Cleared so a later StopCheck skips StopCoroutine; it still resets the lights to
            // NoItem.
            _checkCoroutine = null;
        }

        private void ToggleLightStatus(Status status)
        {
            for (int i = 0; i < _alertLights.Count; i++)
            {
                _alertLights[i].SetActive(false);
            }
            _alertLights[(int)status].SetActive(true);
        }

        private void OnDestroy()
        {
            _leftLaserTweener?.Kill();
            _rightLaserTweener?.Kill();
        }

        private bool CheckSafe()
        {
            // Includes the gate's own object and skips inactive ones. Any unsafe tag fails the
            // check, and with no tags at all the item counts as safe.
            var safeTags = GetComponentsInChildren<SafeTag>();
            foreach (var tag in safeTags)
            {
                if (!tag.IsSafe)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
