/*
 * Base behaviour for a draggable item: it holds the item's drag, image, physics and collider
 * references, accepts or rejects trigger layers, and saves or restores where the item sits.
 * SavePosition writes the parent path, local position, scale, z angle and sibling order to
 * PlayerPrefs under keys built from uiController.AppId and the object name. LoadPosition reads the
 * same keys back. The drag, trigger and movement methods do nothing in this class. If the saved
 * parent cannot be found, LoadPosition queues the item in uiController.loadItemList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SQLiteExtension;

public class DragTool : MonoBehaviour {
	public string ColLayers;
	/// <summary>
	/// Names compared exactly by CheckLayerRight; an empty array accepts no layer.
	/// </summary>
	public string[] ColLayer;
	public bool canHand;
	public bool canEat;
	public bool canDrink;
	public bool needSave=true;
	public bool isMiddle=true;
	public UIController uiController;
	public string index;
	public UGUIDrag drag;
	public Image image;
	public Rigidbody2D rb;
	public BoxCollider2D col;

	public Transform preParent;
	public Vector3 preLocalPositon;
	public int preSiblingIndex;
	public Transform nowCollider;
	/// <summary>
	/// Set to "get" by LoadPosition when the item is restored into a hand.
	/// </summary>
	public string state;
	public DragToolPlayer owner;
	public bool isReset=false;
	public Coroutine ie;
	public System.Action ieCallBack;

	void Start () {
	}
	
	 void Update () {
	}
	/// <summary>
	/// These drag and trigger hooks have empty bodies here and do nothing unless overridden.
	/// </summary>
	public virtual void OnPrevBeginDragAction( UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData ) {
	}
	public virtual void OnBeginDragAction( UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData ) {
	}
	public virtual void OnDragAction( UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData ) {
	}
	public virtual void OnHoverColliderAction( UGUIDrag aDrag, Collider2D[] colls ) {
	}
	public virtual void OnHoverColliderOutAction( UGUIDrag aDrag ) {
	}
	public virtual  void OnDropColliderAction( UGUIDrag aDrag, Collider2D[] colls ) {
	}
	public virtual void OnEndDragAction( UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData ) {
	}

	public virtual void TriggerEnter(Transform tran,string colLayer){
	}
	public virtual void ResetPosition(){
	}
	public virtual void StopMove(){
	}
		
	public virtual void SavePosition(){
		// Instantiated copies, whose names end in "(Clone)", are never saved, and needSave false
		// turns saving off entirely.
		if(needSave&&!transform.name.EndsWith("(Clone)")){
			SQLite.Instance.SetValue (uiController.AppId, transform.name + "_drag", true);
		    // Keys take the form AppId_name_suffix, so two items with the same name share their
		    // saved values.
		    PlayerPrefs.SetString(uiController.AppId+"_"+transform.name+"_path", MainAppUtil.GetFullPath(transform));
			PlayerPrefs.SetFloat(uiController.AppId+"_"+transform.name+"_lposx", transform.localPosition.x);
			PlayerPrefs.SetFloat(uiController.AppId+"_"+transform.name+"_lposy", transform.localPosition.y);
			PlayerPrefs.SetFloat(uiController.AppId+"_"+transform.name+"_scale", transform.localScale.x);
			PlayerPrefs.SetFloat(uiController.AppId+"_"+transform.name+"_angle", transform.localEulerAngles.z);
			// The sibling index of every DragTool under the same parent is stored, not only this
			// one, so LoadPosition can rebuild their relative order.
			for (int i = 0; i < transform.parent.childCount; i++) {
				Transform t = transform.parent.GetChild (i);
				if (t.GetComponent<DragTool> () != null) {
					PlayerPrefs.SetInt(uiController.AppId + "_" + t.name + "_siblingIndex", t.GetSiblingIndex());
				}
			}
		}
	}
public virtual void SaveChildrenPosition(){
		// GetComponentsInChildren includes this object's own DragTool, so this item is saved along
		// with its descendants.
		DragTool[] list=transform.GetComponentsInChildren<DragTool>();
		if(list.Length>0){
			foreach(DragTool item in list){
				item.GetComponent<DragTool>().SavePosition();
			}
		}
	}
	public virtual bool CheckLayerRight(string target){
		for (int i = 0; i < ColLayer.Length; i++) {
			if(ColLayer[i]==target){
				return true;
			}
		}
		return false;
	}
	public virtual void PreLoadPosition () {
		
	}

	public virtual void LoadPosition () {
		if (!needSave) {
			return;
		}

		// An empty or unknown path means the parent is not in the scene, and the item is then
		// queued in loadItemList instead.
		string path = PlayerPrefs.GetString(uiController.AppId+"_"+transform.name+"_path", "");
		if (GameObject.Find (path) != null) {
				transform.SetParent (GameObject.Find (path).transform);
			float a = PlayerPrefs.GetFloat (uiController.AppId + "_" + transform.name + "_lposx", 0);
			float b = PlayerPrefs.GetFloat (uiController.AppId + "_" + transform.name + "_lposy", 0);
			// Keys that were never saved read as 0.
			float scale = PlayerPrefs.GetFloat (uiController.AppId + "_" + transform.name + "_scale", 0);
			float angle = PlayerPrefs.GetFloat (uiController.AppId + "_" + transform.name + "_angle", 0);
		
			transform.localPosition = new Vector3 (a, b, 0);
			transform.localScale = Vector3.one * scale;
			transform.localEulerAngles = new Vector3 (0, 0, angle);
			// A hand parent means the item was saved while held: its physics is turned off, and
			// the hand's parent DragToolPlayer records it as getObj and as owner.
			if(transform.parent.name=="HandL"||transform.parent.name=="HandR"){
				GetComponent<Rigidbody2D>().simulated=false;
				nowCollider = transform.parent;
				state="get";
				transform.parent.parent.GetComponent<DragToolPlayer>().getObj=transform;
				owner = transform.parent.parent.GetComponent<DragToolPlayer>();
				gameObject.layer=LayerMask.NameToLayer("DragLayer");
			}
			int siblingIndex=PlayerPrefs.GetInt (uiController.AppId + "_" + transform.name + "_siblingIndex", -1);
			// With no saved index, the item is simply moved to the end of its siblings.
			if (siblingIndex < 0) {
				transform.SetAsLastSibling ();
			} 
			else {
				List<Transform> dragList = new List<Transform>();
				// min and max start at 0 and widen to cover the saved indices of all DragTool
				// siblings.
				int min = 0;
				int max = 0;
				for (int i = 0; i < transform.parent.childCount; i++) {
					Transform t = transform.parent.GetChild (i);
					if (t.GetComponent<DragTool> () != null) {
						int index = PlayerPrefs.GetInt (uiController.AppId + "_" + t.name + "_siblingIndex", -1);
						if (index < min) {
							min = index;
						}
						if (index > max) {
							max = index;
						}
						dragList.Add (t);
					}
				}
				// Indices are applied in ascending order. For example, saved A=2, B=0 and C=1 puts
				// B at 0, then C at 1, then A at 2.
				for (int x = min; x <= max; x++) {
					for (int j = 0; j < dragList.Count; j++) {
						int index = PlayerPrefs.GetInt (uiController.AppId + "_" + dragList [j].name + "_siblingIndex", -1);
						if (x == index) {
							dragList [j].SetSiblingIndex (x);
						} 
					}
				}
			}
			// A successful load removes the item from the pending list.
			uiController.loadItemList.Remove (transform);
		} else {
			// The Contains check keeps the item in the list only once, even after repeated failed
			// loads.
			if (!uiController.loadItemList.Contains (transform)) {
				uiController.loadItemList.Add (transform);
			}
		}
	}
	public virtual void CheckTriggerEvent(Transform tran=null){
	}
	public void SendEvt() {
	}
}
