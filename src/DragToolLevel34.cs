/*
 * Drives one draggable item in a scrolling scene. Awake hooks the UGUIDrag callbacks, the hover
 * handler plays effects while the item is over colliders, and the drop handler decides what the
 * release means. Nearly every behaviour is picked by comparing the item's GameObject name, or a
 * prefix of it, and the names of touched colliders with fixed strings. Hovering over seated
 * characters starts one-shot sequences in three fixed panels (mu1, mu2, mu3), guarded by
 * IsSound1–3; hover-out and end of drag both reset them. The drop step sets nowCollider, state and
 * owner or starts a coroutine. OnEndDragAction then reparents the item to nowCollider, or lets it
 * fall loose into the content when there is none, and clears the target.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
/// <summary>
/// Overrides DragTool's drag callbacks. The base fields nowCollider, state, owner, isMiddle and
/// preParent carry the decisions made in one handler into the next. canHand, canEat and canDrink
/// select which drop branches apply to this item.
/// </summary>
public class DragToolLevel34: DragTool
{
	/// <summary>
	/// Set while the four-step bounce in Jump is running. Jump returns at once while it is set, so
	/// a second trigger during the bounce cannot stack more relative tweens and leave the item
	/// offset.
	/// </summary>
	private bool isJump;
	/// <summary>
	/// Handle string delivered by Util.PlayMusic's callback for the eat or drink loop. It is passed
	/// to StopMusicByGUID and then nulled at drag start, hover-out, drop and the end of the feeding
	/// coroutine; the IsNullOrEmpty guard skips the stop once it has been cleared.
	/// </summary>
	public string currentSound;
	/// <summary>
	/// Handle of the "water faucet" loop started when item 126 is picked up. It is stopped either
	/// when the pour coroutine finishes or in OnEndDragAction, whichever comes first, and is nulled
	/// so the other site skips it.
	/// </summary>
	public string currentSound1;
	public string currentSound2;
	/// <summary>
	/// Handle of the "spray" loop started when item 64 is picked up. It is stopped and nulled in
	/// OnEndDragAction together with hiding the "1_1" child.
	/// </summary>
	public string currentSound3;
	/// <summary>
	/// Content root of the scroll view. Items dropped without a target, items knocked out of a hand
	/// and items ejected from a face slot are all reparented here.
	/// </summary>
	Transform cont;
	string[] msg;
	Transform nowParent;
	/// <summary>
	/// Cache for GetPreKey. Once filled, it is returned unchanged even if the item is later moved
	/// under another parent.
	/// </summary>
	string preKey;
	string parentKey;
	/// <summary>
	/// Scene objects resolved once in Awake by absolute path. Card's "text" child is reset on
	/// hover-out by item 38. mu1, mu2 and mu3 are the panels animated by hovering over seated
	/// characters. machine holds the "light" and "Peng" children toggled by item 93_1.
	/// </summary>
	Transform Card,mu1,mu2,mu3,machine;
	/// <summary>
	/// One flag per panel. Each is set once a hover sequence has started on mu1, mu2 or mu3, so
	/// repeated hover callbacks over the same character neither replay the sound nor restart the
	/// fades. Hover-out and end of drag clear it again.
	/// </summary>
	bool IsSound1,IsSound2,IsSound3;
	/// <summary>
	/// Records the starting parent, local position and sibling index before anything can move the
	/// item; the eat coroutine and drop-back branch use them to put it back. Each GameObject.Find
	/// path must exist in the scene, because reading .transform on a missing object throws.
	/// </summary>
	void Awake(){
		ColLayer = ColLayers.Split(",".ToCharArray());
		drag = transform.GetComponent<UGUIDrag>();
		image = transform.GetComponent<Image>();
		rb = transform.GetComponent<Rigidbody2D>();
		col = transform.GetComponent<BoxCollider2D>();
		preParent = transform.parent;
		preLocalPositon = transform.localPosition;
		preSiblingIndex = transform.GetSiblingIndex();
		cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
		Card = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/Up/33/GameObject/39").transform;
		mu1 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part1/Up/2/room").transform;
		mu2 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/68/room").transform;
		mu3 = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part4/104/Mu").transform;
		machine = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part4/93").transform;
		// Awake runs once per component, so each handler is subscribed exactly once and no
		// unsubscription is needed while the object lives.
		drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
		drag.OnBeginDragAction += OnBeginDragAction;
		drag.OnDragAction += OnDragAction;
		drag.OnEndDragAction += OnEndDragAction;
		drag.OnHoverColliderAction += OnHoverColliderAction;
		drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
		drag.OnDropColliderAction += OnDropColliderAction;
	}
	/// <summary>
	/// The UIController is looked up here, and every drag handler depends on it. The SQLite flag
	/// under "&lt;name&gt;_drag" (default false) gates LoadPosition. Eating or trashing the item
	/// writes that flag false, so a consumed item is not restored on a later Start.
	/// </summary>
	void Start(){
		uiController = GameObject.Find ("GameUI").GetComponent<UIController>();
		if (SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, gameObject.name + "_drag", false)) {
			LoadPosition ();
		}
	}
	void Update(){
	}
	/// <summary>
	/// Puts the scale back to 1 before dragging starts, since the drop branches and the eat
	/// coroutine can leave the item shrunk or rescaled.
	/// </summary>
	public override void OnPrevBeginDragAction (UGUIDrag aDrag, PointerEventData eventData)
	{
		transform.localScale = Vector3.one;
	}
	/// <summary>
	/// Prepares the item to be carried. Physics stays simulated with position and rotation frozen,
	/// the collider is off and the layer becomes DragLayer. If the item was held (state "get"), the
	/// holder plays a release animation chosen from its posture and hand contents. Markers are
	/// hidden and per-name effects such as tilts, looping sounds and shrunken masks are switched
	/// on; OnEndDragAction reverses them.
	/// </summary>
	public override void OnBeginDragAction (UGUIDrag aDrag, PointerEventData eventData)
	{
		uiController.isDraging = true;
		// Freezing position while keeping the body simulated stops gravity and other bodies from
		// moving the item during the drag.
		rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
		rb.simulated = true;
		// Collider off so the carried item does not knock into other bodies on the way.
		col.enabled = false;
		isJump = false;
		nowCollider = null;
		Util.PlaySoundName ("Drag1",1,0,null);
		transform.localEulerAngles = Vector3.zero;
		gameObject.layer = LayerMask.NameToLayer ("DragLayer");
		// The item is still parented to the hand here, so the childCount checks count it. For
		// example, a seated holder with one child in handL gets PlayAnim(15), while a standing
		// holder in the same case gets 11.
		if (state == "get") {
			if (owner.state == "sit") {
				if (owner.handL.childCount == 0 && owner.handL.childCount == 0) {
					owner.modelSpine.PlayAnim (14,false);
				}
				if (owner.handL.childCount == 1) {
					owner.modelSpine.PlayAnim (15,false);
				}
				if (owner.handR.childCount == 1) {
					owner.modelSpine.PlayAnim (16,false);
				}
			} else {
				if (owner.handL.childCount == 0 && owner.handL.childCount == 0) {
					owner.modelSpine.PlayAnim (19,false);
				}
				if (owner.handL.childCount == 1) {
					owner.modelSpine.PlayAnim (11,false);
				}
				if (owner.handR.childCount == 1) {
					owner.modelSpine.PlayAnim (12,false);
				}
			}
		}
		// Cleared only after the checks above, which read it.
		state = null;
		// Hides the markers that StopMove ("s"), CheckTriggerEvent ("sp") and the layer-"99"
		// branch of TriggerEnter ("sw") switch on. It also shows the drag effect that
		// OnEndDragAction stops and hides.
		if(transform.Find("s")){transform.Find("s").gameObject.SetActive(false);}
		if(transform.Find("sp")){transform.Find("sp").gameObject.SetActive(false);}
		if(transform.Find("sw")){transform.Find("sw").gameObject.SetActive(false);}
		if(transform.Find("dragEffect")){transform.Find("dragEffect").gameObject.SetActive(true);}
		if(transform.Find("pao")){transform.Find("pao").gameObject.SetActive(false);}
		// Stops any eat or drink loop still playing, so it does not outlast the interaction it
		// belonged to.
		if (!string.IsNullOrEmpty(currentSound)) {
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		if (ie != null || ieCallBack!=null) {
			StopCoroutine (ie);
			if (ieCallBack != null) {
				ieCallBack.Invoke ();
			}
		}
		// The 63 group shows "Tuo" while carried; OnEndDragAction hides it again.
		if (transform.name == "63" || transform.name == "63_1" || transform.name == "63_2") {
			transform.Find ("Tuo").gameObject.SetActive (true);
		}
		if (transform.name == "22" || transform.name == "24") {
			transform.Find ("Wu").gameObject.SetActive (true);
		}
		// Tilts child "1" to -45 degrees over 0.1 s and shows "zhuzhu". The 45-prefixed items, 47,
		// 49, 83, 67 and 126 tilt to +45 instead. OnEndDragAction rotates all of them back to 0.
		if (transform.name == "37" || transform.name == "37_1") {
			transform.Find ("1").DOLocalRotate (new Vector3 (0,0,-45),0.1f);
			transform.Find ("zhuzhu").gameObject.SetActive (true);
		}
		// The Length test comes first so Substring(0, 2) cannot throw on a one-character name. Any
		// name beginning with "45" matches, for example "45" and "45_2".
		if (transform.name.Length >= 2 && transform.name.Substring (0, 2) == "45") {
			transform.Find ("1").DOLocalRotate (new Vector3 (0,0,45),0.1f);
			transform.Find ("zhuzhu").gameObject.SetActive (true);
		}
		if (transform.name == "47" || transform.name == "49" || transform.name == "83" || transform.name == "67") {
			transform.Find ("1").DOLocalRotate (new Vector3 (0, 0, 45), 0.1f);
			transform.Find ("zhuzhu").gameObject.SetActive (true);
		}
		if (transform.name == "126") {
			transform.Find ("1").DOLocalRotate (new Vector3 (0,0,45),0.1f);
			transform.Find ("zhuzhu").gameObject.SetActive (true);
			// The faucet handle arrives through the callback and is kept in currentSound1. Either
			// the pour coroutine or OnEndDragAction passes it to StopMusicByGUID.
			Util.PlayMusic ("water faucet", (str) => {
				currentSound1 = str;
			});
		}
		if (transform.name == "78" || transform.name == "78_1" || transform.name == "78_2" || transform.name == "78_3") {
			transform.Find ("zhuzhu").gameObject.SetActive (true);
		}
		// While a mask is carried, its first child sits at the origin at half scale inside a
		// 100×70 rect. The head-drop branches restore a 200×200 rect and per-body-type child
		// offsets.
		if (transform.name.Length >= 4 && transform.name.Substring (0, 4) == "mask") {
			transform.GetChild(0).localPosition = new Vector3 (0, 0, 0);
			transform.GetChild (0).localScale = new Vector3 (0.5f, 0.5f, 1f);
			transform.GetComponent<RectTransform> ().sizeDelta = new Vector3 (100, 70);
		}
		// 93_1 shrinks the same way but into a 100×120 rect, and switches off the machine's
		// "light" and "Peng". The 93_1 head-drop branches turn both back on.
		if (transform.name == "93_1") {
			transform.GetChild(0).localPosition = new Vector3 (0, 0, 0);
			transform.GetChild (0).localScale = new Vector3 (0.5f, 0.5f, 1f);
			transform.GetComponent<RectTransform> ().sizeDelta = new Vector3 (100, 120);
			machine.Find("light").gameObject.SetActive (false);
			machine.Find("Peng").gameObject.SetActive (false);
		}
		if (transform.name == "64") {
			transform.Find ("1_1").gameObject.SetActive (true);
			Util.PlayMusic ("spray", (str) => {
				currentSound3 = str;
			});
		}
	}
	public override void OnDragAction (UGUIDrag aDrag, PointerEventData eventData)
	{
	}
	/// <summary>
	/// Scans each collider under the dragged item and fires the effects whose item and collider
	/// names match; null entries are skipped. Several branches return right after StartCoroutine,
	/// which ignores the remaining colliders. It also keeps the loop index i fixed, which matters
	/// because those local coroutines read colls[i] again after they yield.
	/// </summary>
	public override void OnHoverColliderAction (UGUIDrag aDrag, Collider2D[] colls)
	{
		for (int i = 0; i < colls.Length; i++) {
			if (colls [i] && colls [i].transform.parent.gameObject) {
				// Runs only while "Bubble" is inactive, so hover callbacks during the two visible
				// seconds do not start more coroutines.
				if (transform.name == "37" || transform.name == "37_1") {
					if (colls [i].transform.name == "body" && !colls [i].transform.parent.Find ("Bubble").gameObject.activeSelf) {
						StartCoroutine (ie1 ());

						// Shows the character's Bubble for 2 seconds and hides it again. It keeps
						// running even if hovering ends first.
						IEnumerator ie1 (){
							colls [i].transform.parent.Find ("Bubble").gameObject.SetActive (true);
							yield return new WaitForSeconds (2);
							colls [i].transform.parent.Find ("Bubble").gameObject.SetActive (false);
						}
						return;
					}
				}
				// Acts only while the display reads "0". The first hover writes a number, so later
				// callbacks skip this until hover-out resets Card's text to "0".
				if (transform.name == "38" && colls [i].transform.name == "Number" && colls [i].transform.parent.Find ("text").GetComponent<Text> ().text == "0") {
					Util.PlaySoundName ("Credit Card Insert In Machine",1,0,null);
					// The integer overload of Range excludes its upper bound, so the shown number
					// is 5 to 50.
					int random = UnityEngine.Random.Range (5, 51);
					colls [i].transform.parent.Find ("text").GetComponent<Text> ().text = random.ToString ();
				}
				// Each of these seven items fills one slot of the Brush owner's TuoRoom and shows
				// "lizi". 50_3 and 50_6 fill slot 0; 50_4, 50_7 and 50_8 fill slot 1; 50_5 and
				// 50_9 fill slot 2.
				if (transform.name == "50_3" || transform.name == "50_4" || transform.name == "50_5" || transform.name == "50_6" || transform.name == "50_7" || transform.name == "50_8" || transform.name == "50_9") {
					if (colls [i].transform.name == "Brush") {
						// Any filled slot blocks further filling and ends the whole scan. For
						// example, after 50_3 fills slot 0, hovering 50_9 over the same Brush does
						// nothing.
						if (colls [i].transform.parent.Find ("TuoRoom").GetChild (0).gameObject.activeSelf || colls [i].transform.parent.Find ("TuoRoom").GetChild (1).gameObject.activeSelf || colls [i].transform.parent.Find ("TuoRoom").GetChild (2).gameObject.activeSelf) {
							return;
						}
						colls [i].transform.parent.Find ("lizi").gameObject.SetActive (true);
						if (transform.name == "50_3" || transform.name == "50_6") {
							colls [i].transform.parent.Find ("TuoRoom").GetChild (0).gameObject.SetActive (true);
						}
						if (transform.name == "50_4" || transform.name == "50_7" || transform.name == "50_8") {
							colls [i].transform.parent.Find ("TuoRoom").GetChild (1).gameObject.SetActive (true);
						}
						if (transform.name == "50_5" || transform.name == "50_9") {
							colls [i].transform.parent.Find ("TuoRoom").GetChild (2).gameObject.SetActive (true);
						}
					}
				}
				// Mirror of the block above for items that carry their own TuoRoom. Hovering over
				// a "Gao" collider fills this item's slot, chosen by the name of Gao's parent with
				// the same mapping and the same one-slot rule.
				if (transform.Find ("Tuo")) {
					if (colls [i].transform.name == "Gao") {
						if (transform.Find ("TuoRoom").GetChild (0).gameObject.activeSelf || transform.Find ("TuoRoom").GetChild (1).gameObject.activeSelf || transform.Find ("TuoRoom").GetChild (2).gameObject.activeSelf) {
							return;
						}
						transform.Find ("lizi").gameObject.SetActive (true);
						if (colls [i].transform.parent.name == "50_3" || colls [i].transform.parent.name == "50_6") {
							transform.Find ("TuoRoom").GetChild (0).gameObject.SetActive (true);
						}
						if (colls [i].transform.parent.name == "50_4" || colls [i].transform.parent.name == "50_7" || colls [i].transform.parent.name == "50_8") {
							transform.Find ("TuoRoom").GetChild (1).gameObject.SetActive (true);
						}
						if (colls [i].transform.parent.name == "50_5" || colls [i].transform.parent.name == "50_9") {
							transform.Find ("TuoRoom").GetChild (2).gameObject.SetActive (true);
						}
					}
				}
				// Pours only into a cup whose first water layer is still inactive; a filled cup is
				// ignored and the scan continues.
				if (transform.name == "126" && colls [i].transform.name == "PaperCup" && !colls [i].transform.parent.Find ("water").GetChild (0).gameObject.activeSelf) {
					StartCoroutine (ie ());

					// Local coroutine; the part before its first yield runs at once inside
					// StartCoroutine. It locks the tap and the cup, parks the tap 0.7 units right
					// and 2 units above the cup's collider in world space, and fades the water in
					// over 2 s. After the matching 2 s wait it restores drag, colliders and
					// physics on both.
					IEnumerator ie(){
						// The coroutine takes over from the pointer, so the global dragging flag
						// is cleared and this item's drag stays off until the pour ends.
						uiController.isDraging = false;
						drag.enabled = false;
						colls [i].transform.GetComponent<BoxCollider2D> ().enabled = false;
						DragTool cup = colls [i].transform.parent.GetComponent<DragTool> ();
						cup.drag.enabled = false;
						transform.SetParent (cont);
						transform.position = colls [i].transform.position + new Vector3 (0.7f, 2, 0);
						colls [i].transform.parent.Find ("water").GetChild (0).gameObject.SetActive (true);
						DOTweenModuleUI.DOFade(colls [i].transform.parent.Find ("water").GetChild (0).GetComponent<Image> (), 1, 2);
						yield return new WaitForSeconds (2);

						// Ends the faucet loop started when the drag began, then untilts the tap
						// as OnEndDragAction would.
						if(!string.IsNullOrEmpty(currentSound1)){
							AudioManager.Instance.StopMusicByGUID(currentSound1);
							currentSound1=null;
						}
						transform.Find ("1").DOLocalRotate (new Vector3 (0,0,0),0.1f);
						transform.Find ("zhuzhu").gameObject.SetActive (false);
						cup.drag.enabled = true;
						colls [i].transform.GetComponent<BoxCollider2D> ().enabled = true;
						// Constraints are fully released so the tap falls from where the pour left
						// it.
						rb.constraints = RigidbodyConstraints2D.None;
						rb.simulated = true;
						col.enabled = true;
						image.raycastTarget = true;
						drag.enabled = true;
						transform.localScale = Vector3.one;
						Util.PlaySoundName ("Drag2",1,0,null);
					}
					return;
				}
				// Items 5 and 6 light up the mu1 panel when hovered over the Head or body of a
				// character whose collider's parent sits under "sitroom", itself under an object
				// named "7".
				if (transform.name == "5") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "7" && !IsSound1) {
							if (!IsSound1) {
								Util.PlaySoundName ("bottom_Save button", 1f, 0, null); 
							}
							// Item 5 shows children 1 and 2 and hides 3 and 4; item 6 does the
							// reverse, so each replaces the other's look. The OnComplete shows
							// Star and plays bling only if "close" is still hidden, meaning the
							// hover was not ended and reset during the 3 s fade.
							mu1.Find ("close").gameObject.SetActive (false);
							mu1.Find ("1").gameObject.SetActive (true);
							mu1.Find ("2").gameObject.SetActive (true);
							mu1.Find ("2").GetComponent<Image> ().DOFade (1, 3).OnComplete (delegate() {
								if(!mu1.Find("close").gameObject.activeSelf){
									mu1.parent.Find("Star").gameObject.SetActive(true);
									Util.PlaySoundName("bling",1f,0,null);
								}
							});
							mu1.Find ("3").gameObject.SetActive (false);
							mu1.Find ("4").gameObject.SetActive (false);
							// A near-instant fade to 0 keeps the other variant's image
							// transparent, so its next fade-in starts from 0 rather than from
							// where it stopped.
							mu1.Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
							IsSound1 = true;
						}
					}
				}
				if (transform.name == "6") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "7" && !IsSound1) {
							if (!IsSound1) {
								Util.PlaySoundName ("bottom_Save button", 1f, 0, null); 
							}
							mu1.Find ("close").gameObject.SetActive (false);
							mu1.Find ("3").gameObject.SetActive (true);
							mu1.Find ("4").gameObject.SetActive (true);
							mu1.Find ("4").GetComponent<Image> ().DOFade (1, 3).OnComplete (delegate() {
								if(!mu1.Find("close").gameObject.activeSelf){
									mu1.parent.Find("Star").gameObject.SetActive(true);
									Util.PlaySoundName("bling",1f,0,null);
								}
							});
							mu1.Find ("1").gameObject.SetActive (false);
							mu1.Find ("2").gameObject.SetActive (false);
							mu1.Find ("2").GetComponent<Image> ().DOFade (0, 0.01f);
							IsSound1 = true;
						}
					}
				}
				// The mu2 panel responds to 63, 64, 65, 66 and 67 over a character seated under
				// "69". Each shows its own children (1; 2; 3 and 4; 6 and 5; or the bac pieces),
				// hides the rest, and shares the single IsSound2 guard.
				if (transform.name == "63" || transform.name == "63_1" || transform.name == "63_2") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "69" && !IsSound2) {
							if (!IsSound2) {
								Util.PlaySoundName ("bottom_Save button", 1f, 0, null); 
							}
							mu2.Find ("close").gameObject.SetActive (false);
							mu2.Find ("light").gameObject.SetActive (true);
							mu2.Find ("1").gameObject.SetActive (true);
							mu2.Find ("final").gameObject.SetActive (true);
							// "final" fades in over 3 s, and Star follows only if the hover was
							// not reset in the meantime.
							mu2.Find ("final").GetComponent<Image> ().DOFade (1, 3).OnComplete (delegate() {
								if(!mu2.Find("close").gameObject.activeSelf){
									mu2.parent.Find("Star").gameObject.SetActive(true);
									Util.PlaySoundName("bling",1f,0,null);
								}
							});
							mu2.Find ("2").gameObject.SetActive (false);
							mu2.Find ("3").gameObject.SetActive (false);
							mu2.Find ("4").gameObject.SetActive (false);
							mu2.Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
							mu2.Find ("5").gameObject.SetActive (false);
							mu2.Find ("5").GetComponent<Image> ().DOFade (0, 0.01f);
							mu2.Find ("6").gameObject.SetActive (false);
							IsSound2 = true;
						}
					}
				}
				if (transform.name == "64") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "69" && !IsSound2) {
							if (!IsSound2) {
								Util.PlaySoundName ("bottom_Save button", 1f, 0, null); 
							}
							mu2.Find ("close").gameObject.SetActive (false);
							mu2.Find ("light").gameObject.SetActive (true);
							mu2.Find ("2").gameObject.SetActive (true);
							mu2.Find ("final").gameObject.SetActive (true);
							mu2.Find ("final").GetComponent<Image> ().DOFade (1, 3).OnComplete (delegate() {
								if(!mu2.Find("close").gameObject.activeSelf){
									mu2.parent.Find("Star").gameObject.SetActive(true);
									Util.PlaySoundName("bling",1f,0,null);
								}
							});
							mu2.Find ("1").gameObject.SetActive (false);
							mu2.Find ("3").gameObject.SetActive (false);
							mu2.Find ("4").gameObject.SetActive (false);
							mu2.Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
							mu2.Find ("5").gameObject.SetActive (false);
							mu2.Find ("5").GetComponent<Image> ().DOFade (0, 0.01f);
							mu2.Find ("6").gameObject.SetActive (false);
							IsSound2 = true;
						}
					}
				}
				if (transform.name == "65") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "69" && !IsSound2) {
							if (!IsSound2) {
								Util.PlaySoundName ("bottom_Save button", 1f, 0, null); 
							}
							// The coroutine runs up to its first wait before IsSound2 is set
							// below. This branch does not return, so the scan goes on to the
							// remaining colliders.
							StartCoroutine (ie16 ());

							// Timeline: child 4 fades in over 3 s, then after the 3 s wait "final"
							// fades in over 3 s. Star can therefore appear about 6 s after the
							// hover started.
							IEnumerator ie16(){
								mu2.Find ("close").gameObject.SetActive (false);
								mu2.Find ("light").gameObject.SetActive (true);
								mu2.Find ("3").gameObject.SetActive (true);
								mu2.Find ("4").gameObject.SetActive (true);
								mu2.Find ("4").GetComponent<Image> ().DOFade (1, 3);
								yield return new WaitForSeconds (3);
								mu2.Find ("final").gameObject.SetActive (true);
								mu2.Find ("final").GetComponent<Image> ().DOFade (1, 3).OnComplete (delegate() {
									if(!mu2.Find("close").gameObject.activeSelf){
										mu2.parent.Find("Star").gameObject.SetActive(true);
										Util.PlaySoundName("bling",1f,0,null);
									}
								});
								mu2.Find ("1").gameObject.SetActive (false);
								mu2.Find ("2").gameObject.SetActive (false);
								mu2.Find ("5").gameObject.SetActive (false);
								mu2.Find ("5").GetComponent<Image> ().DOFade (0, 0.01f);
								mu2.Find ("6").gameObject.SetActive (false);
							}
							IsSound2 = true;
						}
					}
				}
				if (transform.name == "66") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "69" && !IsSound2) {
							if (!IsSound2) {
								Util.PlaySoundName ("bottom_Save button", 1f, 0, null); 
							}
							StartCoroutine (ie17 ());

							// Shows 6, waits 0.02 s, then fades 5 in over 5 s; Star follows only
							// if the hover was not reset.
							IEnumerator ie17(){
								mu2.Find ("close").gameObject.SetActive (false);
								mu2.Find ("light").gameObject.SetActive (true);
								mu2.Find ("6").gameObject.SetActive (true);
								yield return new WaitForSeconds (0.02f);
								mu2.Find ("5").gameObject.SetActive (true);
								mu2.Find ("5").GetComponent<Image> ().DOFade (1, 5).OnComplete (delegate() {
									if(!mu2.Find("close").gameObject.activeSelf){
										mu2.parent.Find("Star").gameObject.SetActive(true);
										Util.PlaySoundName("bling",1f,0,null);
									}
								});
								mu2.Find ("1").gameObject.SetActive (false);
								mu2.Find ("2").gameObject.SetActive (false);
								mu2.Find ("3").gameObject.SetActive (false);
								mu2.Find ("4").gameObject.SetActive (false);
								mu2.Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
								mu2.Find ("final").gameObject.SetActive (false);
								mu2.Find ("final").GetComponent<Image> ().DOFade (0, 0.01f);
							}
							IsSound2 = true;
						}
					}
				}
				if (transform.name == "67") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "69" && !IsSound2) {
							if (!IsSound2) {
								Util.PlaySoundName ("bottom_Save button", 1f, 0, null); 
							}
							StartCoroutine (ie18 ());

							// Knocks the five bac pieces away one at a time. Each spins to 180
							// degrees, moves to local y -100 and fades out over 0.5 s, each
							// starting 0.5 s after the previous. The last piece finishes about 2.5
							// s after the first, and its fade's OnComplete decides on Star.
							IEnumerator ie18(){
								mu2.Find ("close").gameObject.SetActive (false);
								mu2.Find ("light").gameObject.SetActive (true);
								mu2.Find ("bac").gameObject.SetActive (true);
								mu2.Find ("6").gameObject.SetActive (true);
								yield return new WaitForSeconds (0.02f);
								DG.Tweening.Sequence my = DOTween.Sequence ();
								my.Append (mu2.Find ("bac").Find ("1").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my.Join (mu2.Find ("bac").Find ("1").DOLocalMoveY (-100, 0.5f));
								mu2.Find ("bac").Find ("1").GetComponent<Image> ().DOFade (0, 0.5f);
								yield return new WaitForSeconds (0.5f);
								DG.Tweening.Sequence my1 = DOTween.Sequence ();
								my1.Append (mu2.Find ("bac").Find ("2").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my1.Join (mu2.Find ("bac").Find ("2").DOLocalMoveY (-100, 0.5f));
								mu2.Find ("bac").Find ("2").GetComponent<Image> ().DOFade (0, 0.5f);
								yield return new WaitForSeconds (0.5f);
								DG.Tweening.Sequence my2 = DOTween.Sequence ();
								my2.Append (mu2.Find ("bac").Find ("3").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my2.Join (mu2.Find ("bac").Find ("3").DOLocalMoveY (-100, 0.5f));
								mu2.Find ("bac").Find ("3").GetComponent<Image> ().DOFade (0, 0.5f);
								yield return new WaitForSeconds (0.5f);
								DG.Tweening.Sequence my3 = DOTween.Sequence ();
								my3.Append (mu2.Find ("bac").Find ("4").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my3.Join (mu2.Find ("bac").Find ("4").DOLocalMoveY (-100, 0.5f));
								mu2.Find ("bac").Find ("4").GetComponent<Image> ().DOFade (0, 0.5f);
								yield return new WaitForSeconds (0.5f);
								DG.Tweening.Sequence my4 = DOTween.Sequence ();
								my4.Append (mu2.Find ("bac").Find ("5").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my4.Join (mu2.Find ("bac").Find ("5").DOLocalMoveY (-100, 0.5f));
								mu2.Find ("bac").Find ("5").GetComponent<Image> ().DOFade (0, 0.5f).OnComplete (delegate() {
									if(!mu2.Find("close").gameObject.activeSelf){
										mu2.parent.Find("Star").gameObject.SetActive(true);
										Util.PlaySoundName("bling",1f,0,null);
									}
								});
								mu2.Find ("1").gameObject.SetActive (false);
								mu2.Find ("2").gameObject.SetActive (false);
								mu2.Find ("3").gameObject.SetActive (false);
								mu2.Find ("4").gameObject.SetActive (false);
								mu2.Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
								mu2.Find ("5").gameObject.SetActive (false);
								mu2.Find ("5").GetComponent<Image> ().DOFade (0, 0.01f);
								mu2.Find ("final").gameObject.SetActive (false);
								mu2.Find ("final").GetComponent<Image> ().DOFade (0, 0.01f);
							}
							IsSound2 = true;
						}
					}
				}
				// The mu3 panel responds to 105–109 over a character seated under "103". Unlike
				// the mu1 and mu2 branches, these play no button sound.
				if (transform.name == "105") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "103" && !IsSound3) {
							mu3.Find ("close").gameObject.SetActive (false);
							mu3.Find("1").gameObject.SetActive (true);
							StartCoroutine (ie4());

							// Runs the same knock-away sequence on jun1–jun5, 0.5 s apart, then
							// fades "ni" out over 3 s and hides it. Star is checked after about
							// 5.5 s (five 0.5 s waits plus 3 s).
							IEnumerator ie4(){
								DG.Tweening.Sequence my = DOTween.Sequence ();
								my.Append (mu3.Find ("1").Find("jun1").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my.Join (mu3.Find ("1").Find("jun1").DOLocalMoveY (-100, 0.5f));
								mu3.Find ("1").Find("jun1").GetComponent<Image> ().DOFade (0, 0.5f);
								yield return new WaitForSeconds (0.5f);
								DG.Tweening.Sequence my1 = DOTween.Sequence ();
								my1.Append (mu3.Find ("1").Find("jun2").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my1.Join (mu3.Find ("1").Find("jun2").DOLocalMoveY (-100, 0.5f));
								mu3.Find ("1").Find("jun2").GetComponent<Image> ().DOFade (0, 0.5f);
								yield return new WaitForSeconds (0.5f);
								DG.Tweening.Sequence my2 = DOTween.Sequence ();
								my2.Append (mu3.Find ("1").Find("jun3").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my2.Join (mu3.Find ("1").Find("jun3").DOLocalMoveY (-100, 0.5f));
								mu3.Find ("1").Find("jun3").GetComponent<Image> ().DOFade (0, 0.5f);
								yield return new WaitForSeconds (0.5f);
								DG.Tweening.Sequence my3 = DOTween.Sequence ();
								my3.Append (mu3.Find ("1").Find("jun4").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my3.Join (mu3.Find ("1").Find("jun4").DOLocalMoveY (-100, 0.5f));
								mu3.Find ("1").Find("jun4").GetComponent<Image> ().DOFade (0, 0.5f);
								yield return new WaitForSeconds (0.5f);
								DG.Tweening.Sequence my4 = DOTween.Sequence ();
								my4.Append (mu3.Find ("1").Find("jun5").DOLocalRotate (new Vector3 (0, 0, 180), 0.5f));
								my4.Join (mu3.Find ("1").Find("jun5").DOLocalMoveY (-100, 0.5f));
								mu3.Find ("1").Find("jun5").GetComponent<Image> ().DOFade (0, 0.5f);
								yield return new WaitForSeconds (0.5f);
								mu3.Find ("1").Find("ni").GetComponent<Image> ().DOFade (0,3);
								yield return new WaitForSeconds (3);
								mu3.Find ("1").Find ("ni").gameObject.SetActive (false);
								if(!mu3.Find("close").gameObject.activeSelf){
									mu3.parent.Find("Star").gameObject.SetActive(true);
									Util.PlaySoundName("bling",1f,0,null);
								}
							}
							IsSound3 = true;
						}
					}
				}
				if (transform.name == "106") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "103" && !IsSound3) {
							mu3.Find ("close").gameObject.SetActive (false);
							StartCoroutine (ie5());

							// Shows child 1, then fades 2, 3 and 4 in one after another in 1.5 s
							// steps. Star is decided when 4 finishes, about 6 s after the start.
							IEnumerator ie5(){
								mu3.Find ("2").gameObject.SetActive (true);
								mu3.Find ("2").Find ("1").gameObject.SetActive (true);
								yield return new WaitForSeconds (1.5f);
								mu3.Find ("2").Find("2").GetComponent<Image> ().DOFade (1, 1.5f);
								yield return new WaitForSeconds (1.5f);
								mu3.Find ("2").Find("3").GetComponent<Image> ().DOFade (1, 1.5f);
								yield return new WaitForSeconds (1.5f);
								mu3.Find ("2").Find("4").GetComponent<Image> ().DOFade (1, 1.5f).OnComplete (delegate() {
									if(!mu3.Find("close").gameObject.activeSelf){
										mu3.parent.Find("Star").gameObject.SetActive(true);
										Util.PlaySoundName("bling",1f,0,null);
									}
								});
							}
							IsSound3 = true;
						}
					}
				}
				// 107 needs no coroutine: it shows 3/1 and fades 3/2 in over 3 s.
				if (transform.name == "107") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "103" && !IsSound3) {
							mu3.Find ("close").gameObject.SetActive (false);
							mu3.Find ("3").gameObject.SetActive (true);
							mu3.Find ("3").Find ("1").gameObject.SetActive (true);
							mu3.Find ("3").Find ("2").GetComponent<Image> ().DOFade (1, 3).OnComplete (delegate() {
								if(!mu3.Find("close").gameObject.activeSelf){
									mu3.parent.Find("Star").gameObject.SetActive(true);
									Util.PlaySoundName("bling",1f,0,null);
								}
							});
							IsSound3 = true;
						}
					}
				}
				if (transform.name == "108") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "103" && !IsSound3) {
							mu3.Find ("close").gameObject.SetActive (false);
							StartCoroutine (ie9());

							// After 1.5 s shows the three gao pieces and fades 4/2 in over 3 s, so
							// the Star check comes about 4.5 s in.
							IEnumerator ie9(){
								mu3.Find ("4").gameObject.SetActive (true);
								mu3.Find ("4").Find("1").gameObject.SetActive (true);
								yield return new WaitForSeconds (1.5f);
								mu3.Find ("4").Find("gao1").gameObject.SetActive (true);
								mu3.Find ("4").Find("gao2").gameObject.SetActive (true);
								mu3.Find ("4").Find("gao3").gameObject.SetActive (true);
								mu3.Find ("4").Find(("2")).GetComponent<Image> ().DOFade (1, 3).OnComplete (delegate() {
									if(!mu3.Find("close").gameObject.activeSelf){
										mu3.parent.Find("Star").gameObject.SetActive(true);
										Util.PlaySoundName("bling",1f,0,null);
									}
								});
							}
							IsSound3 = true;
						}
					}
				}
				if (transform.name == "109") {
					if (colls [i].transform.name == "Head" || colls [i].transform.name == "body") {
						if (colls [i].transform.parent.parent.name != "Content" && colls [i].transform.parent.parent.name == "sitroom" && colls [i].transform.parent.parent.parent.name == "103" && !IsSound3) {
							mu3.Find ("close").gameObject.SetActive (false);
							StartCoroutine (ie10());

							// Two-step version of 106: 5/2 starts fading at 1.5 s and 5/3 at 3 s,
							// with the Star check about 4.5 s in.
							IEnumerator ie10(){
								mu3.Find ("5").gameObject.SetActive (true);
								mu3.Find ("5").Find ("1").gameObject.SetActive (true);
								yield return new WaitForSeconds (1.5f);
								mu3.Find ("5").Find("2").GetComponent<Image> ().DOFade (1, 1.5f);
								yield return new WaitForSeconds (1.5f);
								mu3.Find ("5").Find("3").GetComponent<Image> ().DOFade (1, 1.5f).OnComplete (delegate() {
									if(!mu3.Find("close").gameObject.activeSelf){
										mu3.parent.Find("Star").gameObject.SetActive(true);
										Util.PlaySoundName("bling",1f,0,null);
									}
								});
							}
							IsSound3 = true;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Undoes hover effects when the item leaves the colliders. It stops the loop sound, hides
	/// pDrop and Smoke, resets Card's number, and closes the mu panel that matches the item's name,
	/// clearing its IsSound flag. Re-showing "close" is what makes any still-pending fade callback
	/// skip Star.
	/// </summary>
	public override void OnHoverColliderOutAction (UGUIDrag aDrag)
	{
		if (!string.IsNullOrEmpty(currentSound)) {
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		if(transform.Find("pDrop")){transform.Find("pDrop").gameObject.SetActive(false);}
		if(transform.Find("Smoke")){transform.Find("Smoke").gameObject.SetActive(false);}
		// Putting "0" back on the fixed Card lets the next hover by item 38 draw a new number.
		if (transform.name == "38") {
			Card.Find ("text").GetComponent<Text> ().text = "0";
		}
		if (transform.name == "5" || transform.name == "6") {
			IsSound1 = false;
			mu1.Find ("close").gameObject.SetActive (true);
			mu1.Find ("1").gameObject.SetActive (false);
			mu1.Find ("2").gameObject.SetActive (false);
			mu1.Find ("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu1.Find ("3").gameObject.SetActive (false);
			mu1.Find ("4").gameObject.SetActive (false);
			mu1.Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
			mu1.parent.Find("Star").gameObject.SetActive(false);
		}
		// Restores every mu2 child. Images 4, 5 and "final" go back to alpha 0 so the next fade
		// starts transparent. The bac pieces return to full alpha, rotation -180 and their fixed
		// layout positions, undoing item 67's sequence.
		if (transform.name == "63" || transform.name == "63_1" || transform.name == "63_2" || transform.name == "64" || transform.name == "65" || transform.name == "66" || transform.name == "67") {
			IsSound2 = false;
			mu2.Find ("light").gameObject.SetActive (false);
			mu2.Find ("close").gameObject.SetActive (true);
			mu2.Find ("1").gameObject.SetActive (false);
			mu2.Find ("2").gameObject.SetActive (false);
			mu2.Find ("3").gameObject.SetActive (false);
			mu2.Find ("4").gameObject.SetActive (false);
			mu2.Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
			mu2.Find ("5").gameObject.SetActive (false);
			mu2.Find ("5").GetComponent<Image> ().DOFade (0, 0.01f);
			mu2.Find ("6").gameObject.SetActive (false);
			mu2.Find ("final").gameObject.SetActive (false);
			mu2.Find ("final").GetComponent<Image> ().DOFade (0, 0.01f);
			mu2.Find ("bac").gameObject.SetActive (false);
			for (int i = 0; i < mu2.Find ("bac").childCount; i++) {
				mu2.Find ("bac").GetChild (i).GetComponent<Image> ().DOFade (1, 0.01f);
				DOTween.Sequence ();
				mu2.Find ("bac").GetChild (i).transform.DOLocalRotate (new Vector3 (0, 0, -180), 0.01f);
			}
			mu2.Find ("bac").GetChild (0).localPosition = new Vector3 (-43,0.7f,0);
			mu2.Find ("bac").GetChild (1).localPosition = new Vector3 (15.4f,2,0);
			mu2.Find ("bac").GetChild (2).localPosition = new Vector3 (-48.9f,-96.4f,0);
			mu2.Find ("bac").GetChild (3).localPosition = new Vector3 (16.7f,-117.2f,0);
			mu2.Find ("bac").GetChild (4).localPosition = new Vector3 (70.3f,-97.8f,0);
			mu2.parent.Find("Star").gameObject.SetActive(false);
		}
		// Restores mu3: jun1–jun5 and "ni" get full alpha and their fixed positions back,
		// "gao1"–"gao3" are hidden, and the faded-in images return to 0. This undoes whatever
		// 105–109 started.
		if (transform.name == "105" || transform.name == "106" || transform.name == "107" || transform.name == "108" || transform.name == "109") {
			IsSound3 = false;
			mu3.Find ("close").gameObject.SetActive (true);
			mu3.Find ("1").gameObject.SetActive (false);
			mu3.Find ("2").gameObject.SetActive (false);
			mu3.Find ("3").gameObject.SetActive (false);
			mu3.Find ("4").gameObject.SetActive (false);
			mu3.Find ("5").gameObject.SetActive (false);
			mu3.Find ("1").Find ("ni").gameObject.SetActive (true);
			mu3.Find ("1").Find ("ni").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun1").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun2").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun3").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun4").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun5").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find("1").Find("jun1").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find("1").Find("jun2").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find("1").Find("jun3").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find("1").Find("jun4").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find("1").Find("jun5").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find ("1").Find("jun1").localPosition = new Vector3 (-33,78,0);
			mu3.Find ("1").Find("jun2").localPosition = new Vector3 (-29,55,0);
			mu3.Find ("1").Find("jun3").localPosition = new Vector3 (3,51,0);
			mu3.Find ("1").Find("jun4").localPosition = new Vector3 (24.3f,65.4f,0);
			mu3.Find ("1").Find("jun5").localPosition = new Vector3 (47.8f,81.9f,0);
			mu3.Find ("2").Find ("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("2").Find ("3").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("2").Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("3").Find ("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("4").Find ("1").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("4").Find ("gao1").gameObject.SetActive (false);
			mu3.Find ("4").Find ("gao2").gameObject.SetActive (false);
			mu3.Find ("4").Find ("gao3").gameObject.SetActive (false);
			mu3.Find ("4").Find ("gao1").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("4").Find ("gao2").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("4").Find ("gao3").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("4").Find("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("5").Find ("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("5").Find ("3").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.parent.Find("Star").gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Decides what the release means by testing each collider in turn against a chain of branches;
	/// the first branch that matches returns. Most branches only set nowCollider for
	/// OnEndDragAction to use. The eat/drink and trash branches also animate the item themselves. A
	/// branch that returns without setting nowCollider, such as an occupied slot or a character in
	/// "Content1", leaves the item to fall loose.
	/// </summary>
	public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
	{
		if (!string.IsNullOrEmpty(currentSound)) {
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		for (int i = 0; i < colls.Length; i++) {
			if (colls [i] && colls [i].transform.parent.gameObject) {
				//hand cup
				if (canHand) {
					if (colls [i].transform.name == "HandL" || colls [i].transform.name == "HandR") {
						DragToolPlayer p = colls [i].transform.parent.GetComponent<DragToolPlayer> ();
						// An existing occupant of that hand is swapped out. It goes to cont with
						// physics and collider on and its holder fields cleared, whether it is a
						// DragTool or a DragToolDeco. Only a single occupant is handled.
						if (colls [i].transform.childCount == 1) {
							Transform t = colls [i].transform.GetChild (0);
							t.SetParent (cont);
							if(t.GetComponent<DragTool>()){
								DragTool tt = t.GetComponent<DragTool> ();
								tt.rb.constraints = RigidbodyConstraints2D.None;
								tt.col.enabled = true;
								tt.rb.simulated = true;
								tt.state = null;
								tt.owner = null;
								tt.nowCollider = null;
							}else if(t.GetComponent<DragToolDeco>()){
								DragToolDeco tt = t.GetComponent<DragToolDeco> ();
								tt.rb.constraints = RigidbodyConstraints2D.None;
								tt.col.enabled = true;
								tt.rb.simulated = true;
								tt.state = null;
								tt.owner = null;
								tt.NowCollider = null;
							}
						}
						// State "get" and owner let OnBeginDragAction pick the holder's release
						// animation on the next drag.
						nowCollider = colls [i].transform;
						state = "get";
						p.getObj = this.transform;
						owner = p;
						// The animation index depends on posture and on whether the other hand is
						// busy. Seated: 15 for the left hand only, 16 for the right only, 17 for
						// both. Standing: 11, 12 and 13 the same way. For example, a standing
						// player dropped on HandR while HandL holds something plays 13.
						if (p.state == "sit") {
							if (colls [i].transform.name == "HandL") {
								if (p.handR.childCount == 0) {
									p.modelSpine.PlayAnim (15,false);
								} else {
									p.modelSpine.PlayAnim (17,false);
								}
							} else {
								if (p.handL.childCount == 0) {
									p.modelSpine.PlayAnim (16,false);
								} else {
									p.modelSpine.PlayAnim (17,false);
								}
							}
						} else {
							if (colls [i].transform.name == "HandL") {
								if (p.handR.childCount == 0) {
									p.modelSpine.PlayAnim (11,false);
								} else {
									p.modelSpine.PlayAnim (13,false);
								}
							} else {
								if (p.handL.childCount == 0) {
									p.modelSpine.PlayAnim (12,false);
								} else {
									p.modelSpine.PlayAnim (13,false);
								}
							}
						}
						return;
					}
				}
				//drink eat
				if (canEat || canDrink) {
					// An item with a "water" child is accepted only if at least one water layer is
					// active. j reaches childCount only when every layer is hidden, and the drop
					// is then ignored, so the item falls loose.
					if (colls [i].transform.name == "Head") {
						if (transform.Find ("water")) {
							int j = 0;
							for (j = 0; j < transform.Find ("water").childCount; j++) {
								if (transform.Find ("water").GetChild (j).gameObject.activeSelf) {
									break;
								}
							}
							if (j == transform.Find ("water").childCount) {
								return;							
							}
						}
						StartCoroutine (ie());

						// Feeding coroutine; its first part runs synchronously inside
						// StartCoroutine. It locks the character (drag off, isLocked) and this
						// item, parks the item at the Head, plays the eat animation and sound, and
						// consumes the content. Afterwards it unlocks both and puts the item back.
						IEnumerator ie(){
							image.raycastTarget = false;
							nowCollider = colls [i].transform;
							// OnEndDragAction centres an item on its target only while isMiddle is
							// true, so clearing it keeps the head-relative placement made below.
							isMiddle = false;
							colls [i].transform.GetComponent<Collider2D> ().enabled = false;
							DragToolPlayer p = colls [i].transform.parent.GetComponent<DragToolPlayer> ();
							p.drag.enabled = false;
							p.isLocked = true;
							Vector3 point = Vector3.zero;
							// The item's "pos" child marks the point that should touch the head:
							// offset = item position minus pos position. For example, an item at
							// (2, 1) with pos at (2.3, 0.8) gives (-0.3, 0.2). Seated non-baby
							// characters lower this by 0.15, and BabySpine characters raise it by
							// 0.18.
							if (transform.Find ("pos")) {
								point = transform.position - transform.Find ("pos").position;
							}
							if (p.state == "sit" && !colls [i].transform.parent.Find ("Anim").GetComponent<BabySpine>()) {
								point = point + new Vector3 (0, -0.15f, 0);
							}
							if (colls [i].transform.parent.Find ("Anim").GetComponent<BabySpine> ()) {
								point = point + new Vector3 (0, 0.18f, 0);
							}
							transform.position = colls [i].transform.position + point;
							// The item is frozen while consumed: no physics, no collider and no
							// dragging.
							rb.simulated = false;
							col.enabled = false;
							drag.enabled = false;
							p.PlayEatAnim (true);

							if (canEat) {
								// Items without water, and the object named "3", use the eating
								// sound; other edible items use the drinking sound.
								if (!transform.Find("water") || gameObject.name=="3") {
									Util.PlayMusic ("eat_cream", (str) => {
										currentSound = str;
									});
								} else {
									Util.PlayMusic ("Drink2", (str) => {
										currentSound = str;
									});
								}
								// Each active water layer fades out over 2 s and is hidden before
								// the next one starts, so a cup with two filled layers takes 4 s.
								if (transform.Find ("water")) {
									for (int j = 0; j < transform.Find ("water").childCount; j++) {
										if (transform.Find ("water").GetChild (j).gameObject.activeSelf) {
											transform.Find ("water").GetChild (j).GetComponent<Image> ().DOFade (0, 2);
											yield return new WaitForSeconds (2);
											transform.Find ("water").GetChild (j).gameObject.SetActive (false);
										}
									}
								} else {
									// Solid food shrinks to nothing over 2 s and then writes its
									// "_drag" flag false, so Start skips LoadPosition for it
									// afterwards.
									transform.DOScale (0, 2).OnComplete (delegate() {
										SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, gameObject.name + "_drag", false);
									});
								}
							} else {
								Util.PlayMusic ("Drink2", (str) => {
									currentSound = str;
								});

								// Drink-only items empty just the first water layer, and only if
								// it is still showing.
								if (transform.Find ("water") && transform.Find ("water").GetChild (0).gameObject.activeSelf) {
									transform.Find ("water").GetChild (0).GetComponent<Image> ().DOFade (0,2);
									yield return new WaitForSeconds (2);
									transform.Find ("water").GetChild (0).gameObject.SetActive (false);
								}
							}
							// Water items have already spent time on their fades, while all other
							// items wait a flat 2 s so the eat animation has time to play.
							if ((canEat && transform.Find ("water")) || (canDrink && transform.Find ("water"))) {
							} else {
								yield return new WaitForSeconds (2);
							}
							// Stops the animation and the loop sound and unlocks the character
							// before the item is released.
							p.PlayEatAnim (false);
							if (!string.IsNullOrEmpty (currentSound)) {
								AudioManager.Instance.StopMusicByGUID (currentSound);
								currentSound = null;
							}
							p.drag.enabled = true;
							p.isLocked = false;
							image.raycastTarget = true;
							// Re-enables the Head collider disabled at the start, so the character
							// can be fed again.
							colls [i].transform.GetComponent<Collider2D> ().enabled = true;
							// Eaten food returns after 10 s to the parent and local position
							// recorded in Awake, at scale 1, frozen and unsimulated. Under a
							// parent named "room" it also hides child "1" and stops taking
							// raycasts.
							if (canEat && !transform.Find ("water")) {
								yield return new WaitForSeconds (10);
								transform.SetParent (transform.GetComponent<DragToolLevel34> ().preParent);
								transform.localPosition = transform.GetComponent<DragToolLevel34> ().preLocalPositon;
								transform.localScale = Vector3.one;
								transform.GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeAll;
								transform.GetComponent<Rigidbody2D> ().simulated = false;
								drag.enabled = true;
								if (transform.parent.name == "room") {
									transform.Find ("1").gameObject.SetActive (false);
									transform.GetComponent<Image> ().raycastTarget = false;
								}
								yield break;
							} else {
								// Other items go back into the content as kinematic and
								// unsimulated for one frame. They then become simulated dynamic
								// bodies with their collider on, so they fall away from the head.
								drag.enabled = true;
								transform.SetParent (cont.transform);
								transform.SetSiblingIndex (-1);
								rb.bodyType = RigidbodyType2D.Kinematic;
								rb.constraints = RigidbodyConstraints2D.FreezeAll;
								rb.constraints = RigidbodyConstraints2D.None;
								rb.simulated = true;
								rb.simulated = false;
								yield return 0;
								rb.bodyType = RigidbodyType2D.Dynamic;
								rb.constraints = RigidbodyConstraints2D.None;
								rb.simulated = true;
								col.enabled = true;
								Util.PlaySoundName ("Drag2",1,0,null);
							}
						}
						return;
					}
				}
				// Items with "water" are accepted only by an empty CupRoom. An occupied one ends
				// the scan without a target.
				if (transform.Find ("water") && colls [i].transform.name == "CupRoom") {
					if (colls [i].transform.childCount != 0) {
						return;
					}else {
						nowCollider = colls [i].transform;
						return;
					}
				}
				// 91 and 91_1 to 91_5, plus names beginning "134" or "45", go into empty
				// MedicineRoom slots in the same way. && binds tighter than ||, so each Length
				// test guards its own Substring.
				if (transform.name == "91" || transform.name == "91_1" || transform.name == "91_2"|| transform.name == "91_3" || transform.name == "91_4" || transform.name == "91_5"|| transform.name.Length >= 3 && transform.name.Substring (0, 3) == "134" || transform.name.Length >= 2 && transform.name.Substring (0, 2) == "45") {
					if (colls [i].transform.name == "MedicineRoom" || colls [i].transform.name == "MedicineRoom_1" || colls [i].transform.name == "MedicineRoom_2") {
						if (colls [i].transform.childCount != 0) {
							return;
						}else {
							nowCollider = colls [i].transform;
							return;
						}
					}
				}
				// Mask dropped on an AdultSpine character's Head; a character under "Content1" is
				// ignored. An item already in the face's mask slot is ejected: it is shown, placed
				// 1 unit right of the head, given gravity, collider, raycasts and drag, and moved
				// to cont. The slot then becomes the target, and the mask's child layout is
				// restored from its drag-time shrink.
				if (transform.name.Length >= 4 && transform.name.Substring (0, 4) == "mask" && colls [i].transform.name == "Head" && colls [i].transform.parent.Find ("Anim").GetComponent<AdultSpine> ()) {
					if (colls [i].transform.parent.parent.name == "Content1") {
						return;
					}
					if (colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").childCount != 0) {
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).gameObject.SetActive (true);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).position = colls [i].transform.position + new Vector3 (1, 0, 0);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<Rigidbody2D> ().simulated = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<Image> ().raycastTarget = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<UGUIDrag> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<Rigidbody2D> ().gravityScale = 1;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).SetParent (cont);
					}
					nowCollider = colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask");
					transform.GetChild (0).localPosition = new Vector3 (57.0f, 0, 0);
					transform.GetChild (0).localScale = new Vector3 (1, 1, 1);
					transform.GetComponent<RectTransform> ().sizeDelta = new Vector3 (200, 200); 
					return;
				}
				// BabySpine variant: the slot is face/mouth under the first skeleton child, and
				// the mask's child sits at the origin at 0.7 scale.
				if (transform.name.Length >= 4 && transform.name.Substring (0, 4) == "mask" && colls [i].transform.name == "Head" && colls [i].transform.parent.Find ("Anim").GetComponent<BabySpine> ()) {
					if (colls [i].transform.parent.parent.name == "Content1") {
						return;
					}
					if (colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").childCount != 0) {
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).gameObject.SetActive (true);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).position = colls [i].transform.position + new Vector3 (1, 0, 0);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<Rigidbody2D> ().simulated = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<Image> ().raycastTarget = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<UGUIDrag> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<Rigidbody2D> ().gravityScale = 1;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).SetParent (cont);
					}
					nowCollider = colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth");
					transform.GetChild (0).localPosition = new Vector3 (0, 0, 0);
					transform.GetChild (0).localScale = new Vector3 (0.7f, 0.7f, 1);
					transform.GetComponent<RectTransform> ().sizeDelta = new Vector3 (200, 200); 
					return;
				}
				// KidSpine variant: the slot is one level deeper, the first child of upface/mask,
				// and its occupant is that child's first child.
				if (transform.name.Length >= 4 && transform.name.Substring (0, 4) == "mask" && colls [i].transform.name == "Head" && colls [i].transform.parent.Find ("Anim").GetComponent<KidSpine> ()) {
					if (colls [i].transform.parent.parent.name == "Content1") {
						return;
					}
					if (colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).childCount != 0) {
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).gameObject.SetActive (true);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).position = colls [i].transform.position + new Vector3 (1, 0, 0);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<Rigidbody2D> ().simulated = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<Image> ().raycastTarget = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<UGUIDrag> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<Rigidbody2D> ().gravityScale = 1;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).SetParent (cont);
					}
					nowCollider = colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0);
					transform.GetChild (0).localPosition = new Vector3 (-15, 15, 0);
					transform.GetChild (0).localScale = new Vector3 (0.7f, 0.7f, 1);
					transform.GetComponent<RectTransform> ().sizeDelta = new Vector3 (200, 200); 
					return;
				}
				// 93_1 uses the same three slots as the masks. It also plays two sounds and
				// switches the machine's "light" and "Peng" on; both go off again when 93_1 is
				// next picked up.
				if (transform.name == "93_1" && colls [i].transform.name == "Head" && colls [i].transform.parent.Find ("Anim").GetComponent<AdultSpine>()) {
					if (colls [i].transform.parent.parent.name == "Content1") {
						return;
					}
					if (colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").childCount != 0) {
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).gameObject.SetActive (true);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).position = colls [i].transform.position + new Vector3 (1, 0, 0);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<Rigidbody2D> ().simulated = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<Image> ().raycastTarget = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<UGUIDrag> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<Rigidbody2D> ().gravityScale = 1;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask").GetChild (0).SetParent (cont);
					}
					Util.PlaySoundName ("Wind blowing2",1f,0,null);
					Util.PlaySoundName ("light switch",1f,0,null);
					machine.Find("light").gameObject.SetActive (true);
					machine.Find("Peng").gameObject.SetActive (true);
					nowCollider = colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face_0").Find ("upface").Find ("mask");
					transform.GetChild (0).localPosition = new Vector3 (57.0f, 0, 0);
					transform.GetChild (0).localScale = new Vector3 (0.5f, 0.5f, 1);
					transform.GetComponent<RectTransform> ().sizeDelta = new Vector3 (200, 200); 
					return;
				}
				if (transform.name == "93_1" && colls [i].transform.name == "Head" && colls [i].transform.parent.Find ("Anim").GetComponent<BabySpine>()) {
					if (colls [i].transform.parent.parent.name == "Content1") {
						return;
					}
					if (colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").childCount != 0) {
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).gameObject.SetActive (true);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).position = colls [i].transform.position + new Vector3 (1, 0, 0);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<Rigidbody2D> ().simulated = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<Image> ().raycastTarget = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<UGUIDrag> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<Rigidbody2D> ().gravityScale = 1;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth").GetChild (0).SetParent (cont);
					}
					Util.PlaySoundName ("Wind blowing2",1f,0,null);
					Util.PlaySoundName ("light switch",1f,0,null);
					machine.Find("light").gameObject.SetActive (true);
					machine.Find("Peng").gameObject.SetActive (true);
					nowCollider = colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("face").Find ("mouth");
					transform.GetChild (0).localPosition = new Vector3 (0, 0, 0);
					transform.GetChild (0).localScale = new Vector3 (0.5f, 0.5f, 1);
					transform.GetComponent<RectTransform> ().sizeDelta = new Vector3 (200, 200); 
					return;
				}
				if (transform.name == "93_1" && colls [i].transform.name == "Head" && colls [i].transform.parent.Find ("Anim").GetComponent<KidSpine>()) {
					if (colls [i].transform.parent.parent.name == "Content1") {
						return;
					}
					if (colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).childCount != 0) {
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).gameObject.SetActive (true);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).position = colls [i].transform.position + new Vector3 (1, 0, 0);
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<Rigidbody2D> ().simulated = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<BoxCollider2D> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<Image> ().raycastTarget = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<UGUIDrag> ().enabled = true;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<Rigidbody2D> ().gravityScale = 1;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.None;
						colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0).GetChild (0).SetParent (cont);
					}
					Util.PlaySoundName ("Wind blowing2",1f,0,null);
					Util.PlaySoundName ("light switch",1f,0,null);
					machine.Find("light").gameObject.SetActive (true);
					machine.Find("Peng").gameObject.SetActive (true);
					nowCollider = colls [i].transform.parent.Find ("Anim").Find ("SkeletonUtility-SkeletonRoot").GetChild (0).Find ("ren").GetChild (0).Find ("face").Find ("upface").Find ("mask").GetChild (0);
					transform.GetChild (0).localPosition = new Vector3 (-15, 15, 0);
					transform.GetChild (0).localScale = new Vector3 (0.5f, 0.5f, 1);
					transform.GetComponent<RectTransform> ().sizeDelta = new Vector3 (200, 200); 
					return;
				}
				// The listed items (4, the masks, 14–17 and names starting "72_1") can go into
				// trash1. Drag and raycasts stop, and the item shrinks over 2 s before its "_drag"
				// flag is written false. Because nowCollider is the trash, OnEndDragAction also
				// parents the item there.
				if (transform.name == "4" || transform.name == "mask1" || transform.name == "mask2" || transform.name == "mask3" || transform.name == "14" || transform.name == "15" || transform.name == "16" || transform.name == "17" || transform.name.Length >= 4 && transform.name.Substring (0, 4) == "72_1") {
					if (colls [i].transform.name == "trash1") {
						Util.PlaySoundName ("swipe5",1f,0,null);
						nowCollider = colls [i].transform;
						drag.enabled = false;
						GetComponent<Image> ().raycastTarget = false;
						transform.DOScale (0, 2).OnComplete (delegate() {
							SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, gameObject.name + "_drag", false);

						});
						return;
					}
				}
				// Items from Shelf2 and the listed names go into trash2, trash3 or trash4 in the
				// same way. Names starting "72_1" are in both lists, so they accept any of the
				// four trash colliders.
				if (preParent.name == "Shelf2" || transform.name == "78" || transform.name == "78_1" || transform.name == "78_2" || transform.name == "78_3" || transform.name == "45" || transform.name.Length >= 2 && transform.name.Substring (0, 2) == "45" || transform.name == "108" || transform.name == "134" || transform.name == "134_1" || transform.name == "91" || transform.name == "91_1" || transform.name == "91_2"|| transform.name == "91_3" || transform.name == "91_4" || transform.name == "91_5" || transform.name.Length >= 4 && transform.name.Substring (0, 4) == "72_1") {
					if (colls [i].transform.name == "trash2" || colls [i].transform.name == "trash3" || colls [i].transform.name == "trash4" ) {
						Util.PlaySoundName ("swipe5",1f,0,null);
						nowCollider = colls [i].transform;
						drag.enabled = false;
						GetComponent<Image> ().raycastTarget = false;
						transform.DOScale (0, 2).OnComplete (delegate() {
							SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, gameObject.name + "_drag", false);

						});
						return;
					}
				}
				// 105, 106, 108 and 109 snap only into an empty Tool6 or Tool7 holder; 107 has no
				// such branch.
				if (transform.name == "105" || transform.name == "106" || transform.name == "108" || transform.name == "109") {
					if (colls [i].transform.name == "Tool6" || colls [i].transform.name == "Tool7") {
						if (colls [i].transform.childCount != 0) {
							return;
						}else {
							nowCollider = colls [i].transform;
							return;
						}
					}
				}
				// Dropping back on the original parent targets it, and OnEndDragAction then
				// restores the local position recorded in Awake.
				if (colls [i].transform == preParent) {
					nowCollider = preParent;
					return;
				}
			}
		}
	}
	/// <summary>
	/// Completes the drag. With a target, the item is reparented to it and placed; without one, it
	/// falls loose. Drag-time effects are then reversed by name, and the per-drag fields are reset
	/// for the next drag.
	/// </summary>
	public override void OnEndDragAction (UGUIDrag aDrag, PointerEventData eventData)
	{
		SendEvt();
		MainAppUtil.Instance.CheckRateUs ();
		uiController.isDraging = false;
		// Physics goes off before reparenting; only the no-target path turns it back on.
		rb.simulated = false;
		if (nowCollider != null) {
			transform.SetParent (nowCollider);
			if (isMiddle) {
				transform.localPosition = Vector3.zero;
				// A held item is offset by the negated local position of its "pos_1" child. For
				// example, with the item at scale 1 and pos_1 at (12, -30), the item sits at (-12,
				// 30), so pos_1 lands on the hand's origin.
				if (state == "get" && transform.Find("pos_1")) {
					transform.localPosition = transform.localPosition + new Vector3(-transform.Find("pos_1").localPosition.x,-transform.Find("pos_1").localPosition.y,0);
				}
			} 
			if (nowCollider == preParent) {
				transform.localPosition = GetComponent<DragToolLevel34> ().preLocalPositon;
			}
			// Called without an argument, CheckTriggerEvent reads the new parent just set above.
			CheckTriggerEvent ();
			// The three masks are placed without SaveChildrenPosition.
			if (transform.name != "mask1" && transform.name != "mask2" && transform.name != "mask3") {
				SaveChildrenPosition ();
			}
		} else {
			// No target: the item goes loose into the content as a physics body.
			transform.SetParent (cont);
			transform.SetSiblingIndex (-2);
			rb.simulated = true;
			col.enabled = true;
			// Every Rigidbody2D in the item, its own included, keeps only rotation frozen, so the
			// item falls upright.
			foreach (Rigidbody2D t in GetComponentsInChildren<Rigidbody2D>()) {
				t.constraints = RigidbodyConstraints2D.FreezeRotation;
			}
			// Clamps x into the range between checkL and checkR while keeping y and z. For
			// example, with checkL at x -8, an item at -9 is moved to -8.
			if (transform.position.x < uiController.checkL.position.x) {
				transform.position = new Vector3 (uiController.checkL.position.x,transform.position.y,transform.position.z);
			}
			if (transform.position.x > uiController.checkR.position.x) {
				transform.position = new Vector3 (uiController.checkR.position.x,transform.position.y,transform.position.z);
			}
		}
		// Stops the particle under dragEffect before hiding it.
		if(transform.Find("dragEffect")){
			if(GetComponentInChildren<Particle2DUGUI>()){
				GetComponentInChildren<Particle2DUGUI>().Stop(true);
			}
			transform.Find("dragEffect").gameObject.SetActive(false);
		}
		if (transform.name == "63" || transform.name == "63_1" || transform.name == "63_2") {
			transform.Find ("Tuo").gameObject.SetActive (false);
			if(!string.IsNullOrEmpty(currentSound2)){
				AudioManager.Instance.StopMusicByGUID (currentSound2);
				currentSound2=null;
			}
		}
		if (transform.name == "22" || transform.name == "24") {
			transform.Find ("Wu").gameObject.SetActive (false);
		}
		if (transform.name == "37" || transform.name == "37_1") {
			transform.Find ("1").DOLocalRotate (new Vector3 (0,0,0),0.1f);
			transform.Find ("zhuzhu").gameObject.SetActive (false);
		}
		if (transform.name.Length >= 2 && transform.name.Substring (0, 2) == "45") {
			transform.Find ("1").DOLocalRotate (new Vector3 (0,0,0),0.1f);
			transform.Find ("zhuzhu").gameObject.SetActive (false);
		}
		// Item 126 also ends its faucet loop here, covering drags that never reached a cup.
		if (transform.name == "47" || transform.name == "49" || transform.name == "83" || transform.name == "126" || transform.name == "67") {
			transform.Find ("1").DOLocalRotate (new Vector3 (0,0,0),0.1f);
			transform.Find ("zhuzhu").gameObject.SetActive (false);
			if(!string.IsNullOrEmpty(currentSound1)){
				AudioManager.Instance.StopMusicByGUID (currentSound1);
				currentSound1=null;
			}
		}
		if (transform.name == "78" || transform.name == "78_1" || transform.name == "78_2" || transform.name == "78_3") {
			transform.Find ("zhuzhu").gameObject.SetActive (false);
		}
		if (transform.name == "64") {
			transform.Find ("1_1").gameObject.SetActive (false);
			if(!string.IsNullOrEmpty(currentSound3)){
				AudioManager.Instance.StopMusicByGUID (currentSound3);
				currentSound3=null;
			}
		}
		// These panel resets match OnHoverColliderOutAction, so a sequence started while hovering
		// does not outlive the drag when no hover-out comes first.
		if (transform.name == "5" || transform.name == "6") {
			IsSound1 = false;
			mu1.Find ("close").gameObject.SetActive (true);
			mu1.Find ("1").gameObject.SetActive (false);
			mu1.Find ("2").gameObject.SetActive (false);
			mu1.Find ("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu1.Find ("3").gameObject.SetActive (false);
			mu1.Find ("4").gameObject.SetActive (false);
			mu1.Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
			mu1.parent.Find("Star").gameObject.SetActive(false);
		}
		if (transform.name == "63" || transform.name == "63_1" || transform.name == "63_2" || transform.name == "64" || transform.name == "65" || transform.name == "66" || transform.name == "67") {
			IsSound2 = false;
			mu2.Find ("light").gameObject.SetActive (false);
			mu2.Find ("close").gameObject.SetActive (true);
			mu2.Find ("1").gameObject.SetActive (false);
			mu2.Find ("2").gameObject.SetActive (false);
			mu2.Find ("3").gameObject.SetActive (false);
			mu2.Find ("4").gameObject.SetActive (false);
			mu2.Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
			mu2.Find ("5").gameObject.SetActive (false);
			mu2.Find ("5").GetComponent<Image> ().DOFade (0, 0.01f);
			mu2.Find ("6").gameObject.SetActive (false);
			mu2.Find ("final").gameObject.SetActive (false);
			mu2.Find ("final").GetComponent<Image> ().DOFade (0, 0.01f);
			mu2.Find ("bac").gameObject.SetActive (false);
			for (int i = 0; i < mu2.Find ("bac").childCount; i++) {
				mu2.Find ("bac").GetChild (i).GetComponent<Image> ().DOFade (1, 0.01f);
				DOTween.Sequence ();
				mu2.Find ("bac").GetChild (i).transform.DOLocalRotate (new Vector3 (0, 0, -180), 0.01f);
			}
			mu2.Find ("bac").GetChild (0).localPosition = new Vector3 (-43,0.7f,0);
			mu2.Find ("bac").GetChild (1).localPosition = new Vector3 (15.4f,2,0);
			mu2.Find ("bac").GetChild (2).localPosition = new Vector3 (-48.9f,-96.4f,0);
			mu2.Find ("bac").GetChild (3).localPosition = new Vector3 (16.7f,-117.2f,0);
			mu2.Find ("bac").GetChild (4).localPosition = new Vector3 (70.3f,-97.8f,0);
			mu2.parent.Find("Star").gameObject.SetActive(false);
		}
		if (transform.name == "105" || transform.name == "106" || transform.name == "107" || transform.name == "108" || transform.name == "109") {
			IsSound3 = false;
			mu3.Find ("close").gameObject.SetActive (true);
			mu3.Find ("1").gameObject.SetActive (false);
			mu3.Find ("2").gameObject.SetActive (false);
			mu3.Find ("3").gameObject.SetActive (false);
			mu3.Find ("4").gameObject.SetActive (false);
			mu3.Find ("5").gameObject.SetActive (false);
			mu3.Find ("1").Find ("ni").gameObject.SetActive (true);
			mu3.Find ("1").Find ("ni").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun1").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun2").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun3").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun4").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("1").Find ("jun5").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find("1").Find("jun1").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find("1").Find("jun2").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find("1").Find("jun3").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find("1").Find("jun4").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find("1").Find("jun5").DOLocalRotate (new Vector3 (0, 0,-180), 0.01f);
			mu3.Find ("1").Find("jun1").localPosition = new Vector3 (-33,78,0);
			mu3.Find ("1").Find("jun2").localPosition = new Vector3 (-29,55,0);
			mu3.Find ("1").Find("jun3").localPosition = new Vector3 (3,51,0);
			mu3.Find ("1").Find("jun4").localPosition = new Vector3 (24.3f,65.4f,0);
			mu3.Find ("1").Find("jun5").localPosition = new Vector3 (47.8f,81.9f,0);
			mu3.Find ("2").Find ("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("2").Find ("3").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("2").Find ("4").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("3").Find ("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("4").Find ("1").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("4").Find ("gao1").gameObject.SetActive (false);
			mu3.Find ("4").Find ("gao2").gameObject.SetActive (false);
			mu3.Find ("4").Find ("gao3").gameObject.SetActive (false);
			mu3.Find ("4").Find ("gao1").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("4").Find ("gao2").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("4").Find ("gao3").GetComponent<Image> ().DOFade (1, 0.01f);
			mu3.Find ("4").Find("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("5").Find ("2").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.Find ("5").Find ("3").GetComponent<Image> ().DOFade (0, 0.01f);
			mu3.parent.Find("Star").gameObject.SetActive(false);
		}
		// Restores the per-drag defaults for the next drop: no target, and centring on.
		nowCollider = null;
		isMiddle = true;
	}
	/// <summary>
	/// Called with a collider's transform and its layer name. A layer that CheckLayerRight rejects
	/// is ignored unless it is "99": then the item stops on that surface, shows an "sw" overlay
	/// sized to the item and bobs without end. An accepted layer lands the item under tran's
	/// parent, runs the drop check, stops its motion and bounces it. The position is saved unless
	/// the original parent is named "room".
	/// </summary>
	public override void TriggerEnter(Transform tran, string colLayer)
	{
		if (!CheckLayerRight (colLayer)) {
			if (colLayer == "99") {
				transform.SetParent (tran.parent);
				StopMove ();
				uiController.ShowWaterEffect (transform);
				if (transform.Find ("sw")) {
					transform.Find ("sw").gameObject.SetActive (true);
				} else {
				
					// The UIController's "sw" template is cloned only the first time; later
					// triggers find and reuse the existing child by name.
					GameObject g = Instantiate (uiController.transform.Find ("sw").gameObject) as GameObject;
					g.gameObject.name = "sw";
					g.transform.SetParent (transform);
					g.transform.localScale = Vector3.one;
					g.transform.localEulerAngles = Vector3.zero;
					g.transform.localPosition = Vector3.zero;
					g.gameObject.SetActive (true);
					// The overlay is sized from the item's rect. For example, a 100×60 item gets a
					// "1" that is 120 wide and 30 high, and a "line" that is 110 wide.
					g.transform.Find ("1").GetComponent<RectTransform> ().SetWidth (GetComponent<RectTransform> ().rect.width + 20);
					g.transform.Find ("1").GetComponent<RectTransform> ().SetHeight (GetComponent<RectTransform> ().rect.height / 2);
					g.transform.Find ("line").GetComponent<RectTransform> ().SetWidth (GetComponent<RectTransform> ().rect.width + 10);
				}
				// A relative move of -20 over 2 s with loops -1 and Yoyo goes down and back up
				// without end.
				transform.DOLocalMoveY (-20, 2).SetRelative ().SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo);
			}
			return;
		} 
		// Layer "2" also turns physics off on landing.
		if (colLayer == "2") {
			GetComponent<Rigidbody2D> ().simulated = false;
		}
		transform.localScale = new Vector3(1,1,1);
		// The item is reparented before CheckTriggerEvent and SaveChildrenPosition, so both see
		// its new parent.
		transform.SetParent (tran.parent);
		CheckTriggerEvent (tran);
		StopMove ();
		Jump ();
		if (preParent.name != "room") {
			SaveChildrenPosition ();
		}
	}
	/// <summary>
	/// Plays the landing sound, moves the item from DragLayer to UI, zeroes its velocity, freezes
	/// position and rotation, and disables the collider. It also shows the "s" marker, which the
	/// next drag hides.
	/// </summary>
	public override void StopMove()
	{
		Util.PlaySoundName ("Drag2",1,0,null);
		gameObject.layer = LayerMask.NameToLayer ("UI");
		rb.velocity = Vector3.zero;
		rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
		col.enabled = false;
		if(transform.Find("s")){transform.Find("s").gameObject.SetActive(true);}
	}
	/// <summary>
	/// Pulls the item back into view, then bounces it: up 45 in 0.2 s, down 45, up 15, down 15
	/// (0.15 s each). It ends where it started after 0.65 s.
	/// </summary>
	void Jump()
	{
		if (isJump) {
			return;
		}
		// A world y below -4.6 is raised to -4.5. For example, -5.2 becomes -4.5, while -4.55 is
		// left alone.
		if (transform.position.y < -4.5f-0.1f) {
			transform.SetPosY (-4.5f);
		}
		// Directly under the content, the local floor is -430.
		if (transform.parent == cont && transform.localPosition.y < -430) {
			transform.SetLocalPosY (-430);		
		}
		isJump = true;
		transform.localEulerAngles = Vector3.zero;
		transform.DOLocalMoveY (45,0.2f).SetRelative ().OnComplete(() => {	
			transform.DOLocalMoveY (-45,0.15f).SetRelative ().OnComplete(() => {
				transform.DOLocalMoveY (15,0.15f).SetRelative ().OnComplete(() => {
					transform.DOLocalMoveY (-15,0.15f).SetRelative ().OnComplete(() => {
						isJump = false;
					});
				});
			});
		});
	}
	/// <summary>
	/// Deletes the saved record under the path key from GetPreKey, clears msg and nowParent, and
	/// re-enables drag. The transform itself is not moved here.
	/// </summary>
	public override void ResetPosition()
	{
		SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());

	
		msg = null;
		nowParent = null;
		drag.enabled = true;
	}
	/// <summary>
	/// Builds a slash-separated path of names from just below "Content" down to this object,
	/// walking at most 20 levels. For example, item 12 under Shelf2 under part1 under Content gives
	/// "part1/Shelf2/12". The first result is cached. With no parent, or if Content is not reached
	/// within 20 levels, the cached field is returned as it stands.
	/// </summary>
	string GetPreKey()
	{
		if (!string.IsNullOrEmpty (preKey)) {
			return preKey;
		}
		string key = gameObject.name;
		Transform parentTran = transform.parent;
		if (parentTran) {
			for (int i = 0; i < 20; i++) {
				if (parentTran.name != "Content") {
					key = parentTran.name + "/" + key;
					parentTran = parentTran.parent;
				} else {
					this.preKey = key;
					return this.preKey;
				}
			}
		}
		return this.preKey;
	}
	/// <summary>
	/// Hides pDrop, then looks at the parent the item sits under (tran's parent when given,
	/// otherwise its own). It shows "sp" when item 101 ends up under "xue".
	/// </summary>
	public override void CheckTriggerEvent(Transform tran = null)
	{
		if(transform.Find("pDrop")){transform.Find("pDrop").gameObject.SetActive(false);}
		Transform parent=tran==null?transform.parent:tran.parent;
		if (transform.name == "101" && parent.name == "xue") {
			transform.Find("sp").gameObject.SetActive(true);
		}
	}
}
