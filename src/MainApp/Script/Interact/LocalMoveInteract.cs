/*
 * Tweens a target to a local position and waits for the tween to finish; the position is either
 * set absolutely or added as an offset to the position at the start of the run. RectTransforms
 * move by anchoredPosition, and other transforms move by localPosition.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class LocalMoveInteract : InteractBase
    {
        public enum MoveType
        {
            AssignPosition,
            AddPosition,
        }

        [SerializeField]
        private Transform _target;

        [SerializeField]
        private float _duration = 1f;

        [SerializeField]
        private Vector3 _localPosition;

        [SerializeField]
        private Ease _ease = Ease.Linear;

        [SerializeField]
        private MoveType _moveType;

        private RectTransform _targetRect = null;

        private Tweener _tweener = null;

        public override void Initialize(object data)
        {
            base.Initialize(data);
            // Cached once; if it is null, the plain Transform path is used. _target must be
            // assigned before Initialize.
            _targetRect = _target.GetComponent<RectTransform>();
        }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            // Kills any earlier tween so two moves never drive the target at once.
            _tweener?.Kill();

            if (_targetRect != null)
            {
                if (_moveType == MoveType.AssignPosition)
                {
                    _tweener = _targetRect.DOAnchorPos(_localPosition, _duration).SetEase(_ease);
                }
                else if (_moveType == MoveType.AddPosition)
                {
                    // The offset is added to the current position, so from (0,0) an offset of
                    // (100,0) reaches 100 on the first run and 200 on the next. The Vector2 cast
                    // drops z.
                    _tweener = _targetRect.DOAnchorPos(_targetRect.anchoredPosition + (Vector2)_localPosition, _duration).SetEase(_ease);
                }
            }
            else
            {
                if (_moveType == MoveType.AssignPosition)
                {
                    _tweener = _target.DOLocalMove(_localPosition, _duration).SetEase(_ease);
                }
                else if (_moveType == MoveType.AddPosition)
                {
                    _tweener = _target.DOLocalMove(_target.localPosition + _localPosition, _duration).SetEase(_ease);
                }
            }

            yield return _tweener.WaitForCompletion();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _tweener?.Kill();
        }
    }
}
