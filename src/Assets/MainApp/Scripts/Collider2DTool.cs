/*
 * Reacts when a draggable item enters this 2D trigger. With a movePoint set, an item whose layer
 * list contains colLayer is stopped. It is then either lifted 2.5 units and released on the spot,
 * or tweened over 0.5 seconds to movePoint and afterwards given back its physics, collider,
 * raycast hits and dragging. Without a movePoint nothing is moved here, and the item's own
 * TriggerEnter receives this transform and colLayer. Four draggable types are tested in a fixed
 * order, and only the first match is handled.
 */
using UnityEngine;
using DG.Tweening;

public class Collider2DTool : MonoBehaviour {
	/// <summary>
	/// Layer name checked against each item's CheckLayerRight, or passed to TriggerEnter when no
	/// movePoint is set.
	/// </summary>
	public string colLayer;
	public Transform movePoint;
	/// <summary>
	/// When false, a matching item is released where it is, 2.5 units higher, instead of being
	/// tweened to movePoint.
	/// </summary>
	public bool isNeedMove;
	/// <summary>
	/// When true, only DragToolPlayer items are handled in the movePoint branch; it has no effect
	/// when movePoint is empty.
	/// </summary>
	public bool isOnlyPeople;
	
	void Start () {
	}
	void OnTriggerEnter2D(Collider2D collision) {
		if (movePoint) {
			// Player items are tested first, and they are accepted only if colLayer appears in
			// their layer list.
			if (collision.gameObject.GetComponent<DragToolPlayer>() && collision.gameObject.GetComponent<DragToolPlayer>().CheckLayerRight(colLayer)) {
				DragToolPlayer tool = collision.gameObject.GetComponent<DragToolPlayer> ();
				// Halts the item's own movement before this trigger takes over its position.
				tool.StopMove ();
				if (!isNeedMove) {
					// Lifts the item 2.5 world units, so y 1.0 becomes 3.5, then turns back on
					// what the item needs to fall and be dragged again.
					collision.transform.position += new Vector3 (0f, 2.5f, 0f);
					tool.rb.constraints = RigidbodyConstraints2D.None;
					tool.rb.simulated = true;
					tool.col.enabled = true;
					tool.image.raycastTarget = true;
					tool.drag.enabled = true;
					transform.localScale = Vector3.one;
					tool.gameObject.layer = LayerMask.NameToLayer ("DragLayer");
					return;
				}
				// While the tween runs, the item takes no pointer hits and no physics, so it
				// cannot be grabbed or pushed mid-flight.
				tool.image.raycastTarget = false;
				tool.rb.simulated = false;
				// After 0.5 seconds at movePoint, animation 0 plays once on the model and physics,
				// collider, raycast hits and dragging are switched back on.
				collision.transform.DOMove (movePoint.position, 0.5f).OnComplete (()=> {
					tool.image.raycastTarget = true;
					tool.modelSpine.PlayAnim(0, false);
					tool.rb.constraints = RigidbodyConstraints2D.None;
					tool.rb.simulated = true;
					tool.col.enabled = true;
					tool.image.raycastTarget = true;
					tool.drag.enabled = true;
					transform.localScale = Vector3.one;
					tool.gameObject.layer = LayerMask.NameToLayer ("DragLayer");
				});
			} else if (!isOnlyPeople && collision.gameObject.GetComponent<DragToolDeco>() && collision.gameObject.GetComponent<DragToolDeco>().CheckLayerRight(colLayer)) {
				DragToolDeco tool = collision.gameObject.GetComponent<DragToolDeco> ();
				tool.StopMove ();
				if (!isNeedMove) {
					collision.transform.position += new Vector3 (0f, 2.5f, 0f);
					tool.rb.constraints = RigidbodyConstraints2D.None;
					tool.rb.simulated = true;
					tool.col.enabled = true;
					tool.image.raycastTarget = true;
					tool.drag.enabled = true;
					transform.localScale = Vector3.one;
					tool.gameObject.layer = LayerMask.NameToLayer ("DragLayer");
					return;
				}
				tool.image.raycastTarget = false;
				tool.rb.simulated = false;
				// Unlike the player branch, deco items are raised 2.5 units above movePoint once
				// the tween finishes.
				collision.transform.DOMove (movePoint.position, 0.5f).OnComplete (()=> {
					tool.image.raycastTarget = true;
					collision.transform.position += new Vector3 (0f, 2.5f, 0f);
					tool.rb.constraints = RigidbodyConstraints2D.None;
					tool.rb.simulated = true;
					tool.col.enabled = true;
					tool.image.raycastTarget = true;
					tool.drag.enabled = true;
					transform.localScale = Vector3.one;
					tool.gameObject.layer = LayerMask.NameToLayer ("DragLayer");
				});
			} else if (!isOnlyPeople && collision.gameObject.GetComponent<DragToolCloth>() && collision.gameObject.GetComponent<DragToolCloth>().CheckLayerRight(colLayer)) {
				DragToolCloth tool = collision.gameObject.GetComponent<DragToolCloth> ();
				tool.StopMove ();
				if (!isNeedMove) {
					collision.transform.position += new Vector3 (0f, 2.5f, 0f);
					tool.rb.constraints = RigidbodyConstraints2D.None;
					tool.rb.simulated = true;
					tool.col.enabled = true;
					tool.image.raycastTarget = true;
					tool.drag.enabled = true;
					transform.localScale = Vector3.one;
					tool.gameObject.layer = LayerMask.NameToLayer ("DragLayer");
					return;
				}
				tool.image.raycastTarget = false;
				tool.rb.simulated = false;
				// Cloth items, like deco items, end the tween 2.5 units above movePoint.
				collision.transform.DOMove (movePoint.position, 0.5f).OnComplete (()=> {
					tool.image.raycastTarget = true;
					collision.transform.position += new Vector3 (0f, 2.5f, 0f);
					tool.rb.constraints = RigidbodyConstraints2D.None;
					tool.rb.simulated = true;
					tool.col.enabled = true;
					tool.image.raycastTarget = true;
					tool.drag.enabled = true;
					transform.localScale = Vector3.one;
					tool.gameObject.layer = LayerMask.NameToLayer ("DragLayer");
				});
			} else if (!isOnlyPeople && collision.gameObject.GetComponent<DragTool>() && collision.gameObject.GetComponent<DragTool>().CheckLayerRight (colLayer)) {
				// Plain DragTool is tested last here, so an item that carries more than one of
				// these components goes to the earliest matching branch.
				DragTool tool = collision.gameObject.GetComponent<DragTool> ();
				tool.StopMove ();
				if (!isNeedMove) {
					collision.transform.position += new Vector3 (0f, 2.5f, 0f);
					tool.rb.constraints = RigidbodyConstraints2D.None;
					tool.rb.simulated = true;
					tool.col.enabled = true;
					tool.image.raycastTarget = true;
					tool.drag.enabled = true;
					transform.localScale = Vector3.one;
					tool.gameObject.layer = LayerMask.NameToLayer ("DragLayer");
					return;
				}
				tool.image.raycastTarget = false;
				tool.rb.simulated = false;
				collision.transform.DOMove (movePoint.position, 0.5f).OnComplete (()=> {
					tool.image.raycastTarget = true;
					tool.rb.constraints = RigidbodyConstraints2D.None;
					tool.rb.simulated = true;
					tool.col.enabled = true;
					tool.image.raycastTarget = true;
					tool.drag.enabled = true;
					transform.localScale = Vector3.one;
					tool.gameObject.layer = LayerMask.NameToLayer ("DragLayer");
				});
			} 
		} else { 
			// In this branch DragTool is tested first, and the first matching component gets this
			// transform and colLayer.
			if (collision.gameObject.GetComponent<DragTool>()) {
				collision.gameObject.GetComponent<DragTool>().TriggerEnter(transform, colLayer);
			} 
			else if (collision.gameObject.GetComponent<DragToolPlayer>()) {
				collision.gameObject.GetComponent<DragToolPlayer>().TriggerEnter(transform, colLayer);
			} 
			else if (collision.gameObject.GetComponent<DragToolDeco>()) {
				collision.gameObject.GetComponent<DragToolDeco>().TriggerEnter(transform, colLayer);
			} 	
			else if (collision.gameObject.GetComponent<DragToolCloth>()) {
				collision.gameObject.GetComponent<DragToolCloth>().TriggerEnter(transform, colLayer);
			} 	
		}
	}


}
