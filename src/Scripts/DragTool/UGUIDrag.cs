// The project's drag component of the older rooms (written from its callers): moves its object with the pointer and reports the colliders it hovers and is dropped on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIDrag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [Header("可拖动")]
    public bool canDrag = true;
    [Header("按下即开始拖动")]
    public bool dragOnPointerDown;
    [Header("松开后回到原位")]
    public bool releaseAutoBack;
    [Header("先发结束拖动再回原位")]
    public bool endDragBeforeBack;
    [Header("物体原点跟随手指(加dragOffset)，否则保持按下时的相对位置")]
    public bool isDragOriginPoint = true;
    [Header("拖动时检测悬停碰撞")]
    public bool sendHoverEvent = true;
    [Header("拖动时的缩放(0不变)")]
    public float dragChangeScale;
    [Header("拖动时加的z旋转角度")]
    public int dragChangeRotate;
    public Vector2 dragOffset;
    [Header("拖动时的父节点路径(未设dragingParentNode时用)")]
    public string dragingParent;
    public Transform dragingParentNode;
    [SerializeField] Transform m_DragTarget;

    // Where the dragged object goes in this drag step; the begin and drag handlers may change it.
    [NonSerialized] public Vector3 dragTargetWorldPos;

    public Action<UGUIDrag, PointerEventData> OnPrevBeginDragAction;
    public Action<UGUIDrag, PointerEventData> OnBeginDragAction;
    public Action<UGUIDrag, PointerEventData> OnDragAction;
    public Action<UGUIDrag, PointerEventData> OnEndDragAction;
    public Action<UGUIDrag, Collider2D[]> OnHoverColliderAction;
    public Action<UGUIDrag> OnHoverColliderOutAction;
    public Action<UGUIDrag, Collider2D[]> OnDropColliderAction;
    // Asked before a drag begins: every listener must answer true.
    public event Func<PointerEventData, bool> DragValidCheckEvent;
    // The drag steps and the end of a drag that the check refused, for whoever takes such drags instead (a scrolling bar...).
    public event Action<PointerEventData> OnInvalidDragEvent;
    public event Action<PointerEventData> OnInvalidEndDragEvent;

    public Transform dragTarget { get { return m_DragTarget != null ? m_DragTarget : transform; } set { m_DragTarget = value; } }
    public Transform prevParent { get; private set; }
    public bool isDragging { get; private set; }

    int mPrevSibling;
    Vector3 mPrevLocalPos, mPrevScale;
    Quaternion mPrevRotation;
    Transform mDragParent;
    Vector3 mGrabOffset;
    bool mHovering, mInvalid;
    PointerEventData mLastData;

    public void OnPointerDown(PointerEventData eventData)
    {
        mLastData = eventData;
        if (dragOnPointerDown) BeginDrag(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        mLastData = eventData;
        BeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDragging) { if (mInvalid) OnInvalidDragEvent?.Invoke(eventData); return; }
        mLastData = eventData;
        MoveTo(PointerTarget(eventData), OnDragAction, eventData);
        if (isDragging) Hover();
    }

    public void OnPointerUp(PointerEventData eventData) { EndDrag(eventData); }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (mInvalid) { mInvalid = false; OnInvalidEndDragEvent?.Invoke(eventData); }
        EndDrag(eventData);
    }

    // A drag cut short by switching the component off ends where the object is.
    void OnDisable() { EndDrag(mLastData); }

    // Puts the object back where the drag took it from; a drag in progress ends there (OnEndDragAction without event data).
    public void BackPosition()
    {
        if (!isDragging) { Restore(); return; }
        isDragging = false;
        if (!endDragBeforeBack) Restore();
        OnEndDragAction?.Invoke(this, null);
        if (endDragBeforeBack) Restore();
        HoverOut();
    }

    void BeginDrag(PointerEventData eventData)
    {
        if (isDragging || !canDrag) return;
        mInvalid = DragValidCheckEvent != null && DragValidCheckEvent.GetInvocationList().Any(d => !((Func<PointerEventData, bool>)d)(eventData));
        if (mInvalid) return;
        OnPrevBeginDragAction?.Invoke(this, eventData);
        var t = dragTarget;
        prevParent = t.parent;
        mPrevSibling = t.GetSiblingIndex();
        mPrevLocalPos = t.localPosition;
        mPrevScale = t.localScale;
        mPrevRotation = t.localRotation;
        isDragging = true;
        mHovering = false;
        mGrabOffset = t.position - PointerWorld(eventData);
        mDragParent = dragingParentNode;
        if (mDragParent == null && !string.IsNullOrEmpty(dragingParent))
        {
            var go = GameObject.Find(dragingParent);
            if (go != null) mDragParent = go.transform;
        }
        if (mDragParent != null)
        {
            t.SetParent(mDragParent, true);
            t.SetAsLastSibling();
        }
        if (dragChangeScale > 0f)
            t.localScale = new Vector3(mPrevScale.x < 0f ? -dragChangeScale : dragChangeScale, mPrevScale.y < 0f ? -dragChangeScale : dragChangeScale, mPrevScale.z);
        if (dragChangeRotate != 0) t.Rotate(0f, 0f, dragChangeRotate);
        MoveTo(PointerTarget(eventData), OnBeginDragAction, eventData);
        if (isDragging) Hover();
    }

    // The object goes to the pointer before the handlers hear of the step; a handler may move it on through dragTargetWorldPos.
    void MoveTo(Vector3 target, Action<UGUIDrag, PointerEventData> handlers, PointerEventData eventData)
    {
        dragTargetWorldPos = target;
        dragTarget.position = target;
        handlers?.Invoke(this, eventData);
        if (isDragging && dragTargetWorldPos != target) dragTarget.position = dragTargetWorldPos;
    }

    // A drop ends the hover without OnHoverColliderOutAction: what the drop started (an eating sound...) goes on.
    void EndDrag(PointerEventData eventData)
    {
        if (!isDragging) return;
        isDragging = false;
        var t = dragTarget;
        var colls = Overlapping();
        if (!releaseAutoBack && mDragParent != null && t.parent == mDragParent && prevParent != null && prevParent != mDragParent)
            t.SetParent(prevParent, true);
        if (dragChangeScale > 0f && t.parent == prevParent) t.localScale = mPrevScale;
        if (dragChangeRotate != 0) t.localRotation = mPrevRotation;
        OnDropColliderAction?.Invoke(this, colls);
        if (releaseAutoBack && !endDragBeforeBack) Restore();
        OnEndDragAction?.Invoke(this, eventData);
        if (releaseAutoBack && endDragBeforeBack) Restore();
        mHovering = false;
    }

    void Restore()
    {
        var t = dragTarget;
        if (prevParent == null) return;
        t.SetParent(prevParent, false);
        t.SetSiblingIndex(mPrevSibling);
        t.localPosition = mPrevLocalPos;
        t.localScale = mPrevScale;
        t.localRotation = mPrevRotation;
    }

    void Hover()
    {
        if (!sendHoverEvent) return;
        var colls = Overlapping();
        if (colls.Length > 0)
        {
            mHovering = true;
            OnHoverColliderAction?.Invoke(this, colls);
        }
        else HoverOut();
    }

    void HoverOut()
    {
        if (!mHovering) return;
        mHovering = false;
        OnHoverColliderOutAction?.Invoke(this);
    }

    // The colliders (not its own nor its children's) that the object's box overlaps, nearest first; without a box, those under the pointer.
    Collider2D[] Overlapping()
    {
        var t = dragTarget;
        var box = t.GetComponent<BoxCollider2D>();
        Vector2 centre;
        Collider2D[] found;
        if (box != null)
        {
            centre = t.TransformPoint(box.offset);
            Vector3 s = t.lossyScale;
            found = Physics2D.OverlapBoxAll(centre, new Vector2(Mathf.Abs(box.size.x * s.x), Mathf.Abs(box.size.y * s.y)), t.eulerAngles.z);
        }
        else
        {
            centre = mLastData != null ? mLastData.position : (Vector2)t.position;
            found = Physics2D.OverlapPointAll(centre);
        }
        return found.Where(c => !Own(c.transform)).OrderBy(c => ((Vector2)c.transform.position - centre).sqrMagnitude).ToArray();
    }

    bool Own(Transform c)
    {
        for (var p = c; p != null; p = p.parent) if (p == dragTarget) return true;
        return false;
    }

    Vector3 PointerWorld(PointerEventData eventData)
    {
        var t = dragTarget;
        if (eventData == null) return t.position;
        Vector3 w;
        if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(t as RectTransform, eventData.position, eventData.pressEventCamera, out w))
            w = new Vector3(eventData.position.x, eventData.position.y, t.position.z);
        return w;
    }

    // The object's origin at the pointer plus dragOffset (in its parent's units), or where the grab kept it.
    Vector3 PointerTarget(PointerEventData eventData)
    {
        var t = dragTarget;
        Vector3 w = PointerWorld(eventData);
        if (!isDragOriginPoint) return w + mGrabOffset;
        Vector3 ps = t.parent != null ? t.parent.lossyScale : Vector3.one;
        return w + new Vector3(dragOffset.x * ps.x, dragOffset.y * ps.y, 0f);
    }
}
