/*
 * Moves _target by _moveDistance in an endless loop, using an anchored-position tween for
 * RectTransforms and a local-position tween otherwise. Initialize records the start position, and
 * ResetState kills the tween and puts the target back there.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp.Script.Interact
{
    public class InfinityLocalMoveInteract : InteractBase
    {
        [SerializeField] private Transform _target;

        [SerializeField] private Vector3 _moveDistance;

        [SerializeField] private float _moveTime;

        [SerializeField] private LoopType _loopType;

        private Tweener _tweener;
        private Vector2 _originPos;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            // Kills any earlier loop so restarting does not stack tweens.
            _tweener?.Kill(false);
            RectTransform rect = _target.GetComponent<RectTransform>();
            if (rect != null)
            {
                // The end point is the current position plus the distance, e.g. anchored (10, 20)
                // with distance (0, 5, 0) gives (10, 25); the z component of _moveDistance is not
                // used. SetLoops(-1) repeats without end.
                _tweener = rect.DOAnchorPos(new Vector2(rect.anchoredPosition.x + _moveDistance.x,
                    rect.anchoredPosition.y + _moveDistance.y), _moveTime).SetLoops(-1, _loopType);
            }
            else
            {
                _tweener = _target.DOLocalMove(new Vector3(_target.transform.localPosition.x + _moveDistance.x,
                    _target.transform.localPosition.y + _moveDistance.y), _moveTime).SetLoops(-1, _loopType);
            }
        }

        public override void Initialize(object data)
        {
            base.Initialize(data);
            _originPos = _target.localPosition;
        }

        protected override void ResetState()
        {
            base.ResetState();
            _tweener?.Kill(false);
            _target.localPosition = _originPos;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _tweener?.Kill(false);
        }
    }
}
