/*
 * Acts as a spawner for draggable items. When a drag begins on it, it clones a random child into
 * itself and hands the pointer over to the clone. DoTouch replays pointer-down, begin-drag and
 * drag on the clone's UGUIDrag and keeps it in mCurDrag. Later OnDrag events are forwarded there
 * until the drag ends or the pointer goes down or up again.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class DragCreate : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler,IPointerUpHandler {
    private UGUIDrag mCurDrag;

    void Awake()
    {
        mCurDrag = null;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Releases whatever clone was still being forwarded before a new one is made.
        OnPointerUp(eventData);
        // Clones are parented here as well, so an earlier clone can also be picked as the
        // template.
        int index = HKTools.GetRan(transform.childCount);
       GameObject newObj = HKTools.CreateClone(transform.GetChild(index), transform, Vector3.zero);
        newObj.transform.localScale = Vector3.one;
        newObj.SetActive(true);
        DragToolLevel46 comp = newObj.GetComponent<DragToolLevel46>();
        // DoTouch runs through the clone's start callback, with the clone and this event as its
        // arguments.
        comp.InitStartCallback(DoTouch, comp,eventData);


    }

    void DoTouch(params object[] param)
    {
        DragToolLevel46 temp = (DragToolLevel46)param[0];
        PointerEventData eventData = (PointerEventData) param[1];
        UGUIDrag item = temp.transform.GetComponent<UGUIDrag>();
        item.OnPointerDown(eventData);
        item.OnBeginDrag(eventData);
        item.OnDrag(eventData);
        mCurDrag = item;
    }

    public void OnDrag(PointerEventData eventData)
    {
        MyDebug.Print(this.transform.name + " mouse:" + eventData.position + " pos:" + transform.position + " lPos:" + transform.localPosition + " " + transform.localScale);
        if (mCurDrag != null)
        {
            mCurDrag.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        MyDebug.Print(this.transform.name + " mouse:" + eventData.position + " pos:" + transform.position + " lPos:" + transform.localPosition + " " + transform.localScale);
        // Drops the forwarded clone, so further drags on the spawner go nowhere until a new clone
        // is made.
        mCurDrag = null;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        MyDebug.Print(this.transform.name + " mouse:" + eventData.position + " pos:" + transform.position + " lPos:" + transform.localPosition + " " + transform.localScale);
        if (mCurDrag != null)
        {
            mCurDrag.OnPointerDown(eventData);
            
        }
        mCurDrag = null;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (mCurDrag != null)
        {
            mCurDrag.OnPointerUp(eventData);
        }
        mCurDrag = null;
        MyDebug.Print(this.transform.name + " mouse:" + eventData.position + " pos:" + transform.position + " lPos:" + transform.localPosition + " " + transform.localScale);
    }
}
