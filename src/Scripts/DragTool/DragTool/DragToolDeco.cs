/*
 * Drives one draggable clothing or decoration item whose JSON record msg decides its images, its
 * hanging or folded state and its saved placement. Awake caches components, hooks the UGUIDrag
 * callbacks and the LoadDecoPosition message, and Init then supplies the record that RefreshSelf
 * turns into asset urls for the children a and b. During a drag, the drop handler scans the hit
 * colliders and sets NowCollider, or swaps, holds, stores or bins the item. The end handler then
 * parents the item under NowCollider and saves it, or lets it fall into the scroll content with
 * physics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;


public class DragToolDeco : MonoBehaviour
{

	/// <summary>
	/// Comma separated layer names; Awake splits them into ColLayer for CheckLayerRight, keeping
	/// empty entries, so an empty string yields one empty name.
	/// </summary>
	public string ColLayers;
	string[] ColLayer;
	public int j_index;
	public string shape;

	public UGUIDrag drag;
	public Image image;
	public Rigidbody2D rb;
	public BoxCollider2D col;
	/// <summary>
	/// nowParent is resolved from the saved preParent path in Init and updated by SavePosition;
	/// LoadPosition restores the item under it and does nothing while it is null.
	/// </summary>
	public Transform preParent, nowParent;
	public Vector3 preLocalPositon;
	public int preSiblingIndex;
    public bool isMiddle = true;
    public bool isNeedSave = true;
    public string parentKey;

    /// <summary>
    /// Offset added to a HangingPos collider while it is current and taken off again when
    /// NowCollider changes, so the hook returns to its own position.
    /// </summary>
    Vector3 hangOffset = Vector3.zero;
	Transform nowCollider;
	/// <summary>
	/// The setter undoes the offset on the old HangingPos before switching, so assigning the same
	/// HangingPos twice leaves it where it was.
	/// </summary>
	public Transform NowCollider
	{
		get { return nowCollider; }
		set
		{
			if(nowCollider != null && nowCollider.name.StartsWith("HangingPos"))
			{
				nowCollider.localPosition -= hangOffset;
			}

			nowCollider = value;
			if(nowCollider != null && nowCollider.name.StartsWith("HangingPos"))
			{
				nowCollider.localPosition += hangOffset;
			}
		}
	}

	public bool isLocked = false;

	/// <summary>
	/// The item's saved record: type, url, state ("a" hanging, "b" folded), shape, pos, preParent,
	/// localPosition and siblingIndex are read or written here.
	/// </summary>
	public JToken msg;
	public string state;
	public DragToolPlayer owner;
	protected UIController uiController;
	public Coroutine initCor;

	void Awake()
	{
		ColLayer = ColLayers.Split(",".ToCharArray());
		drag = transform.GetComponent<UGUIDrag>();
		image = transform.GetComponent<Image>();
		rb = transform.GetComponent<Rigidbody2D>();
		col = transform.GetComponent<BoxCollider2D>();
		preParent = transform.parent;
		preLocalPositon = transform.localPosition;
		preSiblingIndex = transform.GetSiblingIndex();

		// cont is the scroll content that loose items fall back into; it is also the root that
		// saved parent paths are relative to.
		cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
		cont2 = GameObject.Find("GameUI/BG/Scroll View2/Viewport/Content1").transform;
		imgA = transform.Find("a");
		imgB = transform.Find("b");
		// Each child resizes itself once its asset has loaded, so the native size follows whatever
		// url RefreshSelf assigned.
		imgA.GetComponent<DynamicAsset>().onInited.AddListener(
			() =>
			{
				imgA.GetComponent<Image>().SetNativeSize();
				
			});
		imgB.GetComponent<DynamicAsset>().onInited.AddListener(
			() =>
			{
				imgB.GetComponent<Image>().SetNativeSize();
				var rect = imgB.GetComponent<Image>().rectTransform.rect;
				// msg must already be set by Init when this callback fires. For non-clothing items
				// the root takes 70% of the folded image and the collider drops by a quarter
				// height less 6; an image of 100x80 gives a size of 70x56 and an offset of
				// (0,-14).
				if(msg["type"].ToString() != "cloths")
				{
					transform.GetComponent<RectTransform>().sizeDelta = new Vector2(rect.width*0.7f,rect.height * 0.7f);
					transform.GetComponent<BoxCollider2D>().offset = new Vector2(0, -rect.height/4+6);
				}
			}
			);


		drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
		drag.OnBeginDragAction += OnBeginDragAction;
		drag.OnDragAction += OnDragAction;
		drag.OnEndDragAction += OnEndDragAction;
		drag.OnHoverColliderAction += OnHoverColliderAction;
		drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
		drag.OnDropColliderAction += OnDropColliderAction;
		
		// The same delegate held in action is removed in OnDestroy, which is why it is stored in a
		// field rather than passed inline.
		action += LoadPosition;
		Messenger.AddListener("LoadDecoPosition",action);
	}

	void Start()
	{
		uiController = GameObject.Find("GameUI").GetComponent<UIController>();
		// Dragged items are reparented under DragParent while moving; gift is the box template
		// cloned in CheckTriggerEvent.
		drag.dragingParentNode = uiController.transform.Find("DragParent");
		gift = cont.Find("2");
	}

	/// <summary>
	/// Must run after Awake, since it uses cont and the image children. If the saved path does not
	/// resolve under cont, nowParent stays null and LoadPosition will skip this item.
	/// </summary>
	public void Init(JToken array,int num)
	{
		msg = array;
		j_index = num;
		RefreshSelf();

		nowParent = cont.Find(msg["preParent"].ToString());
	}

	Transform gift;
	public void RefreshSelf()
	{
		
		// The url is split on "/" with a leading empty segment; for "/cloth/x/y/z" items holds
		// ["", "cloth", "x", "y", "z"], so the hanging image becomes ".../cloth/suspended/y/z.png"
		// and the folded one ".../cloth/folded/y/z.png".
		if(msg["type"].ToString() == "cloths")
		{
			
			var url = msg["url"].ToString().Substring(0,msg["url"].ToString().Length - 1);
			var items = msg["url"].ToString().Split("/".ToCharArray());
			if(items[1] == "cloth")
			{
				imgA.GetComponent<DynamicAsset>().url = "/mainappraw/adult/cloth/suspended/" + items[3] + "/" + items[4] + ".png";
				imgB.GetComponent<DynamicAsset>().url = "/mainappraw/adult/cloth/folded/" + items[3] + "/" + items[4] + ".png";
			}else if(items[1] == "roomcloth")
			{
				// Roomcloth urls with five segments keep three path parts in the asset url;
				// shorter ones keep two.
				if(items.Length == 5)
				{
					imgA.GetComponent<DynamicAsset>().url = "/mainappraw/adult/roomcloth/suspended/" + items[2] + "/" + items[3] + "/" + items[4] + ".png";
					imgB.GetComponent<DynamicAsset>().url = "/mainappraw/adult/roomcloth/folded/" + items[2] + "/" + items[3] + "/" + items[4] + ".png";
				}else{
					imgA.GetComponent<DynamicAsset>().url = "/mainappraw/adult/roomcloth/suspended/" + items[2] + "/" + items[3]+".png";
					imgB.GetComponent<DynamicAsset>().url = "/mainappraw/adult/roomcloth/folded/" + items[2] + "/" + items[3] + ".png";
				}
			}
			imgA.gameObject.SetActive(msg["state"].ToString() == "a");
			imgB.gameObject.SetActive(msg["state"].ToString() == "b");
			// Hanging items get a 150x200 box, folded ones 90x60, until the folded image's load
			// callback or a drop resizes them.
			if(imgA.gameObject.activeSelf)
			{
				transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150,200);
			}else{
				transform.GetComponent<RectTransform>().sizeDelta = new Vector2(90,60);
			}
		}else{
			var urls = msg["url"].ToString().Split("/".ToCharArray());
			// Non-clothing items are renamed to type plus the last url segment; the decoroom drop
			// check compares collider names against this name.
			gameObject.name = msg["type"].ToString() + urls[urls.Length - 1];
			if(urls[1] == "room character decoration")
			{
				imgB.GetComponent<DynamicAsset>().url = "/mainappraw/adult/room character decoration/icon/" + urls[2]+"/"+ urls[3] + ".png";
			}else{
				imgB.GetComponent<DynamicAsset>().url = "/mainappraw/model"+msg["url"].ToString() + ".png";
			}
			imgA.gameObject.SetActive(msg["state"].ToString() == "a");
			imgB.gameObject.SetActive(msg["state"].ToString() == "b");
		}
	}

	event Action action;
	/// <summary>
	/// Reapplies the saved placement on the LoadDecoPosition message; the position is parsed with
	/// the invariant culture to match the format SavePosition writes.
	/// </summary>
	void LoadPosition()
	{
		if(nowParent != null)
		{
			transform.SetParent(nowParent);
			var pos = msg["localPosition"].ToString().Split(",".ToCharArray());
			transform.localPosition = new Vector3(float.Parse(pos[0], CultureInfo.InvariantCulture),float.Parse(pos[1], CultureInfo.InvariantCulture),float.Parse(pos[2], CultureInfo.InvariantCulture));
			transform.SetSiblingIndex(int.Parse(msg["siblingIndex"].ToString()));
			transform.localScale = Vector3.one;
			imgA.gameObject.SetActive(msg["state"].ToString() == "a");
			imgB.gameObject.SetActive(msg["state"].ToString() == "b");
		}
		
	}
	
	
	
	/// <summary>
	/// An item sitting in Content1 is reset to the home record with an empty placement. Otherwise
	/// the parent names are joined upward until Content is reached, e.g. Content/room/shelf gives
	/// "room/shelf/". parentKey only changes when Content is found within 15 levels, so a deeper
	/// chain saves the previous key. z is always stored as 0.
	/// </summary>
	protected void SavePosition()
	{
		Transform tmpParent = transform.parent;
		if(tmpParent.name == "Content1")
		{
			msg["pos"] = "home";
			msg["preParent"] = "/";
			msg["localPosition"] = "0,0,0";
			msg["siblingIndex"] = 0;
			return;
		}else{
			string currentParent = "";
			Transform tempParent = transform.parent;
			for(int i = 0;i < 15; i++)
			{
				if(tempParent.name != "Content")
				{
					currentParent = tempParent.gameObject.name + "/" + currentParent;
					tempParent = tempParent.parent;
				}else{
					parentKey = currentParent;
					break;
				}
			}
			msg["pos"] = uiController.AppId;
			msg["preParent"] = parentKey;
			Vector3 loc = transform.localPosition;
			msg["localPosition"] = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}",loc.x,loc.y,0);
			msg["siblingIndex"] = transform.GetSiblingIndex();
			nowParent = tmpParent;
		}
	}


	void Update()
	{
	}
	
	
	void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		transform.localScale = Vector3.one;
	}
	void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		// Physics is frozen and the collider turned off so the item follows the pointer without
		// colliding. DOKill stops any bob or jump tween, which is why isJump is reset here: a
		// killed jump never reaches its completion callback.
		uiController.isDraging = true;
		rb.constraints = RigidbodyConstraints2D.FreezeAll;
		rb.simulated = true;
		col.enabled = false;
        isJump = false;
        transform.DOKill();
		transform.localEulerAngles = Vector3.zero;
		transform.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
		transform.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);

		gameObject.layer = LayerMask.NameToLayer("DragLayer");
		
		#region 动作
		// A held item ("get") being pulled away switches the owner's animation according to
		// sitting or standing and which hand still has a child.
		if(state == "get")
		{
			if(owner.state == "sit")
			{
				if(owner.handL.childCount == 0 && owner.handL.childCount == 0)
				{
					owner.modelSpine.PlayAnim(14);
				}
				if(owner.handL.childCount == 1)
				{
					owner.modelSpine.PlayAnim(15);
				}
				if(owner.handR.childCount == 1)
				{
					owner.modelSpine.PlayAnim(16);
				}
			}else{
				if(owner.handL.childCount == 0 && owner.handL.childCount == 0)
				{
					owner.modelSpine.PlayAnim(19);
				}
				if(owner.handL.childCount == 1)
				{
					owner.modelSpine.PlayAnim(11);
				}
				if(owner.handR.childCount == 1)
				{
					owner.modelSpine.PlayAnim(12);
				}
			}
		}
		#endregion
		state = null;
		if(transform.Find("s")){
			transform.Find("s").gameObject.SetActive(false);
		}
		if(transform.Find("sw"))
		{
			transform.Find("sw").gameObject.SetActive(false);
		}
		// Cleared so that the end of the drag falls back into cont unless a drop handler picks a
		// new target.
		NowCollider = null;
		Util.PlaySoundName("Drag corn");
	}
	void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		
	}
	void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
	{
	}
	
	void OnHoverColliderOutAction(UGUIDrag aDrag)
	{
		// Stops the sound tracked by currentSound, if any, when the pointer leaves the colliders.
		if(!string.IsNullOrEmpty(currentSound)) {
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
	}


	protected Transform cont;
	Transform cont2;
	protected Transform imgA,imgB;
	protected bool isBathTower = false;
	
	
	

	
	/// <summary>
	/// 碰撞人
	/// </summary>
	/// <param name="collider">Collider.</param>
	protected virtual void TouchBody(Collider2D collider)
	{
		// The hit collider's parent carries the player. The shape is copied before the home check,
		// so a home player still passes its shape on. The outfits are swapped: the player takes
		// this url, this item takes the old one and is dropped folded beside the player with
		// physics on.
		var drag = collider.transform.parent.GetComponent<DragToolPlayer>();
		if(msg["url"].ToString().Substring(0,6) == "yujing")
		{
			msg["shape"] = drag.msg["shape"].ToString();
		}
		if (drag.state == "home") return;

		string temp = drag.msg["cloths"].ToString();
		drag.msg["cloths"] = msg["url"].ToString();

		Util.PlaySoundName("bling");
		drag.ShowLogoParticle();
		Debug.Log(drag.msg["cloths"].ToString());
		msg["url"] = temp;
		RefreshSelf();
		imgA.gameObject.SetActive(false);
		imgB.gameObject.SetActive(true);
		transform.SetParent(cont);
		transform.position = collider.transform.position + new Vector3(1,0,0);
		rb.constraints = RigidbodyConstraints2D.None;
		col.enabled = true;
		rb.simulated = true;
		NowCollider = null;
	}

	string currentSound = null;
	/// <summary>
	/// Colliders are checked in array order and the first match returns, so earlier hits win. A
	/// decoroom match sets NowCollider without returning, so later colliders can still override it.
	/// </summary>
	void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
	{
		if(!string.IsNullOrEmpty(currentSound)) {
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		for(int i = 0;i < colls.Length; i ++)
		{
			#region 衣服
			if(msg["type"].ToString() == "cloths")
			{
				// Hitting the mask cancels the whole drop for clothing, even if other colliders
				// were hit.
				if(colls[i].name == "mask")
				{
					return;
				}
				// Only folded clothing can be put in a hand. Any item already in that hand is
				// released into cont with physics on, then this item becomes the held one.
				if(msg["state"].ToString() == "b")
				{
					if(colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
					{
						var drag = colls[i].transform.parent.GetComponent<DragToolPlayer>();
						if(colls[i].transform.childCount == 1)
						{
							var trn = colls[i].transform.GetChild(0);
							trn.SetParent(cont);
							Debug.LogError(trn.name);
							if(trn.GetComponent<DragTool>() != null)
							{
								var tool = trn.GetComponent<DragTool>();
								tool.rb.constraints = RigidbodyConstraints2D.None;
								tool.col.enabled = true;
								tool.rb.simulated = true;
								tool.state = null;
								tool.owner = null;
								tool.nowCollider = null;
							}else if(trn.GetComponent<DragToolDeco>() != null)
							{
								var tool = trn.GetComponent<DragToolDeco>();
								tool.rb.constraints = RigidbodyConstraints2D.None;
								tool.col.enabled = true;
								tool.rb.simulated = true;
								tool.state = null;
								tool.owner = null;
								tool.NowCollider = null;
							}
							
						}
						NowCollider = colls[i].transform;
						state = "get";
						drag.getObj = transform;
						owner = drag;
						#region 动作
						if(drag.state == "sit")
						{
							// 手里如果只有一个对象就要换成手里拿物体的动作
							if(colls[i].transform.name == "HandL")
							{
								if(drag.handR.childCount == 0)
								{
									drag.modelSpine.PlayAnim(15);
								}else{
									drag.modelSpine.PlayAnim(17);
								}
							}else{
								if(drag.handL.childCount == 0)
								{
									drag.modelSpine.PlayAnim(16);
								}else{
									drag.modelSpine.PlayAnim(17);
								}
							}
						}else{
							if(colls[i].transform.name == "HandL")
							{
								if(drag.handR.childCount == 0)
								{
									drag.modelSpine.PlayAnim(11);
								}else{
									drag.modelSpine.PlayAnim(13);
								}
							}else{
								if(drag.handL.childCount == 0)
								{
									drag.modelSpine.PlayAnim(12);
								}else{
									drag.modelSpine.PlayAnim(13);
								}
							}
						}
						#endregion
						return;
					}
				}
				
				// Empty hanging spots turn the item into its hanging image at 150x300; the end
				// handler then parents it to the spot.
				if(colls[i].name == "yujingRoom" && colls[i].transform.childCount == 0)
				{
					Util.PlaySoundName("cloth down");
					NowCollider = colls[i].transform;
					imgA.gameObject.SetActive(true);
					imgB.gameObject.SetActive(false);
					msg["state"] = "a";
					transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150,300);
					return;
				}
				
				if(colls[i].name == "yijiaRoom" || colls[i].name == "yifuroom")
				{
					if(colls[i].transform.childCount == 0)
					{
						Util.PlaySoundName("cloth down");
						NowCollider = colls[i].transform;
						imgA.gameObject.SetActive(true);
						imgB.gameObject.SetActive(false);
						msg["state"] = "a";
						transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150,300);
						return;
					}
				}
				
				// Storage accepts up to four existing children; the item folds and takes 70% of
				// the folded image's rect.
				if(colls[i].name == "shounaRoom" && colls[i].transform.childCount < 5)
				{
					Util.PlaySoundName("cloth down");
					NowCollider = colls[i].transform;
					imgA.gameObject.SetActive(false);
					imgB.gameObject.SetActive(true);
					msg["state"] = "b";
					transform.GetComponent<RectTransform>().sizeDelta = new Vector2(imgB.GetComponent<RectTransform>().rect.width,imgB.GetComponent<RectTransform>().rect.height) * 0.7f;
					return;
				}
				
				
				// A body whose player sits directly in Content1 is skipped, so players in that
				// list cannot be dressed.
				if(colls[i].name == "body" && colls[i].transform.parent.parent.name != "Content1")
				{
					TouchBody(colls[i]);
					return;
				}
			#endregion
			}else{
				
				#region 装饰
				
				var type = msg["type"].ToString();
				
				if(colls[i].name.Contains("decoroom"))
				{
					// Substring(9) drops the first nine characters, so a collider named
					// "decoroom_hat1" matches an item named "hat1".
					Debug.LogError(colls[i].name.Substring(9));
					if(colls[i].name.Substring(9) == transform.name)
					{
						NowCollider = colls[i].transform;
					}
				}
				
				
				if(colls[i].name == "Head")
				{
					var drag = colls[i].transform.parent.GetComponent<DragToolPlayer>();
					if (drag.state == "home") return;
					// The player's slot for this type holds a url or the text "null". With a url
					// the two are swapped and this item drops beside the head; otherwise the
					// player takes the url and this item is destroyed.
					if(drag.msg[type].ToString() != "null")
					{
						string temp = drag.msg[type].ToString();
						drag.msg[type] = msg["url"].ToString();
						Util.PlaySoundName("bling");
						drag.ShowLogoParticle();
						Debug.LogError(drag.msg[type].ToString());
						msg["url"] = temp;
						RefreshSelf();
						Debug.LogError(drag.j_index);
						Debug.LogError(j_index);
						imgA.gameObject.SetActive(false);
						imgB.gameObject.SetActive(true);
						transform.SetParent(cont);
						transform.position = colls[i].transform.position + new Vector3(1,1,0);
						rb.constraints = RigidbodyConstraints2D.None;
						col.enabled = true;
						rb.simulated = true;
						NowCollider = null;
					}else{
						drag.msg[type] = msg["url"].ToString();
						Util.PlaySoundName("bling");
						drag.ShowLogoParticle();
						Debug.LogError(drag.msg[type].ToString());
						Destroy(gameObject);
					}
					
					return;
				}



				if(colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
				{
					var drag = colls[i].transform.parent.GetComponent<DragToolPlayer>();
					// Unlike the clothing branch, the item to release is found through the
					// player's getObj, not through the hand's children.
					if(drag.getObj)
					{
						drag.getObj.transform.SetParent(cont);
						Debug.LogError(drag.getObj.name);
						if(drag.getObj.GetComponent<DragTool>() != null)
						{
							var tool = drag.getObj.GetComponent<DragTool>();
							tool.rb.constraints = RigidbodyConstraints2D.None;
							tool.col.enabled = true;
							tool.rb.simulated = true;
							tool.state = null;
							tool.owner = null;
							tool.nowCollider = null;
						}else if(drag.getObj.GetComponent<DragToolDeco>() != null)
						{
							var tool = drag.getObj.GetComponent<DragToolDeco>();
							tool.rb.constraints = RigidbodyConstraints2D.None;
							tool.col.enabled = true;
							tool.rb.simulated = true;
							tool.state = null;
							tool.owner = null;
							tool.NowCollider = null;
						}
						
					}
					NowCollider = colls[i].transform;
					state = "get";
					drag.getObj = transform;
					owner = drag;
					
					#region 动作
					if(drag.state == "sit")
					{
						// 手里如果只有一个对象就要换成手里拿物体的动作
						if(colls[i].transform.name == "HandL")
						{
							if(drag.handR.childCount == 0)
							{
								drag.modelSpine.PlayAnim(15);
							}else{
								drag.modelSpine.PlayAnim(17);
							}
						}else{
							if(drag.handL.childCount == 0)
							{
								drag.modelSpine.PlayAnim(16);
							}else{
								drag.modelSpine.PlayAnim(17);
							}
						}
					}else{
						if(colls[i].transform.name == "HandL")
						{
							if(drag.handR.childCount == 0)
							{
								drag.modelSpine.PlayAnim(11);
							}else{
								drag.modelSpine.PlayAnim(13);
							}
						}else{
							if(drag.handL.childCount == 0)
							{
								drag.modelSpine.PlayAnim(12);
							}else{
								drag.modelSpine.PlayAnim(13);
							}
						}
					}
					#endregion
					return;
				}
				#endregion
			}
			// Reached by both item kinds when no earlier rule matched that collider.
			if(colls[i].transform.name == "lajiroom")
			{
				StartCoroutine(Recover(colls[i]));
				return;
			}
			
		}
	}
	
	
	/// <summary>
	/// The flags are set before the first yield, so the end handler parents the item to the bin
	/// without centering or saving it. The item shrinks to zero over 0.3 seconds and is then
	/// deactivated.
	/// </summary>
	IEnumerator Recover(Collider2D coll)
	{
		
		image.raycastTarget = false;
		nowCollider = coll.transform;
		isMiddle = false;
		isNeedSave = false;
		rb.simulated = false;
		col.enabled = false;
		drag.enabled = false;
		transform.DOScale(0, 0.3f);
		yield return new WaitForSeconds(0.3f);
		gameObject.SetActive(false);
		Util.PlaySoundName("Drag2");
	}
	
	void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		MainAppUtil.Instance.CheckRateUs();
		Util.PlaySoundName("Bread fall");
		uiController.isDraging = false;

        // Simulation is switched off first and only turned back on for the fallback drop into
        // cont.
        rb.simulated = false;
		if(NowCollider != null)
		{
			DOTween.Kill(transform,false);
			transform.SetParent(NowCollider);
			transform.localScale = Vector3.one;
			// isMiddle and isNeedSave are one-drag switches, reset to true at the end of this
			// method.
			if(isMiddle)
				transform.localPosition = Vector3.zero;
			if(isNeedSave)
				SavePosition();
		}else{
			// Without a target the item falls freely in cont, with its x clamped between checkL
			// and checkR so it stays on screen.
			transform.SetParent(cont.transform);
			transform.SetSiblingIndex(-2);
			rb.constraints = RigidbodyConstraints2D.None;
			rb.simulated = true;
			col.enabled = true;
			if(transform.position.x < uiController.checkL.position.x)
			{
				transform.position = new Vector3(uiController.checkL.position.x,transform.position.y,transform.position.z);
			}
			if(transform.position.x > uiController.checkR.position.x)
			{
				transform.position = new Vector3(uiController.checkR.position.x,transform.position.y,transform.position.z);
			}
		}
		CheckTriggerEvent();

		isMiddle = true;
		isNeedSave = true;
	}
	
	#region 碰撞检测
	public bool CheckLayerRight(string target)
	{
		for(int i = 0;i < ColLayer.Length; i ++)
		{
			if(ColLayer[i] == target)
				return true;
		}
		return false;
	}
	/// <summary>
	/// Called with the transform that was hit and its layer name. A matching layer parents the item
	/// next to that transform, stops it and bounces it. The save is skipped while the item still
	/// sits directly under giftroom and is not named "2".
	/// </summary>
	public virtual void TriggerEnter(Transform tran,string colLayer)
	{
		if(CheckLayerRight(colLayer))
		{
			transform.SetParent(tran.parent);
			CheckTriggerEvent(tran);
			StopMove();
            Jump();
            if(!(this.transform.parent.name == "giftroom" && this.gameObject.name != "2")){
                SavePosition();
            }
			return;
		}
		#region 容器判断
		// Layer "99" is a container: the item folds, shows an "sw" overlay and bobs 20 units down
		// and back every 2 seconds without end. A 90x60 item gives the overlay part "1" a size of
		// 90x60 and a line width of 110.
		if(colLayer == "99")
		{
			transform.SetParent(tran.parent);
			StopMove();
			imgA.gameObject.SetActive(false);
			imgB.gameObject.SetActive(true);
			msg["state"] = "b";
			if(msg["type"].ToString() == "cloths")
			{
				transform.GetComponent<RectTransform>().sizeDelta = new Vector2(imgB.GetComponent<RectTransform>().rect.width,imgB.GetComponent<RectTransform>().rect.height) * 0.7f;
			}
			if(transform.Find("sw")){
				transform.Find("sw").gameObject.SetActive(true);
			}else{
				GameObject obj = Instantiate(uiController.transform.Find("sw").gameObject);
				obj.gameObject.name = "sw";
				obj.transform.SetParent(transform);
				obj.transform.localScale = Vector3.one;
				obj.transform.localEulerAngles = Vector3.zero;
				obj.transform.localPosition = Vector3.zero;
				obj.gameObject.SetActive(true);

				obj.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width);
				obj.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height/2 + 30);
				obj.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
			}
			
			
			transform.DOLocalMoveY(-20,2).SetEase(Ease.InOutSine).SetRelative().SetLoops(-1, LoopType.Yoyo);
			return;
		}
		#endregion
	}

	/// <summary>
	/// Puts the item back on the UI layer, freezes it in place and shows its "s" child.
	/// </summary>
	public void StopMove()
	{
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector2.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
		col.enabled = false;
		if(transform.Find("s"))
		{
			transform.Find("s").gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// An item dropped directly into giftroom is wrapped in a clone of the gift template named "2"
	/// with one random "out" child shown. The item is hidden at zero scale inside the clone's "in".
	/// The name "2" keeps the clone from being wrapped again.
	/// </summary>
	public void CheckTriggerEvent(Transform tran = null)
	{
		if(this.transform.parent.name == "giftroom" && this.gameObject.name != "2")
		{
			StopMove();
			image.raycastTarget = false;
			GameObject o = GameObject.Instantiate(gift.gameObject);
			o.gameObject.name = "2";
			o.transform.Find("out").GetChild(Util.RandomInt(1, 4) - 1).gameObject.SetActive(true);
			o.transform.SetParent(transform.parent);
			o.transform.localPosition = transform.localPosition;
			o.transform.localScale = Vector3.one;
			this.transform.SetParent(o.transform.Find("in"));
			this.transform.localScale = Vector3.zero;
			this.gameObject.SetActive(false);
			o.gameObject.SetActive(true);
			o.transform.Find("smoke").GetComponent<ParticleSystem>().Play();
            Util.PlaySoundName("10 - box change");
        }
		// When a transform is passed, its parent is checked instead of the current one, because
		// TriggerEnter has only just reparented the item.
		Transform tmpParent = tran == null ? transform.parent : tran.parent;
		if(transform.name == "101" && tmpParent.name == "xue")
		{
            this.transform.Find("sp").gameObject.SetActive(true);
        }
		
	}
    /// <summary>
    /// Lowest local y allowed for items landing directly in cont; subclasses can override it.
    /// </summary>
    protected virtual float MinLocalY {
        get { return -460f; }
    }
    bool isJump = false;
	protected void Jump()
	{
		// Guards against restarting while a hop is running; isJump clears in the last tween's
		// callback.
		if(isJump)
            return;

        if (transform.parent == cont && transform.localPosition.y < MinLocalY) {
            transform.SetLocalPosY(MinLocalY);
        }
        imgA.gameObject.SetActive(false);
		imgB.gameObject.SetActive(true);
		msg["state"] = "b";
		if(msg["type"].ToString() == "cloths")
		{
			transform.GetComponent<RectTransform>().sizeDelta = new Vector2(imgB.GetComponent<RectTransform>().rect.width,imgB.GetComponent<RectTransform>().rect.height) * 0.7f;
		}


		isJump = true;
		transform.localEulerAngles = Vector3.zero;

		// Four relative moves of +45, -45, +15 and -15 over 0.65 seconds end where they began, so
		// the bounce does not shift the item.
		transform.DOLocalMoveY(45,0.2f).SetRelative().OnComplete(
			() =>
			{
				transform.DOLocalMoveY(-45,0.15f).SetRelative().OnComplete(
					()=>
					{
						transform.DOLocalMoveY(15,0.15f).SetRelative().OnComplete(()=>
							{
								transform.DOLocalMoveY(-15,0.15f).SetRelative().OnComplete(()=>
									{
										isJump = false;
									});
							});
					});
			});
		

	}

	#endregion


    private void OnDestroy()
    {
        // Removes the same delegate registered in Awake so the message no longer calls into a
        // destroyed object.
        this.StopAllCoroutines();
        Messenger.RemoveListener("LoadDecoPosition", action);
    }
}
