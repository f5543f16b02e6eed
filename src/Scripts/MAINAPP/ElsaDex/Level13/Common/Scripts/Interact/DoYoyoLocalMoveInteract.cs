/*
 * Moves a RectTransform back and forth by a fixed offset, either when the interaction runs or at
 * Start. Each start first kills the previous tween and snaps the target to the position recorded
 * in Initialize, so repeated triggers do not stack loops. OnDestroy kills the tween as well.
 */
using System.Collections;
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Interact
{
    public class DoYoyoLocalMoveInteract : InteractBase
    {
        [SerializeField] private RectTransform _target;
        [SerializeField] private Vector2 _anchoredPositionOffset;
        [SerializeField] private float _duration = 0.5f;
        [SerializeField] private Ease _ease = Ease.InOutSine;
        [SerializeField] private bool _triggerOnStart;

        private Tweener _tweener;

        private Vector2 _originAnchoredPosition;

        public override void Initialize(object data)
        {
            base.Initialize(data);
            // Both start paths reset to this origin, so Initialize has to run before the motion
            // starts.
            _originAnchoredPosition = _target.anchoredPosition;
        }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            _tweener?.Kill();
            _target.anchoredPosition = _originAnchoredPosition;
            // Loops of -1 with Yoyo repeat forever: with offset (0, 20) the target rises 20 above
            // the origin and comes back, each leg lasting _duration.
            _tweener = _target.DOAnchorPos(_target.anchoredPosition + _anchoredPositionOffset, _duration)
                .SetLoops(-1, LoopType.Yoyo)
                .SetEase(_ease);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _tweener?.Kill();
        }

        protected override void Start()
        {
            base.Start();
            if (_triggerOnStart)
            {
                _tweener?.Kill();
                _target.anchoredPosition = _originAnchoredPosition;
                _tweener = _target.DOAnchorPos(_target.anchoredPosition + _anchoredPositionOffset, _duration)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(_ease);
            }
        }
    }
}
