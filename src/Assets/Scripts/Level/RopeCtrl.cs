/*
 * Simulates a hanging rope as a chain of points between _startPoint and _endPoint. FixedUpdate
 * advances each free point by its previous motion plus gravity, then pulls neighbours back toward
 * _linePointDistance apart with the end points pinned. Update draws the chain to a world
 * LineRenderer and/or a UI line, and JudgeOutside can pull _endPoint back within MaxLength.
 * ToggleAllowPaintLine stops both simulation and drawing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI.Extensions;
using UnityEngine;

public class RopeCtrl : MonoBehaviour
{
    [SerializeField]
    private LineRenderer _lineRenderer;


    [SerializeField]
    private UILineRenderer _uiLineRenderer;


    [SerializeField]
    private float _lineWidth = 0.03f;


    [SerializeField]
    private int _pointCount = 35;


    [SerializeField]
    private bool _allowPaintLine = true;

    [SerializeField]
    private float _linePointDistance = 0.06f;

    [SerializeField]
    private Vector3 _forceGravity = new Vector3(0, -1f, 0);


    /// <summary>
    /// PointInfo is a struct, so every change is written back into the list.
    /// </summary>
    private readonly List<PointInfo> _points = new List<PointInfo>();

    [SerializeField]
    private Transform _endPoint;

    [SerializeField]
    private Transform _startPoint;

    public float MaxLength = -1;

    private Camera _camera;

    /// <summary>
    /// Camera.main is looked up on first use and cached.
    /// </summary>
    public Camera RenderCamera
    {
        get
        {
            if (_camera == null) _camera = Camera.main;

            return _camera;
        }
    }

    public void ToggleAllowPaintLine(bool allow)
    {
        _allowPaintLine = allow;
        if (_lineRenderer != null)
            _lineRenderer.enabled = allow;

        if (_uiLineRenderer != null)
            _uiLineRenderer.enabled = allow;
    }

    /// <summary>
    /// Points start stacked straight down from the start, _linePointDistance apart. The
    /// LineRenderer is given exactly _pointCount positions to match.
    /// </summary>
    private void Awake()
    {
        var currentPos = _startPoint.position;

        for (int i = 0; i < _pointCount; i++)
        {
            _points.Add(new PointInfo(currentPos));
            currentPos.y -= _linePointDistance;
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
        if (!_allowPaintLine) return;

        JudgeOutside();
        DrawRope();
    }

    private void FixedUpdate()
    {
        if (!_allowPaintLine) return;

        Simulate();
    }

    private void LateUpdate()
    {
        JudgeOutside();
    }

    private void DrawRope()
    {
        if (_lineRenderer != null)
            _lineRenderer.SetPositions(_points.Select(i => i.CurrentPos).ToArray());
        // Each world point is projected to the screen with RenderCamera and then into the UI
        // line's local rect space.
        if (_uiLineRenderer != null)
            _uiLineRenderer.Points = _points.Select(i => 
            {
                Vector3 screenPos = RenderCamera.WorldToScreenPoint(i.CurrentPos);
                Vector2 localPoint;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(_uiLineRenderer.rectTransform, screenPos, RenderCamera, out localPoint);
                return localPoint;
            }).ToArray();
    }

    /// <summary>
    /// Verlet step: the motion since the last step carries forward and gravity × fixedDeltaTime is
    /// added. Point 0 is skipped because it is pinned. Two constraint passes follow to bring the
    /// segment lengths closer to the rest distance.
    /// </summary>
    private void Simulate()
    {
        for (int i = 1; i < _pointCount; i++)
        {
            PointInfo pointInfo = _points[i];
            Vector3 velocity = pointInfo.CurrentPos - pointInfo.PrevPos;
            pointInfo.PrevPos = pointInfo.CurrentPos;
            pointInfo.CurrentPos += velocity;

            pointInfo.CurrentPos += _forceGravity * Time.fixedDeltaTime;

            _points[i] = pointInfo;
        }

        for (int i = 0; i < 2; i++)
        {
            ApplyConstraint();
        }
    }

    /// <summary>
    /// A negative MaxLength turns this off. Otherwise, if the end is farther than MaxLength from
    /// the start, _endPoint itself is moved back along the same line. For example, distance 3 with
    /// MaxLength 2 gives rate 1.5, so the end moves to start + displacement/1.5, which is 2 away.
    /// LateUpdate also runs this when drawing is off.
    /// </summary>
    private void JudgeOutside()
    {
        if (MaxLength < 0)
            return;

        var startInfo = _points[0];
        startInfo.CurrentPos = _startPoint.position;
        _points[0] = startInfo;

        var endPoint = _endPoint.position;
        var preEnd = _endPoint.position;
        var displacement = endPoint - _startPoint.position;
        float rate = displacement.magnitude / MaxLength;
        if (rate > 1)
        {
            endPoint = _startPoint.position + displacement / rate;
            _endPoint.position = endPoint;

            MyDebug.Print(_startPoint.position + " preEnd:" + preEnd + " " + displacement.magnitude + " rate:" + rate + " end:" + endPoint);
        }
    }

    /// <summary>
    /// Pins the first point to the start and the last to the end, then corrects each segment's
    /// length and keeps every point at the start's z.
    /// </summary>
    private void ApplyConstraint()
    {
        float z = _startPoint.position.z;
        var info = _points[0];
        info.CurrentPos = _startPoint.position;
        _points[0] = info;

        info = _points[_points.Count - 1];

        info.CurrentPos = _endPoint.position;
        _points[_points.Count - 1] = info;

        for (int i = 0; i < _pointCount - 1; i++)
        {
            PointInfo curInfo = _points[i];
            PointInfo nextInfo = _points[i + 1];

            // dist is the stretch beyond the rest length, and offset points from the next point
            // toward this one. With a gap of 0.09 and a rest length of 0.06, the correction is
            // 0.03.
            float dist = (curInfo.CurrentPos - nextInfo.CurrentPos).magnitude - _linePointDistance;
            Vector3 direction = (curInfo.CurrentPos - nextInfo.CurrentPos).normalized;
            direction.z = z;
            Vector3 offset = direction * dist;

            // The pinned end of a segment never moves, so its free neighbour takes the whole
            // correction. Interior segments split it, 0.015 each in the example.
            if (i == 0)
            {
                nextInfo.CurrentPos = nextInfo.CurrentPos + offset;
                nextInfo.CurrentPos.z = z;
                _points[i + 1] = nextInfo;
            }
            else if (i == _pointCount - 2)
            {
                curInfo.CurrentPos = curInfo.CurrentPos - offset;
                curInfo.CurrentPos.z = z;
                _points[i] = curInfo;
            }
            else
            {
                curInfo.CurrentPos = curInfo.CurrentPos - offset * 0.5f;
                nextInfo.CurrentPos = nextInfo.CurrentPos + offset * 0.5f;
                curInfo.CurrentPos.z = z;
                nextInfo.CurrentPos.z = z;
                _points[i] = curInfo;
                _points[i + 1] = nextInfo;
            }
        }
    }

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
