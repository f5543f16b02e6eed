/*
 * Simulates a hanging rope with Verlet integration. A chain of points is laid straight down from
 * the start point. Each fixed step moves the inner points by their previous velocity plus gravity.
 * Two constraint passes then pin both ends to their transforms and pull neighbouring points back
 * to the set spacing. Each frame draws the points through a world LineRenderer, a UILineRenderer,
 * or both. Turning painting off pauses both the simulation and the drawing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace HotFix.Room2
{
    public class Rope1 : MonoBehaviour
    {
        [SerializeField] private LineRenderer _lineRenderer;
        [SerializeField] private UILineRenderer _uiLineRenderer;
        [SerializeField] private float _lineWidth = 0.03f;
        [SerializeField] private int _pointCount = 35;
        [SerializeField] private Transform _endPoint;
        [SerializeField] private Transform _startPoint;
        [SerializeField] private bool _allowPaintLine = true;
        [SerializeField] private float _linePointDistance = 0.06f;
        [SerializeField] private Vector3 _forceGravity = new Vector3(0, -1);
        /// <summary>
        /// PointInfo is a struct, so each point is copied out, changed and written back into the
        /// list. Changing only the copy would leave the list untouched.
        /// </summary>
        private readonly List<PointInfo> _points = new List<PointInfo>();
        private Camera _camera;

        /// <summary>
        /// Looks up Camera.main lazily and looks it up again if the cached camera was destroyed.
        /// </summary>
        public Camera RenderCamera
        {
            get
            {
                if (_camera == null)
                {
                    _camera = Camera.main;
                }

                return _camera;
            }
        }

        public void ToggleAllowPaintLine(bool allow)
        {
            _allowPaintLine = allow;
            if (_lineRenderer != null)
            {
                _lineRenderer.enabled = allow;
            }

            if (_uiLineRenderer != null)
            {
                _uiLineRenderer.enabled = allow;
            }
        }

        /// <summary>
        /// Velocity is the difference between the current and previous positions, so no separate
        /// velocity field is kept.
        /// </summary>
        public struct PointInfo
        {
            public Vector3 CurrentPos;
            public Vector3 PrevPos;

            /// <summary>
            /// Equal positions give zero velocity, so a new point starts at rest.
            /// </summary>
            public PointInfo(Vector3 pos)
            {
                CurrentPos = pos;
                PrevPos = pos;
            }
        }

        private void Awake()
        {
            var pos = _startPoint.position;
            // With 35 points at 0.06 spacing, the last point starts 34 × 0.06 = 2.04 units below
            // the start.
            for (int i = 0; i < _pointCount; i++)
            {
                _points.Add(new PointInfo(pos));
                pos.y -= _linePointDistance;
            }

            if (_lineRenderer != null)
            {
                _lineRenderer.startWidth = _lineWidth;
                _lineRenderer.endWidth = _lineWidth;
                _lineRenderer.positionCount = _pointCount;
            }
        }

        private void Update()
        {
            if (!_allowPaintLine)
            {
                return;
            }

            DrawRope();
        }

        /// <summary>
        /// Physics runs at the fixed timestep, and Update only draws the latest positions.
        /// </summary>
        private void FixedUpdate()
        {
            if (!_allowPaintLine)
            {
                return;
            }

            Simulate();
        }

        private void DrawRope()
        {
            if (_lineRenderer != null)
            {
                _lineRenderer.SetPositions(_points.Select(i => i.CurrentPos).ToArray());
            }

            if (_uiLineRenderer != null)
            {
                _uiLineRenderer.Points =
                    _points.Select(i =>
                        {
                            // Each point is projected to the screen and then into the line's rect
                            // space, so the UI line follows the world positions.
                            var screenPoint = RenderCamera.WorldToScreenPoint(i.CurrentPos);
                            RectTransformUtility.ScreenPointToLocalPointInRectangle(_uiLineRenderer.rectTransform,
                                screenPoint, RenderCamera, out var localPoint);
                            return localPoint;
                        })
                        .ToArray();
            }
        }

        private void Simulate()
        {
            // Starts at 1 because point 0 is pinned. The last point is also moved here, but
            // ApplyConstraint then overwrites it with the end position.
            for (int i = 1; i < _pointCount; i++)
            {
                var pInfo = _points[i];
                var velocity = pInfo.CurrentPos - pInfo.PrevPos;
                pInfo.PrevPos = pInfo.CurrentPos;
                pInfo.CurrentPos += velocity;
                // Gravity is added straight to position, and the velocity term carries it forward.
                // With (0,-1) and a 0.02 s step, each step adds 0.02 of downward drift, which
                // accumulates.
                pInfo.CurrentPos += _forceGravity * Time.fixedDeltaTime;
                _points[i] = pInfo;
            }

            // Two relaxation passes per step, where more passes would make the rope stiffer.
            for (int i = 0; i < 2; i++)
            {
                ApplyConstraint();
            }
        }

        private void ApplyConstraint()
        {
            var zPos = _startPoint.position.z;
            var start = _points[0];
            start.CurrentPos = _startPoint.position;
            _points[0] = start;
            var end = _points[_points.Count - 1];
            end.CurrentPos = _endPoint.position;
            _points[_points.Count - 1] = end;
            for (int i = 0; i < _pointCount - 1; i++)
            {
                var pointFirst = _points[i];
                var pointSecond = _points[i + 1];
                // How far the pair is from its rest spacing, positive when stretched. For example,
                // points 0.10 apart with 0.06 spacing give 0.04, and in the middle case each point
                // moves 0.02 toward the other. Positions are flattened to the start point's z
                // after every correction.
                var dist = (pointFirst.CurrentPos - pointSecond.CurrentPos).magnitude - _linePointDistance;
                var direction = (pointFirst.CurrentPos - pointSecond.CurrentPos).normalized;
                direction.z = zPos;
                var offset = direction * dist;
                // The first segment's point 0 is pinned, so the second point takes the whole
                // offset. The last segment's end is pinned, so the first point takes it. Inner
                // segments split the offset evenly.
                if (i == 0)
                {
                    pointSecond.CurrentPos += offset;
                    pointSecond.CurrentPos.z = zPos;
                    _points[i + 1] = pointSecond;
                }
                else if (i == _pointCount - 2)
                {
                    pointFirst.CurrentPos -= offset;
                    pointFirst.CurrentPos.z = zPos;
                    _points[i] = pointFirst;
                }
                else
                {
                    pointFirst.CurrentPos -= offset * 0.5f;
                    pointSecond.CurrentPos += offset * 0.5f;
                    pointFirst.CurrentPos.z = zPos;
                    pointSecond.CurrentPos.z = zPos;
                    _points[i] = pointFirst;
                    _points[i + 1] = pointSecond;
                }
            }
        }
    }
}
