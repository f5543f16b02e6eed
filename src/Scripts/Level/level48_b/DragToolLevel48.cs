/*
 * Runs a draggable UI item that can be put in a character's hand, fed to a character's head,
 * combined with other items by dropping, or left loose under 2D physics in a scrolling content
 * area. Awake caches components and subscribes to the UGUIDrag callbacks, and Start calls
 * LoadPosition when the stored name + "_drag" flag is true. OnBeginDragAction detaches the item
 * from any holder and stops its sounds and coroutine. OnDropColliderAction then applies at most
 * one outcome and returns, recording the result in nowCollider, state and owner. OnEndDragAction
 * parents the item to whatever nowCollider was set during the drag, or drops it loose, and
 * TriggerEnter with StopMove and Jump settles a loose item when its trigger fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class DragToolLevel48 : DragTool
{
	/// <summary>
	/// True while the four-step bounce from Jump is running, which blocks a second bounce. The last
	/// tween clears it, and each drag start clears it too.
	/// </summary>
	private bool isJump;
	/// <summary>
	/// GUID of the looping sound started through Util.PlayMusic's callback. It is stopped and
	/// nulled at drag start, on hover-out, on drop, and when eating ends.
	/// </summary>
	public string currentSound;
	public string currentSound1;
	/// <summary>
	/// Scroll content transform found by path in Awake. Loose items and items swapped out of a hand
	/// are parented here.
	/// </summary>
	private Transform cont;
	private string[] msg = null;
	private Transform nowParent;
	/// <summary>
	/// Cached hierarchy path built once by GetPreKey and used as the storage key in ResetPosition.
	/// </summary>
	private string preKey;
	private string parentKey;
	private bool IsSaoMiao;

	/// <summary>
	/// Splitting ColLayers on commas turns "1,2" into {"1","2"}, presumably for CheckLayerRight.
	/// The parent, local position and sibling index are recorded as the item's home, which later
	/// drops onto preParent and the return after eating use. GameObject.Find only finds the content
	/// path if it is active when Awake runs.
	/// </summary>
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
		cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;

		// Subscribing here, once per instance, wires every drag phase below to this item's
		// UGUIDrag.
		drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
		drag.OnBeginDragAction += OnBeginDragAction;
		drag.OnDragAction += OnDragAction;
		drag.OnEndDragAction += OnEndDragAction;
		drag.OnHoverColliderAction += OnHoverColliderAction;
		drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
		drag.OnDropColliderAction += OnDropColliderAction;
	}

	// Use this for initialization
	void Start()
	{
		// uiController supplies the AppId that keys every SQLite read and write in this class. The
		// "_drag" flag read here is the same one Jia2 later sets to false.
		uiController = GameObject.Find("GameUI").GetComponent<UIController>();
		if (SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, name + "_drag", false))
		{
			LoadPosition();
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
	#region//拖拽开始时
	/// <summary>
	/// Restores full scale before the drag begins, so an item shrunk to zero by the eating tween
	/// starts the drag at normal size.
	/// </summary>
	public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		transform.localScale = Vector3.one;
	}
	/// <summary>
	/// Freezing the body and disabling the collider keep a held item from colliding or falling
	/// while it follows the pointer.
	/// </summary>
	public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		uiController.isDraging = true;
		rb.constraints = RigidbodyConstraints2D.FreezeAll;
		rb.simulated = true;
		col.enabled = false;
		isJump = false;
		// Kills the endless float loop from TriggerEnter and any running Jump tweens. isJump is
		// reset just above because a killed Jump chain never reaches the OnComplete that would
		// clear it.
		transform.DOKill();
		nowCollider = null;

		Util.PlaySoundName("Drag1");
		transform.localEulerAngles = Vector3.zero;
		// StopMove puts the layer back to "UI" when the item settles.
		gameObject.layer = LayerMask.NameToLayer("DragLayer");

		// A "get" state means the item was in a hand of owner. Lifting it out plays an animation
		// chosen by whether the owner sits and by the owner's hand child counts. owner itself is
		// not cleared here.
		if (state == "get")
		{
			if (owner.state == "sit")
			{
				if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
				{
					owner.modelSpine.PlayAnim(14, false);
				}
				if (owner.handL.childCount == 1)
				{
					owner.modelSpine.PlayAnim(15, false);
				}
				if (owner.handR.childCount == 1)
				{
					owner.modelSpine.PlayAnim(16, false);
				}
			}
			else
			{
				if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
				{
					owner.modelSpine.PlayAnim(19, false);
				}
				if (owner.handL.childCount == 1)
				{
					owner.modelSpine.PlayAnim(11, false);
				}
				if (owner.handR.childCount == 1)
				{
					owner.modelSpine.PlayAnim(12, false);
				}
			}
		}
		state = null;

		// Hides the resting decorations and shows dragEffect, which OnEndDragAction hides again.
		if (transform.Find("Brown"))
		{
			transform.Find("Brown").gameObject.SetActive(false);
		}
		if (transform.Find("sp"))
		{
			transform.Find("sp").gameObject.SetActive(false);
		}
		if (transform.Find("sw"))
		{
			transform.Find("sw").gameObject.SetActive(false);
		}
		if (transform.Find("dragEffect"))
		{
			transform.Find("dragEffect").gameObject.SetActive(true);
		}
		if (transform.Find("pao"))
		{
			transform.Find("pao").gameObject.SetActive(false);
		}
		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		// Interrupting the base class's pending coroutine still runs ieCallBack, if one is set.
		if (ie != null || ieCallBack != null)
		{
			StopCoroutine(ie);
			if (ieCallBack != null)
			{
				ieCallBack();
			}
		}
		// Items "14" and "15" have a child "1" that is turned and offset when held in a hand. This
		// returns it to neutral.
		if (name == "14" || name == "15")
		{
			transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
			transform.Find("1").localPosition = new Vector3(0, 0, 0);
		}
	}
	#endregion

	#region//拖拽中
	public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{

	}
	public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
	{
		for (int i = 0; i < colls.Length; i++)
		{
			if (colls[i] && colls[i].transform.parent.gameObject)
			{
			}
		}
	}
	/// <summary>
	/// Leaving a hovered collider stops the looping sound and hides the pDrop and Smoke children.
	/// </summary>
	public override void OnHoverColliderOutAction(UGUIDrag aDrag)
	{
		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		if (transform.Find("pDrop"))
		{
			transform.Find("pDrop").gameObject.SetActive(false);
		}
		if (transform.Find("Smoke"))
		{
			transform.Find("Smoke").gameObject.SetActive(false);
		}
	}
	#endregion

	#region//拖拽结束时
	/// <summary>
	/// Overlapped colliders are tried in order. The first rule that applies, or any rule that
	/// rejects the drop, returns at once, so later colliders are never looked at. If nothing
	/// matches, nowCollider stays null from drag start and OnEndDragAction drops the item loose.
	/// </summary>
	public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
	{
		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		for (int i = 0; i < colls.Length; i++)
		{
			if (colls[i] && colls[i].transform.parent.gameObject)
			{
				//拿工具
				if (canHand)
				{
					// Hand drop for canHand items. Only colliders named exactly "HandL" or "HandR"
					// count, and their parent must carry the DragToolPlayer read below.
					if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
					{
						// Positions child "1" per hand. With HandL it ends at (-20,-10), or
						// (-20,-1) when the holder's Anim has a KidSpine. With HandR it is
						// mirrored by (180,0,180) and ends at (20,-10), or (33,-10) with a
						// KidSpine.
						if (name == "14" || name == "15")
						{
							if (colls[i].transform.name == "HandL")
							{
								transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
								transform.Find("1").localPosition = new Vector3(-20, -10, 0);
								if (colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
								{
									transform.Find("1").localPosition = new Vector3(-20, -1, 0);
								}
							}
							else
							{
								transform.Find("1").DOLocalRotate(new Vector3(180, 0, 180), 0.1f);
								transform.Find("1").localPosition = new Vector3(20, -10, 0);
								if (colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
								{
									transform.Find("1").localPosition = new Vector3(-20, -1, 0);
									transform.Find("1").localPosition = new Vector3(33, -10, 0);
								}
							}
						}

						var tp = colls[i].transform.parent.GetComponent<DragToolPlayer>();

						// If the hand already holds one child, it is moved to cont and its
						// DragTool or DragToolDeco is released to physics with state, owner and
						// collider cleared, so the new item replaces it.
						if (colls[i].transform.childCount == 1)
						{
							var tChild = colls[i].transform.GetChild(0);
							tChild.SetParent(cont);
							if (tChild.GetComponent<DragTool>())
							{
								var tDrag = tChild.GetComponent<DragTool>();
								tDrag.rb.constraints = RigidbodyConstraints2D.None; tDrag.col.enabled = true; tDrag.rb.simulated = true; tDrag.state = null; tDrag.owner = null; tDrag.nowCollider = null;
							}
							else if (tChild.GetComponent<DragToolDeco>())
							{
								var tDrag = tChild.GetComponent<DragToolDeco>();
								tDrag.rb.constraints = RigidbodyConstraints2D.None; tDrag.col.enabled = true; tDrag.rb.simulated = true; tDrag.state = null; tDrag.owner = null; tDrag.NowCollider = null;
							}
						}
						// These fields hand the result to OnEndDragAction, which parents the item
						// under this hand. state "get" also tells the next drag start to play the
						// release animation.
						nowCollider = colls[i].transform;
						state = "get";
						tp.getObj = transform;
						owner = tp;
						// Picks the grab animation from posture and whether the other hand is
						// empty. For example, dropping on HandL while standing with an empty HandR
						// plays 11, and with HandR occupied plays 13.
						if (tp.state == "sit")
						{
							if (colls[i].transform.name == "HandL")
							{
								if (tp.handR.childCount == 0)
								{
									tp.modelSpine.PlayAnim(15, false);
								}
								else
								{
									tp.modelSpine.PlayAnim(17, false);
								}
							}
							else
							{
								if (tp.handL.childCount == 0)
								{
									tp.modelSpine.PlayAnim(16, false);
								}
								else
								{
									tp.modelSpine.PlayAnim(17, false);
								}
							}
						}
						else
						{
							if (colls[i].transform.name == "HandL")
							{
								if (tp.handR.childCount == 0)
								{
									tp.modelSpine.PlayAnim(11, false);
								}
								else
								{
									tp.modelSpine.PlayAnim(13, false);
								}
							}
							else
							{
								if (tp.handL.childCount == 0)
								{
									tp.modelSpine.PlayAnim(12, false);
								}
								else
								{
									tp.modelSpine.PlayAnim(13, false);
								}
							}
						}
						return;
					}
				}
				//吃，喝
				if (canEat || canDrink)
				{
					// Head drop for edible or drinkable items. It is refused while any of bag1's
					// children "1", "2" or "3" is visible.
					if (colls[i].transform.name == "Head")
					{
						if (transform.Find("bag1"))
						{
							if (transform.Find("bag1").Find("1").gameObject.activeSelf || transform.Find("bag1").Find("2").gameObject.activeSelf || transform.Find("bag1").Find("3").gameObject.activeSelf)
							{
								return;
							}
						}
						// childNum stops at the first active water child. If the loop ends with
						// childNum equal to childCount, every child is hidden and there is nothing
						// left to drink. For example, 3 children all hidden gives 3 == 3, so the
						// drop is refused.
						if (transform.Find("water"))
						{
							int childNum = 0;
							for (childNum = 0; childNum < transform.Find("water").childCount; childNum++)
							{
								if (transform.Find("water").GetChild(childNum).gameObject.activeSelf)
								{
									break;
								}
							}
							if (childNum == transform.Find("water").childCount)
							{
								return;
							}
						}
						StartCoroutine(_OnDropPlayerHead(colls[i]));
						return;
					}
				}
				// Prefixes are the first two characters of the name, so "19_2" reads as "19". The
				// Length check keeps one-character names from throwing in Substring. Flour needs
				// child "1" still showing and "cake" not yet showing. It then swaps "1" for
				// "cake", shows Star and hides the Flour object.
				if ((name.Length >= 2 && name.Substring(0, 2) == "19") || (name.Length >= 2 && name.Substring(0, 2) == "25"))
				{
					if (colls[i].transform.name == "Flour")
					{
						if (transform.Find("cake").gameObject.activeSelf == true || transform.Find("1").gameObject.activeSelf == false)
						{
							return;
						}
						else
						{
							Util.PlaySoundName("bling2");
							transform.Find("1").gameObject.SetActive(false);
							transform.Find("cake").gameObject.SetActive(true);
							transform.Find("Star").gameObject.SetActive(true);
							colls[i].transform.parent.gameObject.SetActive(false);
							StartCoroutine(_OnDropFlour(colls[i]));
							return;
						}
					}
				}
				// Target-changing shape: the target's parent advances from "1" to "cake". This
				// item loses gravity and raycasts, hides its children up to the first one named
				// "Star", and _OnDropMilk deactivates it 1.5 s later. Children after Star keep
				// their state.
				if (name.Length >= 2 && name.Substring(0, 2) == "16")
				{
					if (colls[i].transform.name == "Milk" || colls[i].transform.name == "Egg")
					{
						if (colls[i].transform.parent.Find("cake").gameObject.activeSelf == true || colls[i].transform.parent.Find("1").gameObject.activeSelf == false)
						{
							return;
						}
						else
						{
							Util.PlaySoundName("bling2");
							colls[i].transform.parent.Find("1").gameObject.SetActive(false);
							colls[i].transform.parent.Find("cake").gameObject.SetActive(true);
							transform.Find("Star").gameObject.SetActive(true);
							transform.GetComponent<Rigidbody2D>().gravityScale = 0;
							transform.GetComponent<Image>().raycastTarget = false;
							for (int xiaochou = 0; xiaochou < transform.childCount; xiaochou++)
							{
								if (transform.GetChild(xiaochou).name == "Star")
								{
									break;
								}
								transform.GetChild(xiaochou).gameObject.SetActive(false);
							}
							StartCoroutine(_OnDropMilk(colls[i]));
							return;
						}
					}
				}
				// Self-changing shape for "19" items: each topping needs "cake" visible and
				// replaces it with a numbered stage. Once honey turns "cake" into "cake1", any
				// later topping drop returns because "cake" is hidden.
				if (name.Length >= 2 && name.Substring(0, 2) == "19" && colls[i].transform.name == "Honey")
				{
					//抹蜂蜜
					if (transform.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						transform.Find("cake").gameObject.SetActive(false);
						transform.Find("cake1").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						colls[i].transform.parent.gameObject.SetActive(false);
						StartCoroutine(_OnDropHoney(colls[i]));
						return;
					}
				}
				// Same target-changing shape as the "16" rule. Here the prefix decides the stage
				// the target reaches: "20" gives cake1, "22" cake3, "23" cake4, "24" cake5.
				if (name.Length >= 2 && name.Substring(0, 2) == "20" && colls[i].transform.name == "Milk")
				{
					//倒牛奶
					if (colls[i].transform.parent.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						colls[i].transform.parent.Find("cake").gameObject.SetActive(false);
						colls[i].transform.parent.Find("cake1").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						transform.GetComponent<Rigidbody2D>().gravityScale = 0;
						transform.GetComponent<Image>().raycastTarget = false;
						for (int xiaochou = 0; xiaochou < transform.childCount; xiaochou++)
						{
							if (transform.GetChild(xiaochou).name == "Star")
							{
								break;
							}
							transform.GetChild(xiaochou).gameObject.SetActive(false);
						}
						StartCoroutine(_OnDropMilk1(colls[i]));
						return;
					}
				}
				// Berry gives the "19" item stage cake2. The Chocolate, Rainbow and Oreo rules
				// below give cake3, cake4 and cake5.
				if (name.Length >= 2 && name.Substring(0, 2) == "19" && colls[i].transform.name == "Berry")
				{
					//倒果酱
					if (transform.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						transform.Find("cake").gameObject.SetActive(false);
						transform.Find("cake2").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						colls[i].transform.parent.gameObject.SetActive(false);
						StartCoroutine(_OnDropBerry(colls[i]));
						return;
					}
				}
				// For "21" on "Ta", the target's own Star is shown and this item keeps its gravity
				// and raycast. It only hides its children before Star, then deactivates 1.5 s
				// later through _OnDropTa18.
				if (name.Length >= 2 && name.Substring(0, 2) == "21" && colls[i].transform.name == "Ta")
				{
					//巧克力饼底抹塔
					if (colls[i].transform.parent.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						colls[i].transform.parent.Find("cake").gameObject.SetActive(false);
						colls[i].transform.parent.Find("cake2").gameObject.SetActive(true);
						colls[i].transform.parent.Find("Star").gameObject.SetActive(true);
						for (int xiaochou = 0; xiaochou < transform.childCount; xiaochou++)
						{
							if (transform.GetChild(xiaochou).name == "Star")
							{
								break;
							}
							transform.GetChild(xiaochou).gameObject.SetActive(false);
						}
						StartCoroutine(_OnDropTa18(colls[i]));
						return;
					}
				}
				if (name.Length >= 2 && name.Substring(0, 2) == "19" && colls[i].transform.name == "Chocolate")
				{
					//倒巧克力
					if (transform.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						transform.Find("cake").gameObject.SetActive(false);
						transform.Find("cake3").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						colls[i].transform.parent.gameObject.SetActive(false);
						StartCoroutine(_OnDropChocolate(colls[i]));
						return;
					}
				}
				if (name.Length >= 2 && name.Substring(0, 2) == "22" && colls[i].transform.name == "Milk")
				{
					//倒牛奶
					if (colls[i].transform.parent.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						colls[i].transform.parent.Find("cake").gameObject.SetActive(false);
						colls[i].transform.parent.Find("cake3").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						transform.GetComponent<Rigidbody2D>().gravityScale = 0;
						transform.GetComponent<Image>().raycastTarget = false;
						for (int xiaochou = 0; xiaochou < transform.childCount; xiaochou++)
						{
							if (transform.GetChild(xiaochou).name == "Star")
							{
								break;
							}
							transform.GetChild(xiaochou).gameObject.SetActive(false);

						}
						StartCoroutine(_OnDropMilk2(colls[i]));
						return;
					}
				}
				if (name.Length >= 2 && name.Substring(0, 2) == "19" && colls[i].transform.name == "Rainbow")
				{
					if (transform.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						transform.Find("cake").gameObject.SetActive(false);
						transform.Find("cake4").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						colls[i].transform.parent.gameObject.SetActive(false);
						StartCoroutine(_OnDropRainbow(colls[i]));
						return;
					}
				}
				if (name.Length >= 2 && name.Substring(0, 2) == "23" && colls[i].transform.name == "Milk")
				{
					//倒牛奶
					if (colls[i].transform.parent.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						colls[i].transform.parent.Find("cake").gameObject.SetActive(false);
						colls[i].transform.parent.Find("cake4").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						transform.GetComponent<Rigidbody2D>().gravityScale = 0;
						transform.GetComponent<Image>().raycastTarget = false;
						for (int xiaochou = 0; xiaochou < transform.childCount; xiaochou++)
						{
							if (transform.GetChild(xiaochou).name == "Star")
							{
								break;
							}
							transform.GetChild(xiaochou).gameObject.SetActive(false);

						}
						StartCoroutine(_OnDropMilk3(colls[i]));
						return;
					}
				}
				if (name.Length >= 2 && name.Substring(0, 2) == "19" && colls[i].transform.name == "Oreo")
				{
					if (transform.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						transform.Find("cake").gameObject.SetActive(false);
						transform.Find("cake5").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						colls[i].transform.parent.gameObject.SetActive(false);
						StartCoroutine(_OnDropOreo(colls[i]));
						return;
					}
				}
				if (name.Length >= 2 && name.Substring(0, 2) == "24" && colls[i].transform.name == "Milk")
				{
					//倒牛奶
					if (colls[i].transform.parent.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						colls[i].transform.parent.Find("cake").gameObject.SetActive(false);
						colls[i].transform.parent.Find("cake5").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						transform.GetComponent<Rigidbody2D>().gravityScale = 0;
						transform.GetComponent<Image>().raycastTarget = false;
						for (int xiaochou = 0; xiaochou < transform.childCount; xiaochou++)
						{
							if (transform.GetChild(xiaochou).name == "Star")
							{
								break;
							}
							transform.GetChild(xiaochou).gameObject.SetActive(false);

						}
						StartCoroutine(_OnDropMilk4(colls[i]));
						return;
					}
				}
				// "25" items run the self-changing shape too: Yogurt gives cake1, and Berry below
				// gives cake2.
				if (name.Length >= 2 && name.Substring(0, 2) == "25" && colls[i].transform.name == "Yogurt")
				{
					if (transform.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						transform.Find("cake").gameObject.SetActive(false);
						transform.Find("cake1").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						colls[i].transform.parent.gameObject.SetActive(false);
						StartCoroutine(_OnDropYogurt(colls[i]));
						return;
					}
				}
				// "26" items on Ta or Egg advance the target to cake1 and then remove themselves
				// 1.5 s later.
				if (name.Length >= 2 && name.Substring(0, 2) == "26")
				{
					//倒塔
					if (colls[i].transform.name == "Ta" || colls[i].transform.name == "Egg")
					{
						if (colls[i].transform.parent.Find("cake").gameObject.activeSelf == false)
						{
							return;
						}
						else
						{
							Util.PlaySoundName("bling2");
							colls[i].transform.parent.Find("cake").gameObject.SetActive(false);
							colls[i].transform.parent.Find("cake1").gameObject.SetActive(true);
							transform.Find("Star").gameObject.SetActive(true);
							transform.GetComponent<Rigidbody2D>().gravityScale = 0;
							transform.GetComponent<Image>().raycastTarget = false;
							for (int xiaochou = 0; xiaochou < transform.childCount; xiaochou++)
							{
								if (transform.GetChild(xiaochou).name == "Star")
								{
									break;
								}
								transform.GetChild(xiaochou).gameObject.SetActive(false);
							}
							StartCoroutine(_OnDropTa25(colls[i]));
							return;
						}
					}
				}
				if (name.Length >= 2 && name.Substring(0, 2) == "25" && colls[i].transform.name == "Berry")
				{
					//倒莓酱
					if (transform.Find("cake").gameObject.activeSelf == false)
					{
						return;
					}
					else
					{
						Util.PlaySoundName("bling2");
						transform.Find("cake").gameObject.SetActive(false);
						transform.Find("cake2").gameObject.SetActive(true);
						transform.Find("Star").gameObject.SetActive(true);
						colls[i].transform.parent.gameObject.SetActive(false);
						StartCoroutine(_OnDropBerry25(colls[i]));
						return;
					}
				}
				// Of this rule's Ta and Egg targets, a prefix-21 drop on "Ta" is already handled
				// by the earlier Ta rule, so here it acts on Egg. It advances the target to cake2.
				if (name.Length >= 2 && name.Substring(0, 2) == "21")
				{
					//巧克力饼底抹塔
					if (colls[i].transform.name == "Ta" || colls[i].transform.name == "Egg")
					{
						if (colls[i].transform.parent.Find("cake").gameObject.activeSelf == false)
						{
							return;
						}
						else
						{
							Util.PlaySoundName("bling2");
							colls[i].transform.parent.Find("cake").gameObject.SetActive(false);
							colls[i].transform.parent.Find("cake2").gameObject.SetActive(true);
							transform.Find("Star").gameObject.SetActive(true);
							transform.GetComponent<Rigidbody2D>().gravityScale = 0;
							transform.GetComponent<Image>().raycastTarget = false;
							for (int xiaochou = 0; xiaochou < transform.childCount; xiaochou++)
							{
								if (transform.GetChild(xiaochou).name == "Star")
								{
									break;
								}
								transform.GetChild(xiaochou).gameObject.SetActive(false);
							}
							StartCoroutine(_OnDropTa21(colls[i]));
							return;
						}
					}
				}
				// Dropping back on the home parent sets nowCollider, and OnEndDragAction then
				// restores preLocalPositon. An item with a MianRoom child also has simulation
				// switched back on.
				if (colls[i].transform == preParent)
				{
					nowCollider = preParent;
					if (transform.Find("MianRoom"))
					{
						rb.simulated = true;
					}
					return;
				}
			}
		}
	}
	/// <summary>
	/// Locks both the item and the character while eating. nowCollider is the head and isMiddle is
	/// false, so OnEndDragAction keeps the snapped position instead of centring the item.
	/// </summary>
	IEnumerator _OnDropPlayerHead(Collider2D coll)
	{
		image.raycastTarget = false; nowCollider = coll.transform; isMiddle = false; coll.GetComponent<BoxCollider2D>().enabled = false;
		DragToolPlayer p = coll.transform.parent.GetComponent<DragToolPlayer>();
		p.drag.enabled = false; p.isLocked = true;
		//吃到嘴
		Vector3 posAdd = new Vector3(0, 0, 0);
		// posAdd is the item's pivot minus its "pos" child, which puts "pos" on the head. A seated
		// character without BabySpine lowers it by 0.15, and a BabySpine character raises it by
		// 0.18.
		if (transform.Find("pos"))
		{
			posAdd = transform.position - transform.Find("pos").position;
		}
		if (p.state == "sit" && !coll.transform.parent.Find("Anim").GetComponent<BabySpine>())
		{
			posAdd += new Vector3(0, -0.15f, 0);
		}
		if (coll.transform.parent.Find("Anim").GetComponent<BabySpine>())
		{
			posAdd += new Vector3(0, 0.18f, 0);
		}
		transform.position = coll.transform.position + posAdd;
		rb.simulated = false; col.enabled = false;
		drag.enabled = false; p.PlayEatAnim(true);
		if (canEat)
		{
			if (!transform.Find("water"))
			{
				Util.PlayMusic("eat_cream", (str) =>
				{
					currentSound = str;
				}, 1, true);
			}
			else
			{
				Util.PlayMusic("Drink2", (str) =>
				{
					currentSound = str;
				}, 1, true);
			}
			// With water, each active child fades over 2 s. The loop waits 1 s and hides it, then
			// moves to the next, so three active children take about 3 s. Without water, the item
			// shrinks to zero over 2 s and Jia2 clears the saved flag.
			if (transform.Find("water"))
			{
				for (int j = 0; j < transform.Find("water").childCount; j++)
				{
					if (transform.Find("water").GetChild(j).gameObject.activeSelf)
					{
						transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0, 2);
						yield return new WaitForSeconds(1);
						transform.Find("water").GetChild(j).gameObject.SetActive(false);
					}

				}
			}
			else
			{
				transform.DOScale(0, 2).OnComplete(Jia2);
			}
		}
		else
		{
			// Drink-only items fade just the first water child, and only when it is visible.
			Util.PlayMusic("Drink2", str => currentSound = str, 1, true);
			//液体
			if (transform.Find("water") && transform.Find("water").GetChild(0).gameObject.activeSelf)
			{
				transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(0, 2);
				yield return new WaitForSeconds(2);
				transform.Find("water").GetChild(0).gameObject.SetActive(false);
			}
		}
		// Extra 2 s hold so the shrink or the drink sound plays out before the character is
		// unlocked. The water paths already waited inside their loops.
		if (canEat || (canDrink && !transform.Find("water")))
		{
			yield return new WaitForSeconds(2);
		}
		p.PlayEatAnim(false);
		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound); currentSound = null;
		}
		p.drag.enabled = true;
		p.isLocked = false;
		image.raycastTarget = true;
		coll.GetComponent<BoxCollider2D>().enabled = true;
		// An eaten solid item returns home after 10 s at its recorded local position, full scale
		// and frozen. This does not happen when home is named "Ball" or when it has a bag1.
		if (canEat && !transform.Find("water"))
		{
			if (preParent.name != "Ball" && !transform.Find("bag1"))
			{
				yield return new WaitForSeconds(10);
				transform.SetParent(preParent);
				transform.localPosition = GetComponent<DragToolLevel48>().preLocalPositon;
				transform.localScale = Vector3.one;
				GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
				drag.enabled = true;
			}
		}
		else
		{
			// Every other case puts the item loose in cont. A Kinematic frame with simulation off
			// comes before switching to Dynamic with simulation on.
			drag.enabled = true;
			transform.SetParent(cont.transform);
			transform.SetSiblingIndex(-1);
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
			Util.PlaySoundName("Drag2");
			// Items "13", "13_1" and "13_2" refill their first water child 10 s later by showing
			// it and fading it back in over 2 s.
			if (name == "13" || name == "13_1" || name == "13_2")
			{
				yield return new WaitForSeconds(10);
				transform.Find("water").GetChild(0).gameObject.SetActive(true);
				transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
			}
		}
	}
	/// <summary>
	/// Writing false under name + "_drag" means Start no longer calls LoadPosition for this item.
	/// </summary>
	void Jia2()
	{
		SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, name + "_drag", false);

	}
	/// <summary>
	/// Each of these waits 1.5 s after a successful combine. Self-changing items only hide their
	/// Star, while target-changing items deactivate themselves entirely.
	/// </summary>
	IEnumerator _OnDropFlour(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.Find("Star").gameObject.SetActive(false);
	}
	IEnumerator _OnDropMilk(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.gameObject.SetActive(false);
	}
	IEnumerator _OnDropHoney(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.Find("Star").gameObject.SetActive(false);
	}
	IEnumerator _OnDropMilk1(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.gameObject.SetActive(false);
	}
	IEnumerator _OnDropBerry(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.Find("Star").gameObject.SetActive(false);
	}
	IEnumerator _OnDropTa21(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.gameObject.SetActive(false);
	}
	IEnumerator _OnDropChocolate(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.Find("Star").gameObject.SetActive(false);
	}
	IEnumerator _OnDropMilk2(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.gameObject.SetActive(false);
	}
	IEnumerator _OnDropRainbow(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.Find("Star").gameObject.SetActive(false);
	}
	IEnumerator _OnDropTa18(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.gameObject.SetActive(false);
	}
	IEnumerator _OnDropOreo(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.Find("Star").gameObject.SetActive(false);
	}
	IEnumerator _OnDropMilk3(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.gameObject.SetActive(false);
	}
	IEnumerator _OnDropMilk4(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.gameObject.SetActive(false);
	}
	IEnumerator _OnDropYogurt(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.Find("Star").gameObject.SetActive(false);
	}
	IEnumerator _OnDropTa25(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.gameObject.SetActive(false);
	}
	IEnumerator _OnDropBerry25(Collider2D coll)
	{
		yield return new WaitForSeconds(1.5f); transform.Find("Star").gameObject.SetActive(false);
	}
	/// <summary>
	/// rb.simulated is switched off first. Only the loose branch turns it back on, so an item
	/// parented to a collider stays out of the physics step.
	/// </summary>
	public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		SendEvt();
		MainAppUtil.Instance.CheckRateUs();
		uiController.isDraging = false;
		rb.simulated = false;
		if (nowCollider != null)
		{
			transform.SetParent(nowCollider);
			// Centring on the new parent applies to hands and other targets, but not to the head,
			// where isMiddle was set false. For a held item, a "pos_1" child at (10,5) shifts it
			// by (-10,-5), putting pos_1 on the hand.
			if (isMiddle)
			{
				transform.localPosition = Vector3.zero;
				if (state == "get" && transform.Find("pos_1"))
				{
					transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
				}
			}
			if (nowCollider == preParent)
			{
				transform.localPosition = GetComponent<DragToolLevel48>().preLocalPositon;
			}
			CheckTriggerEvent();
			// Positions are saved for every item except those whose home is named "CakeRoom".
			if (preParent.name != "CakeRoom")
			{
				SaveChildrenPosition();
			}
		}
		else
		{
			// A loose item gets collision back, its child bodies are kept from rotating, and its x
			// is clamped between uiController's checkL and checkR markers.
			transform.SetParent(cont);
			transform.SetSiblingIndex(-2);
			rb.simulated = true;
			col.enabled = true;
			foreach (Rigidbody2D childRb in GetComponentsInChildren<Rigidbody2D>())
			{
				childRb.constraints = RigidbodyConstraints2D.FreezeRotation;
			}
			if (transform.position.x < uiController.checkL.position.x)
			{
				transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
			}
			if (transform.position.x > uiController.checkR.position.x)
			{
				transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
			}
		}
		if (transform.Find("dragEffect"))
		{
			if (GetComponentInChildren<Particle2DUGUI>())
			{
				GetComponentInChildren<Particle2DUGUI>().Stop(true);
			}
			transform.Find("dragEffect").gameObject.SetActive(false);
		}
		// Clearing nowCollider and restoring isMiddle sets up the next drag from scratch.
		nowCollider = null;
		isMiddle = true;
	}
	#endregion

	/// <summary>
	/// Called when the loose item's trigger fires. A layer that passes CheckLayerRight parents the
	/// item to the hit object's parent, stops it, bounces it and saves its position.
	/// </summary>
	public override void TriggerEnter(Transform tran, string colLayer)
	{
		if (!CheckLayerRight(colLayer))
		{
			// Layer "99", though not accepted, makes the item float. It stops, shows the water
			// effect, and shows or builds an "sw" wave child from uiController's template. Any
			// other rejected layer is ignored.
			if (colLayer == "99")
			{
				transform.SetParent(tran.parent);
				//瞬间停止移动
				StopMove();
				uiController.ShowWaterEffect(transform);
				//波浪
				if (transform.Find("sw"))
				{
					transform.Find("sw").gameObject.SetActive(true);
				}
				else
				{
					GameObject sw = GameObject.Instantiate(uiController.transform.Find("sw").gameObject);
					sw.gameObject.name = "sw";
					sw.transform.SetParent(transform);
					sw.transform.localScale = Vector3.one;
					sw.transform.localEulerAngles = Vector3.zero;
					sw.transform.localPosition = Vector3.zero;
					sw.gameObject.SetActive(true);
					// The wave is 20 wider than the item and half its height, and its line is 10
					// wider.
					sw.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
					sw.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2f);
					sw.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
				}
				//上下浮动
				transform.DOLocalMoveY(-20, 2).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);

			}
			return;
		}
		transform.SetParent(tran.parent);
		CheckTriggerEvent(tran);
		//瞬间停止移动
		StopMove();
		//跳一下
		Jump();
		//刷新保存位置
		if (preParent.name != "CakeRoom")
		{
			SaveChildrenPosition();
		}
	}
	/// <summary>
	/// Freezes the item where it is and hands it back to the UI layer.
	/// </summary>
	public override void StopMove()
	{
		Util.PlaySoundName("Drag2");
		gameObject.layer = LayerMask.NameToLayer("UI");
		rb.velocity = Vector3.zero;
		rb.constraints = RigidbodyConstraints2D.FreezeAll;
		col.enabled = false;

		if (transform.Find("Brown") && transform.parent.name == "GameObject_Candy")
		{
			transform.Find("Brown").gameObject.SetActive(true);
		}
		// Under "GameObject_Candy", every "cho" grandchild is shown. The "make" branch also needs
		// "3" and "4" to each have at least three children with a "cho", or Find returns null and
		// the call throws.
		if (transform.parent.name == "GameObject_Candy")
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).Find("cho"))
				{
					transform.GetChild(i).Find("cho").gameObject.SetActive(true);
				}
			}
			if (transform.Find("make"))
			{
				transform.Find("make").Find("3").GetChild(0).Find("cho").gameObject.SetActive(true);
				transform.Find("make").Find("3").GetChild(1).Find("cho").gameObject.SetActive(true);
				transform.Find("make").Find("3").GetChild(2).Find("cho").gameObject.SetActive(true);
				transform.Find("make").Find("4").GetChild(0).Find("cho").gameObject.SetActive(true);
				transform.Find("make").Find("4").GetChild(1).Find("cho").gameObject.SetActive(true);
				transform.Find("make").Find("4").GetChild(2).Find("cho").gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// The checks below clamp the resting spot. A world y below -4.6 becomes -4.5. Inside cont, a
	/// local y below -430 becomes -430, a local x of -2600 sits in (-2655,-2564) and moves to
	/// -2712, and -2200 moves to -2016.
	/// </summary>
	void Jump()
	{
		if (isJump)
			return;
		if (transform.position.y < -4.6)
			transform.SetPosY(-4.5f);
		if (transform.parent == cont && transform.localPosition.y < -430)
			transform.SetLocalPosY(-430);
		if (transform.parent == cont && transform.localPosition.x < -2841)
			transform.SetLocalPosX(-2712);
		if (transform.parent == cont && transform.localPosition.x > -2655 && transform.localPosition.x < -2564)
			transform.SetLocalPosX(-2712);
		if (transform.parent == cont && transform.localPosition.x > -2228 && transform.localPosition.x < -2180)
			transform.SetLocalPosX(-2016);
		isJump = true;
		transform.localEulerAngles = Vector3.zero;
		col.enabled = false;
		// Bounce of +45, -45, +15, -15 with zero net change. The collider stays off until the last
		// step ends.
		transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(() =>
		{
			transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(() =>
			{
				transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(() =>
				{
					transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() =>
					{
						isJump = false;
						col.enabled = true;
					});
				});
			});
		});
	}
	/// <summary>
	/// Deletes the stored entry under this item's hierarchy key and re-enables dragging.
	/// </summary>
	public override void ResetPosition()
	{
		//清除整个预设物体的位置保存
		SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
		msg = null;
		nowParent = null;
		drag.enabled = true;
	}
	/// <summary>
	/// 获取这个预设物体的key
	/// </summary>
	/// <returns></returns>
	string GetPreKey()
	{
		// The key is computed once and cached, so later parent changes do not alter it.
		if (!string.IsNullOrEmpty(preKey))
		{
			return preKey;
		}
		// Walks up at most 20 ancestors, prefixing each name until one named "Content" is reached.
		// For example, "19" under "CakeRoom" under "Content" gives "CakeRoom/19". Without a
		// Content ancestor in range, or without a parent, preKey is returned unset.
		string tName = gameObject.name;
		Transform tParent = transform.parent;
		if (tParent)
		{
			int i = 0;
			for (i = 0; i < 20; i++)
			{
				if (tParent.name != "Content")
				{
					tName = tParent.name + "/" + tName;
					tParent = tParent.parent;
				}
				else
				{
					preKey = tName;
					return preKey;
				}
			}
		}
		return preKey;
	}
	/// <summary>
	/// 检查触发结果
	/// </summary>
	/// <param name="tran"></param>
	public override void CheckTriggerEvent(Transform tran = null)
	{
		if (transform.Find("pDrop"))
		{
			transform.Find("pDrop").gameObject.SetActive(false);
		}
		if (transform.Find("Smoke"))
		{
			transform.Find("Smoke").gameObject.SetActive(false);
		}
		// TriggerEnter passes the hit transform, so its parent is checked. OnEndDragAction passes
		// nothing, so the item's current parent is used. Item "101" under "xue" shows "sp", which
		// the next drag start hides again.
		Transform tParent = tran == null ? transform.parent : tran.parent;
		if (name == "101" && tParent.name == "xue")
		{
			transform.Find("sp").gameObject.SetActive(true);
		}
	}
}
