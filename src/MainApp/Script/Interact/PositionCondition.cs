/*
 * Condition that compares a target's x and/or y with thresholds, using anchoredPosition for
 * RectTransforms and world position for other transforms. An axis is tested only when its judge
 * flag is on, and the result is true only when every enabled test passes.
 */
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class PositionCondition : Condition
    {
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private bool _judgeX;

        [SerializeField]
        private bool _judgeY;

        [SerializeField]
        private float _compareValueX;

        [SerializeField]
        private float _compareValueY;

        [SerializeField]
        private bool _isBiggerX;

        [SerializeField]
        private bool _isBiggerY;

        private RectTransform _rectTransform;

        private void Awake()
        {
            // Null when the target is a plain Transform, which selects the world-position branch.
            // _target is cast once, here in Awake.
            _rectTransform = _target as RectTransform;
        }

        public override bool IsSatisfied
        {
            get
            {
                // A disabled axis starts true so it does not affect the final AND; an enabled axis
                // starts false and is then replaced by its comparison. With both axes disabled the
                // result is always true.
                var judgeX = !_judgeX;
                var judgeY = !_judgeY;
                if (_rectTransform != null)
                {
                    if (_judgeX)
                    {
                        // Comparisons are inclusive: with a threshold of 100, the "bigger" mode
                        // passes at x = 100 and above, and the other mode passes at 100 and below.
                        if (_isBiggerX)
                        {
                            judgeX = _rectTransform.anchoredPosition.x >= _compareValueX;
                        }
                        else
                        {
                            judgeX = _rectTransform.anchoredPosition.x <= _compareValueX;
                        }
                    }

                    if (_judgeY)
                    {
                        if (_isBiggerY)
                        {
                            judgeY = _rectTransform.anchoredPosition.y >= _compareValueY;
                        }
                        else
                        {
                            judgeY = _rectTransform.anchoredPosition.y <= _compareValueY;
                        }
                    }
                }
                else
                {
                    if (_judgeX)
                    {
                        if (_isBiggerX)
                        {
                            // Uses world position, not local position, for non-rect targets.
                            judgeX = _target.position.x >= _compareValueX;
                        }
                        else
                        {
                            judgeX = _target.position.x <= _compareValueX;
                        }
                    }

                    if (_judgeY)
                    {
                        if (_isBiggerY)
                        {
                            judgeY = _target.position.y >= _compareValueY;
                        }
                        else
                        {
                            judgeY = _target.position.y <= _compareValueY;
                        }
                    }
                }

                return judgeX && judgeY;
            }
        }
    }
}
