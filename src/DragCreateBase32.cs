/*
 * Spawns a draggable copy when a drag starts on this holder and passes the same pointer stream to
 * the copy's UGUIDrag, so the user drags the new copy without lifting the finger. mCurDrag holds
 * that copy from DoTouch until the pointer is released or a new drag begins.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragCreateBase32 : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private UGUIDrag mCurDrag;
    private void Awake()
    {
        mCurDrag = null;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Releases any copy still held from a previous gesture before creating another.
        OnPointerUp(eventData);

        int index = HKTools.GetRan(transform.childCount);

        GameObject obj = HKTools.CreateClone(transform.GetChild(index), transform, Vector3.zero, true);
        obj.SetActive(true);


        DragToolLevel32 drag = obj.GetComponent<DragToolLevel32>();
        drag.InitStartCallback(DoTouch, drag, eventData);
    }

    private void DoTouch(params object[] param)
    {
        DragToolLevel32 drag = (DragToolLevel32)param[0];
        PointerEventData eventData = (PointerEventData)param[1];
        UGUIDrag sdj = drag.transform.GetComponent<UGUIDrag>();

        // Replays down, begin and drag on the copy in that order, so its UGUIDrag sees a complete
        // gesture start.
        sdj.OnPointerDown(eventData);
        sdj.OnBeginDrag(eventData);
        sdj.OnDrag(eventData);


        mCurDrag = sdj;
    }

    public void OnDrag(PointerEventData eventData)
    {
        MyDebug.Print("DragCreate.OnDrag " + transform.name, PrintStackType.OnlyLastFun);

        if (mCurDrag != null)
        {
            mCurDrag.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        MyDebug.Print("DragCreate.OnEndDrag " + transform.name, PrintStackType.OnlyLastFun);

        // Ending the drag clears the copy without forwarding the event, unlike pointer down and
        // pointer up.
        mCurDrag = null;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (mCurDrag != null)
        {
            mCurDrag.OnPointerDown(eventData);
        }
        mCurDrag = null;

        MyDebug.Print("DragCreate.OnPointerDown " + transform.name, PrintStackType.OnlyLastFun);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (mCurDrag != null)
        {
            mCurDrag.OnPointerUp(eventData);
        }
        mCurDrag = null;

        MyDebug.Print("DragCreate.OnPointerUp " + transform.name, PrintStackType.OnlyLastFun);
    }
}
