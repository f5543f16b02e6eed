/*
 * Simulates a hanging line as a chain of points between _startPoint and _endPoint, drawn through a
 * LineRenderer, a UILineRenderer or both. FixedUpdate moves the points with Verlet steps and
 * gravity, then pulls neighbours back toward _linePointDistance apart while pinning the two ends.
 * Update copies the current positions into the renderers. ToggleAllowPaintLine freezes both steps
 * and hides the renderers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace HotFix.Room2
{
    public class VentilatorLineController : MonoBehaviour
    {
        [SerializeField]
        private LineRenderer _lineRenderer;

        [SerializeField]
        private UILineRenderer _uiLineRenderer;
        
        [SerializeField]
        private Transform _endPoint;

        [SerializeField]
        private Transform _startPoint;
        
        [SerializeField]
        private float _lineWidth = 0.03f;
        
        [SerializeField]
        private int _pointCount = 35;

        [SerializeField]
        private bool _allowPaintLine = true;
        
        [SerializeField]
        private float _linePointDistance = 0.06f;

        [SerializeField]
        private Vector3 _forceGravity = new Vector3(0f, -1f);
        
        /// <summary>
        /// Holds PointInfo structs, so each change copies a point out, edits it and writes it back.
        /// Editing the copy alone would leave the list unchanged.
        /// </summary>
        private readonly List<PointInfo> _points = new List<PointInfo>();
        
        private Camera _camera;

        public Camera RenderCamera
        {
            get
            {
                // Camera.main is looked up once and cached, and looked up again only if the cached
                // camera is gone.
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
        


        private void Awake()
        {
            // Points start in a vertical run down from the start point's world position. For
            // example, 35 points 0.06 apart span 2.04 units, until the first constraint pass pulls
            // the last point to the end point.
            Vector3 localPos = _startPoint.position;
            for (int i = 0; i < _pointCount; i++)
            {
                _points.Add(new PointInfo(localPos));
                localPos.y -= _linePointDistance;
            }
            
            //初始化LineRenderer
            if (_lineRenderer != null)
            {
                _lineRenderer.startWidth = _lineWidth;
                _lineRenderer.endWidth = _lineWidth;
                _lineRenderer.positionCount = _pointCount;
            }
        }
        void Update()
        {
            if (!_allowPaintLine)
            {
                return;
            }
            
            DrawRope();
        }
        void FixedUpdate()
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
                _uiLineRenderer.Points = _points.Select(i =>
                {
                    // Each point goes from world to screen through RenderCamera, then into the
                    // local space of the UI line's own rect, so the UI line lies over the world
                    // positions.
                    var worldToScreenPoint = RenderCamera.WorldToScreenPoint(i.CurrentPos);
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(_uiLineRenderer.rectTransform, worldToScreenPoint,
                        RenderCamera, out var renderLocalPos);
                    return renderLocalPos;
                }).ToArray();
            }
        }
        private void Simulate()
        {

            //Calculate line point to move
            for (int i = 1; i < _pointCount; i++)//避開第一個點
            {
                PointInfo pointInfo = _points[i];
                // Last step's motion carries over as velocity, and gravity adds a fixed shift per
                // step, e.g. (0,-1) with a 0.02 fixed step adds 0.02 downward.
                Vector3 move = pointInfo.CurrentPos - pointInfo.PrevPos;
                pointInfo.PrevPos = pointInfo.CurrentPos;
                pointInfo.CurrentPos += move;
                pointInfo.CurrentPos += _forceGravity * Time.fixedDeltaTime;
                _points[i] = pointInfo;
            }

            // Two passes let each correction spread further along the chain in every physics step.
            for (int i = 0; i < 2; i++)
            {
                ApplyConstraint();
            }
        }
        private void ApplyConstraint()
        {
            //Move the points
            float z = _startPoint.position.z;
            
            PointInfo pointInfo = _points[0];
            pointInfo.CurrentPos = _startPoint.position;
            _points[0] = pointInfo;
            
            PointInfo lastPointInfo = _points[_points.Count - 1];
            lastPointInfo.CurrentPos = _endPoint.position;
            _points[_points.Count - 1] = lastPointInfo;
            
            for (int i = 0; i < _pointCount - 1; i++)
            {
                PointInfo start = _points[i];
                PointInfo end = _points[i + 1];
                
                //Diplace between each two points
                float distance = (start.CurrentPos - end.CurrentPos).magnitude - _linePointDistance;
                Vector3 dir = (start.CurrentPos - end.CurrentPos).normalized;
                dir.z = z;
                Vector3 move = dir * distance;
                
                // Pinned ends take no correction: the first pair moves only its second point and
                // the last pair only its first. Inner pairs split it, e.g. points 0.1 apart with
                // 0.06 rest each move 0.02 closer.
                if (i == 0)
                {
                    end.CurrentPos += move;
                    end.CurrentPos.z = z;
                    _points[i + 1] = end;
                }
                else if (i == _pointCount - 2)
                {
                    start.CurrentPos -= move;
                    start.CurrentPos.z = z;
                    _points[i] = start;
                }
                else
                {
                    start.CurrentPos -= move * 0.5f;
                    end.CurrentPos += move * 0.5f;
                    start.CurrentPos.z = z;
                    end.CurrentPos.z = z;
                    _points[i] = start;
                    _points[i + 1] = end;
                }
            }
        }




        /// <summary>
        /// One chain point; PrevPos equal to CurrentPos means it starts with no velocity.
        /// </summary>
        public struct PointInfo
        {
            public Vector3 CurrentPos;
            public Vector3 PrevPos;

            public PointInfo(Vector3 pos)
            {
                CurrentPos = pos;
                PrevPos = pos;
            }
        }
    }
}
