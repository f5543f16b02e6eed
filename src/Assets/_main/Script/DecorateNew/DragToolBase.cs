/*
 * Gives drag tools a shared base: Init finds the UGUIDrag on the same object and subscribes five
 * of the virtual handlers to its events. Subclasses such as DragItem override the handlers they
 * need.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragToolBase : MonoBehaviour 
{
    /// <summary>
    /// Item category read by subclasses, e.g. DragItem uses it to choose a room layer.
    /// </summary>
    public int type;
    /// <summary>
    /// Whether the item sits in the store sidebar rather than in the room.
    /// </summary>
    public bool isMenuItem = true;

    public UGUIDrag drag;
    public System.Action<int> SetCallback;
        
    void Start () 
    {
        Init();
    } 

    public virtual void Init()
    {
        drag = transform.GetComponent<UGUIDrag>();
        // Init must run only once per object, since each call adds the handlers to the events
        // again.
        drag.DragValidCheckEvent += DragValidCheckEvent;
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnDragAction += OnDragAction;
    }

    void Update ()
    {
    }

    public virtual bool DragValidCheckEvent(PointerEventData eventData)
    {
        // The default accepts every drag.
        return true;
    }

    public virtual void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }

    public virtual void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {   
    }

    public virtual void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {   
    }

    public virtual void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
    }

    public virtual void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
    }

    public virtual void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
    }

    public virtual void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }
}
