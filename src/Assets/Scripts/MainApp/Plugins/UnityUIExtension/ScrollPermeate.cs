/*
 * Forwards every drag-phase pointer event this object receives to the ScrollRect in scroll, so
 * dragging on this element still scrolls that view; scroll must be assigned or each handler
 * throws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;





/// <summary>
/// 穿透滑动.
/// </summary>
public class ScrollPermeate : MonoBehaviour, IInitializePotentialDragHandler, IBeginDragHandler,
                    IEndDragHandler, IDragHandler
{
	public ScrollRect scroll;//需要使用的 ScrollView
	
	public virtual void OnInitializePotentialDrag(PointerEventData eventData)
	{
		scroll.OnInitializePotentialDrag (eventData);
		 
	}

	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		scroll.OnBeginDrag (eventData);
		 
	}

	public virtual void OnEndDrag(PointerEventData eventData)
	{
		scroll.OnEndDrag (eventData);
		 
	}

	public virtual void OnDrag(PointerEventData eventData)
	{
          scroll.OnDrag (eventData);
	}

}
