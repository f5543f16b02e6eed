/*
 * Drives one draggable item through the drag callbacks of a UGUIDrag component and decides where
 * it ends up and what it sets off. Awake caches components and subscribes the handlers. Start
 * restores a saved position when a stored flag allows it. While dragging, the hover and drop
 * handlers check the item's own name against the names of the colliders under it. They then start
 * timed coroutines (pouring, eating, baking, brewing, card insertion) or just record nowCollider
 * as the target. OnEndDragAction later reparents the item under that target, or drops it loose
 * into the scroll Content with physics on, and then clears the target. TriggerEnter handles
 * physics contacts after release. The handlers share inherited fields (nowCollider, state, owner,
 * isMiddle) plus currentSound.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragToolLevel47 : DragTool
{
	/// <summary>
	/// Guards Jump so that a second trigger during the bounce does not start another one. It is
	/// cleared at the end of the four-step tween chain and at drag start.
	/// </summary>
	private bool isJump;

	/// <summary>
	/// GUID of the looping music started through Util.PlayMusic. Each path that ends an action
	/// stops it through AudioManager and resets it to null, so the same id is not stopped twice.
	/// </summary>
	public string currentSound;

	/// <summary>
	/// The scroll view's Content, found by path in Awake. Items with no drop target, displaced hand
	/// items and returning eaten items are parented here.
	/// </summary>
	private Transform cont;

	/// <summary>
	/// Only cleared, by ResetPosition, in this class.
	/// </summary>
	private string[] msg;

	private Transform nowParent;

	/// <summary>
	/// Cache for GetPreKey. Once it is set, the path is not rebuilt, even after the item has moved
	/// to another parent.
	/// </summary>
	private string preKey;

	private string parentKey;

	/// <summary>
	/// Cooldown flag for item 32's scanner sound. It is set on the first hover over SaoMiao and
	/// cleared one second later by delayTouch.
	/// </summary>
	private bool IsSaoMiao;

	/// <summary>
	/// Caches the components the handlers use and records the starting parent, local position and
	/// sibling index. The eat coroutine and OnEndDragAction use these values later to send the item
	/// back. The drag callbacks are subscribed here, so the handlers are attached before Start
	/// runs.
	/// </summary>
	private void Awake()
	{
		// ColLayers is a comma-separated list. For example, "3,5" becomes the array {"3","5"}.
		ColLayer = ColLayers.Split(',');
		drag = base.transform.GetComponent<UGUIDrag>();
		image = base.transform.GetComponent<Image>();
		rb = base.transform.GetComponent<Rigidbody2D>();
		col = base.transform.GetComponent<BoxCollider2D>();
		preParent = base.transform.parent;
		preLocalPositon = base.transform.localPosition;
		preSiblingIndex = base.transform.GetSiblingIndex();
		// GameObject.Find returns null when the path is missing, and reading .transform on that
		// throws. The scene must contain this exact hierarchy.
		cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
		drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
		drag.OnBeginDragAction += OnBeginDragAction;
		drag.OnDragAction += OnDragAction;
		drag.OnEndDragAction += OnEndDragAction;
		drag.OnHoverColliderAction += OnHoverColliderAction;
		drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
		drag.OnDropColliderAction += OnDropColliderAction;
	}

	private void Start()
	{
		// LoadPosition runs only when the "<name>_drag" flag for this app id reads true, with
		// false as the fallback. The trash and eat paths write false, so an item that was thrown
		// away or eaten is not restored.
		uiController = GameObject.Find("GameUI").GetComponent<UIController>();
		if (SQLite.Instance.GetValue(uiController.AppId, base.transform.name + "_drag", false))
		{
			LoadPosition();
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// Puts the scale back to one before the drag starts, because the trash, eat and bake paths
	/// tween the scale or move the item.
	/// </summary>
	public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		base.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Switches the item into drag mode. It freezes the rigidbody but keeps it simulated, disables
	/// the collider, kills any running tweens and forgets the drop target from the previous drag.
	/// If a player was holding the item, the owner plays an animation chosen by its pose and by
	/// which hand has a child. When several conditions hold, each one calls PlayAnim in turn.
	/// </summary>
	public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		uiController.isDraging = true;
		rb.constraints = RigidbodyConstraints2D.FreezeAll;
		rb.simulated = true;
		col.enabled = false;
		isJump = false;
		// Also cuts short a Jump bounce or the endless float bob from TriggerEnter. isJump was
		// reset just above, so the next landing can bounce again.
		transform.DOKill();
		// The drop handler only sets a new target, so the previous one must be cleared here or the
		// item would snap back to it.
		nowCollider = null;
		Util.PlaySoundName("Drag1", 1f);
		base.transform.localEulerAngles = Vector3.zero;
		// StopMove puts the layer back to UI when the item lands through a trigger.
		base.gameObject.layer = LayerMask.NameToLayer("DragLayer");
		if (state == "get")
		{
			if (owner.state == "sit")
			{
				if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
				{
					owner.modelSpine.PlayAnim(14);
				}
				if (owner.handL.childCount == 1)
				{
					owner.modelSpine.PlayAnim(15);
				}
				if (owner.handR.childCount == 1)
				{
					owner.modelSpine.PlayAnim(16);
				}
			}
			else
			{
				if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
				{
					owner.modelSpine.PlayAnim(19);
				}
				if (owner.handL.childCount == 1)
				{
					owner.modelSpine.PlayAnim(11);
				}
				if (owner.handR.childCount == 1)
				{
					owner.modelSpine.PlayAnim(12);
				}
			}
		}
		// Cleared after the owner animation has been chosen, because that choice reads state.
		// owner itself is left as it was.
		state = null;
		if (base.transform.Find("s"))
		{
			base.transform.Find("s").gameObject.SetActive(false);
		}
		if (base.transform.Find("sp"))
		{
			base.transform.Find("sp").gameObject.SetActive(false);
		}
		if (base.transform.Find("sw"))
		{
			base.transform.Find("sw").gameObject.SetActive(false);
		}
		// dragEffect stays visible until OnEndDragAction stops its particles and hides it again.
		if (base.transform.Find("dragEffect"))
		{
			base.transform.Find("dragEffect").gameObject.SetActive(true);
		}
		if (base.transform.Find("pao"))
		{
			base.transform.Find("pao").gameObject.SetActive(false);
		}
		
		// Ends any pour, eat or machine sound that was still playing when the item was picked up
		// again.
		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		// Stops the coroutine stored in ie and runs its callback immediately, so the work that
		// coroutine would have finished is applied before the new drag.
		if (ie != null || ieCallBack != null)
		{
			StopCoroutine(ie);
			if (ieCallBack != null)
			{
				ieCallBack();
			}
		}
		// On each drag start of an item whose starting parent is CoffeeRoom, that room's first
		// child is cloned back into the room.
		if (preParent.name == "CoffeeRoom")
		{
			Object.Instantiate(preParent.GetChild(0).gameObject, preParent);
		}
		// Undoes the rotation and offsets that the ToolRoom and hand drop paths give the "1" child
		// or first child of the 102 items.
		if (base.transform.name == "102_3")
		{
			base.transform.GetChild(0).DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f);
		}
		if (base.transform.name == "102" || base.transform.name == "102_1")
		{
			base.transform.Find("1").DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f);
			if (base.transform.name == "102")
			{
				base.transform.Find("1").localPosition = new Vector3(2f, 0f, 0f);
			}
			else
			{
				base.transform.Find("1").localPosition = new Vector3(0f, 0f, 0f);
			}
		}
	}

	/// <summary>
	/// No work per frame. Hover and drop receive their collider arrays from UGUIDrag.
	/// </summary>
	public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
	}

	/// <summary>
	/// Looks at each collider currently under the dragged item. Item 32 over SaoMiao shows its red
	/// child. Items 107, 109, 110 and 128 over zhuzhu fade in water1 once. Items whose names start
	/// with 97 or 98, and items 118 and 119, start a pour coroutine over FenRoom or FenRoom1. Each
	/// branch that starts a coroutine returns at once, so the colliders that come later in the
	/// array are not looked at.
	/// </summary>
	public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
	{
		for (int i = 0; i < colls.Length; i++)
		{
			// A collider destroyed in Unity compares as false, so it is skipped.
			if (colls[i] && colls[i].transform.parent.gameObject)
			{
				if (base.transform.name == "32" && colls[i].transform.name == "SaoMiao")
				{
					base.transform.Find("red").gameObject.SetActive(true);
					// The sound and the one-second cooldown start only when the flag is clear.
					// While it is set, the loop keeps going past this collider.
					if (!IsSaoMiao)
					{
						Util.PlaySoundName("Retail scanner1", 1f);
						IsSaoMiao = true;
						StartCoroutine(delayTouch());
						return;
					}
				}
				// The activeSelf test on water1 makes the fade-in happen once per fill rather than
				// on every hover frame.
				if ((base.transform.name == "107" || base.transform.name == "109" || base.transform.name == "110" || base.transform.name == "128") && !base.transform.Find("water1").gameObject.activeSelf && colls[i].transform.name == "zhuzhu")
				{
					base.transform.Find("water1").gameObject.SetActive(true);
					base.transform.Find("water1").GetComponent<Image>().DOFade(1f, 2f);
				}
				// The length check guards Substring. For example, "97_2" gives "97" and matches,
				// while a name such as "9" is skipped without throwing.
				if ((base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "97") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "98") || base.transform.name == "118" || base.transform.name == "119")
				{
					if (colls[i].transform.name == "FenRoom")
					{
						// The return right after StartCoroutine ends the loop, so i keeps its
						// value while the local coroutine reads colls[i].
						StartCoroutine(Delay());
						return;
						// Runs the pour. It locks the item and the FenRoom collider, tilts the
						// item 45 degrees above the room and plays the pour sound. It shows the
						// room child that matches the item (2 for 97 items, 1 for 98 items, 3 for
						// 118, 4 for 119) and hides and fades out the other three. After two
						// seconds it stops the sound, levels the item and gives back physics and
						// dragging.
						IEnumerator Delay()
						{
							// Clears the global dragging flag here, because the pour takes control
							// of the item while the pointer may still be down.
							uiController.isDraging = false;
							drag.enabled = false;
							colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
							base.transform.SetParent(cont);
							// World offset that places the item up and to the right of the room
							// while it pours. The item is later moved to the 0.8 offset so it ends
							// up beside the room.
							base.transform.position = colls[i].transform.position + new Vector3(0.2f, 0.7f, 0f);
							base.transform.DOLocalRotate(new Vector3(0f, 0f, 45f), 0.3f);
							Util.PlayMusic("Pour Cereal", delegate (string str)
							{
								currentSound = str;
							});
							if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "97")
							{
								colls[i].transform.parent.Find("room").Find("2").gameObject.SetActive(true);
								colls[i].transform.parent.Find("room").Find("2").GetComponent<Image>().DOFade(1f, 2f);
								colls[i].transform.parent.Find("room").Find("1").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("1").GetComponent<Image>().DOFade(0f, 2f);
								colls[i].transform.parent.Find("room").Find("3").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("3").GetComponent<Image>().DOFade(0f, 2f);
								colls[i].transform.parent.Find("room").Find("4").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("4").GetComponent<Image>().DOFade(0f, 2f);
							}
							if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "98")
							{
								colls[i].transform.parent.Find("room").Find("1").gameObject.SetActive(true);
								colls[i].transform.parent.Find("room").Find("1").GetComponent<Image>().DOFade(1f, 2f);
								colls[i].transform.parent.Find("room").Find("2").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("2").GetComponent<Image>().DOFade(0f, 2f);
								colls[i].transform.parent.Find("room").Find("3").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("3").GetComponent<Image>().DOFade(0f, 2f);
								colls[i].transform.parent.Find("room").Find("4").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("4").GetComponent<Image>().DOFade(0f, 2f);
							}

							if (base.transform.name == "118")
							{
								colls[i].transform.parent.Find("room").Find("3").gameObject.SetActive(true);
								colls[i].transform.parent.Find("room").Find("3").GetComponent<Image>().DOFade(1f, 2f);
								colls[i].transform.parent.Find("room").Find("2").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("2").GetComponent<Image>().DOFade(0f, 2f);
								colls[i].transform.parent.Find("room").Find("1").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("1").GetComponent<Image>().DOFade(0f, 2f);
								colls[i].transform.parent.Find("room").Find("4").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("4").GetComponent<Image>().DOFade(0f, 2f);
							}
							if (base.transform.name == "119")
							{
								colls[i].transform.parent.Find("room").Find("4").gameObject.SetActive(true);
								colls[i].transform.parent.Find("room").Find("4").GetComponent<Image>().DOFade(1f, 2f);
								colls[i].transform.parent.Find("room").Find("2").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("2").GetComponent<Image>().DOFade(0f, 2f);
								colls[i].transform.parent.Find("room").Find("1").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("1").GetComponent<Image>().DOFade(0f, 2f);
								colls[i].transform.parent.Find("room").Find("3").gameObject.SetActive(false);
								colls[i].transform.parent.Find("room").Find("3").GetComponent<Image>().DOFade(0f, 2f);
							}
							// Matches the two-second fades started above, so the room has finished
							// changing before the item is released.
							yield return new WaitForSeconds(2f);
							if (!string.IsNullOrEmpty(currentSound))
							{
								AudioManager.Instance.StopMusicByGUID(currentSound);
								currentSound = null;
							}
							base.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.3f);
							base.transform.position = colls[i].transform.position + new Vector3(0.8f, 0.7f, 0f);
							colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
							// With constraints cleared and the collider on again, the item falls
							// under physics from where it was left.
							rb.constraints = RigidbodyConstraints2D.None;
							rb.simulated = true;
							col.enabled = true;
							image.raycastTarget = true;
							drag.enabled = true;
							base.transform.localScale = Vector3.one;
							Util.PlaySoundName("Drag2", 1f);
						}
					}
				}
				if ((base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "97") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "98") || base.transform.name == "118" || base.transform.name == "119")
				{
					if (colls[i].transform.name == "FenRoom1")
					{
						// Uses the same lock, tilt and sound as the FenRoom pour. Here the room
						// children are switched only after the wait, and one child at a time
						// across six slots.
						StartCoroutine(Delay1());
						return;
						IEnumerator Delay1()
						{
							uiController.isDraging = false;
							drag.enabled = false;
							colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
							base.transform.SetParent(cont);
							base.transform.position = colls[i].transform.position + new Vector3(0.2f, 0.7f, 0f);
							base.transform.DOLocalRotate(new Vector3(0f, 0f, 45f), 0.3f);
							Util.PlayMusic("Pour Cereal", delegate (string str)
							{
								currentSound = str;
							});
							yield return new WaitForSeconds(2f);
							if (!string.IsNullOrEmpty(currentSound))
							{
								AudioManager.Instance.StopMusicByGUID(currentSound);
								currentSound = null;
							}
							base.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.3f);
							base.transform.position = colls[i].transform.position + new Vector3(0.8f, 0.7f, 0f);
							// Reads the first six children of each of room's groups 1 to 4 by
							// index. Each group needs at least six children, or GetChild throws.
							for (int icc = 0; icc < 6; icc++)
							{
								if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "97")
								{
									colls[i].transform.parent.Find("room").Find("2").GetChild(icc).gameObject.SetActive(true);
									colls[i].transform.parent.Find("room").Find("2").GetChild(icc).GetComponent<Image>().DOFade(1f, 2f);
									colls[i].transform.parent.Find("room").Find("1").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("1").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
									colls[i].transform.parent.Find("room").Find("3").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("3").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
									colls[i].transform.parent.Find("room").Find("4").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("4").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
								}
								if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "98")
								{
									colls[i].transform.parent.Find("room").Find("1").GetChild(icc).gameObject.SetActive(true);
									colls[i].transform.parent.Find("room").Find("1").GetChild(icc).GetComponent<Image>().DOFade(1f, 2f);
									colls[i].transform.parent.Find("room").Find("2").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("2").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
									colls[i].transform.parent.Find("room").Find("3").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("3").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
									colls[i].transform.parent.Find("room").Find("4").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("4").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
								}

								if (base.transform.name == "118")
								{
									colls[i].transform.parent.Find("room").Find("3").GetChild(icc).gameObject.SetActive(true);
									colls[i].transform.parent.Find("room").Find("3").GetChild(icc).GetComponent<Image>().DOFade(1f, 2f);
									colls[i].transform.parent.Find("room").Find("2").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("2").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
									colls[i].transform.parent.Find("room").Find("1").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("1").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
									colls[i].transform.parent.Find("room").Find("4").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("4").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
								}
								if (base.transform.name == "119")
								{
									colls[i].transform.parent.Find("room").Find("4").GetChild(icc).gameObject.SetActive(true);
									colls[i].transform.parent.Find("room").Find("4").GetChild(icc).GetComponent<Image>().DOFade(1f, 2f);
									colls[i].transform.parent.Find("room").Find("2").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("2").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
									colls[i].transform.parent.Find("room").Find("1").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("1").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
									colls[i].transform.parent.Find("room").Find("3").GetChild(icc).gameObject.SetActive(false);
									colls[i].transform.parent.Find("room").Find("3").GetChild(icc).GetComponent<Image>().DOFade(0f, 2f);
								}
							}

							colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
							rb.constraints = RigidbodyConstraints2D.None;
							rb.simulated = true;
							col.enabled = true;
							image.raycastTarget = true;
							drag.enabled = true;
							base.transform.localScale = Vector3.one;
							Util.PlaySoundName("Drag2", 1f);
						}
					}
				}
			}
		}
		// One-second cooldown for the scanner sound. Hovering again before it ends shows red but
		// plays no sound.
		IEnumerator delayTouch()
		{
			yield return new WaitForSeconds(1f);
			IsSaoMiao = false;
		}
	}

	/// <summary>
	/// Runs when the pointer leaves every collider. It stops any sound started while hovering and
	/// hides the pDrop and Smoke effects and item 32's red marker.
	/// </summary>
	public override void OnHoverColliderOutAction(UGUIDrag aDrag)
	{
		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		if (base.transform.Find("pDrop"))
		{
			base.transform.Find("pDrop").gameObject.SetActive(false);
		}
		if (base.transform.Find("Smoke"))
		{
			base.transform.Find("Smoke").gameObject.SetActive(false);
		}
		if (base.transform.name == "32")
		{
			base.transform.Find("red").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs at drop time on the colliders under the item, in array order. The first collider that
	/// matches a rule decides the outcome and returns. Several rules only set nowCollider, which
	/// OnEndDragAction then uses as the new parent. The others start coroutines that carry on after
	/// the drop. A rule that finds its slot occupied also returns, so nowCollider stays null and
	/// the item falls loose into cont.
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
			if (!colls[i] || !colls[i].transform.parent.gameObject)
			{
				continue;
			}
			// Drop into a player's hand. This needs canHand and a collider named HandL or HandR.
			if (canHand && (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR"))
			{
				if (base.transform.name == "102" || base.transform.name == "102_1")
				{
					if (colls[i].transform.name == "HandL")
					{
						// Turns and offsets the "1" child of 102 items to fit the left hand.
						// Owners whose Anim child has a KidSpine use a different vertical offset.
						base.transform.Find("1").DOLocalRotate(new Vector3(0f, 0f, -90f), 0.1f);
						base.transform.Find("1").localPosition = new Vector3(-20f, -10f, 0f);
						if (colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
						{
							base.transform.Find("1").localPosition = new Vector3(-20f, -1f, 0f);
						}
					}
				}
				if (base.transform.name == "102" || base.transform.name == "102_1")
				{
					if (colls[i].transform.name == "HandR")
					{
						base.transform.Find("1").DOLocalRotate(new Vector3(180f, 0f, 90f), 0.1f);
						base.transform.Find("1").localPosition = new Vector3(20f, -10f, 0f);
						if (colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
						{
							base.transform.Find("1").localPosition = new Vector3(-20f, -1f, 0f);
							base.transform.Find("1").localPosition = new Vector3(33f, -10f, 0f);
						}
					}
				}
				DragToolPlayer component = colls[i].transform.parent.GetComponent<DragToolPlayer>();
				// A hand holds one item. Any item already in it is moved to cont, and its DragTool
				// or DragToolDeco is reset to loose physics with no owner or target, so the new
				// item takes its place.
				if (colls[i].transform.childCount == 1)
				{
					Transform child = colls[i].transform.GetChild(0);
					child.SetParent(cont);
					if (child.GetComponent<DragTool>())
					{
						DragTool tool = child.GetComponent<DragTool>();
						tool.rb.constraints = RigidbodyConstraints2D.None;
						tool.col.enabled = true;
						tool.rb.simulated = true;
						tool.state = null;
						tool.owner = null;
						tool.nowCollider = null;
					}
					else if (child.GetComponent<DragToolDeco>())
					{
						DragToolDeco deco = child.GetComponent<DragToolDeco>();
						deco.rb.constraints = RigidbodyConstraints2D.None;
						deco.col.enabled = true;
						deco.rb.simulated = true;
						deco.state = null;
						deco.owner = null;
						deco.NowCollider = null;
					}
				}
				// The hand becomes the parent at drag end. state "get" and owner let the next
				// OnBeginDragAction play the release animation for this owner.
				nowCollider = colls[i].transform;
				state = "get";
				component.getObj = base.transform;
				owner = component;
				// The animation depends on pose and on whether the other hand is empty. This item
				// is not parented yet, so only earlier holdings count. For example, a sitting
				// owner with an item already in HandR plays 17 when this one goes into HandL, and
				// 15 if HandR is empty.
				if (component.state == "sit")
				{
					if (colls[i].transform.name == "HandL")
					{
						if (component.handR.childCount == 0)
						{
							component.modelSpine.PlayAnim(15);
						}
						else
						{
							component.modelSpine.PlayAnim(17);
						}
					}
					else if (component.handL.childCount == 0)
					{
						component.modelSpine.PlayAnim(16);
					}
					else
					{
						component.modelSpine.PlayAnim(17);
					}
				}
				else if (colls[i].transform.name == "HandL")
				{
					if (component.handR.childCount == 0)
					{
						component.modelSpine.PlayAnim(11);
					}
					else
					{
						component.modelSpine.PlayAnim(13);
					}
				}
				else if (component.handL.childCount == 0)
				{
					component.modelSpine.PlayAnim(12);
				}
				else
				{
					component.modelSpine.PlayAnim(13);
				}
				return;
			}
			// Feeding. An item that can be eaten or drunk is dropped on a player's Head.
			if ((canEat || canDrink) && colls[i].transform.name == "Head")
			{
				// Scans the water children for the first active one. For example, with three
				// children all inactive, num reaches 3 and the drop is ignored, so an empty
				// container feeds nothing and falls loose.
				if (base.transform.Find("water"))
				{
					int num;
					for (num = 0; num < base.transform.Find("water").childCount && !base.transform.Find("water").GetChild(num).gameObject.activeSelf; num++)
					{
					}
					if (num == base.transform.Find("water").childCount)
					{
						return;
					}
				}
				// Lines up to the first yield run inside this call, before OnEndDragAction. That
				// is why nowCollider and isMiddle are already set when the item is reparented.
				StartCoroutine(Delay());
				return;
				IEnumerator Delay()
				{
					// Locks the item, the Head collider and the player's dragging for the whole
					// feeding sequence.
					image.raycastTarget = false;
					nowCollider = colls[i].transform;
					// With isMiddle false, OnEndDragAction keeps the position set below instead of
					// zeroing it under the Head.
					isMiddle = false;
					colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
					DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
					player.drag.enabled = false;
					player.isLocked = true;
					// Offset from the item's pivot to its pos child, so that pos lands on the
					// mouth point. For example, item at (1,1) and pos at (1,0.8) give (0,0.2). A
					// sitting non-baby owner lowers this by 0.15 to (0,0.05), and a BabySpine
					// owner raises it by 0.18.
					Vector3 zero = Vector3.zero;
					if (base.transform.Find("pos"))
					{
						zero = base.transform.position - base.transform.Find("pos").position;
					}
					if (player.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
					{
						zero += new Vector3(0f, -0.15f, 0f);
					}
					if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
					{
						zero += new Vector3(0f, 0.18f, 0f);
					}
					base.transform.position = colls[i].transform.position + zero;
					rb.simulated = false;
					col.enabled = false;
					drag.enabled = false;
					player.PlayEatAnim(true);
					if (canEat)
					{
						// Items with no water child, and not in the listed names, play the eating
						// sound. Water items and the listed names play the drinking sound.
						if (!base.transform.Find("water") && base.transform.name != "91" && base.transform.name != "91_1" && base.transform.name != "92" && base.transform.name != "92_1" && base.transform.name != "93" && base.transform.name != "93_1" && base.transform.name != "27" && base.transform.name != "27_1" && base.transform.name != "27_2" && base.transform.name != "27_3" && base.transform.name != "27_4" && base.transform.name != "27_5")
						{
							Util.PlayMusic("eat_cream", delegate (string str)
							{
								currentSound = str;
							});
						}
						else
						{
							Util.PlayMusic("Drink2", delegate (string str)
							{
								currentSound = str;
							});
						}
						if (base.transform.Find("water"))
						{
							// Empties each active water layer. Its 2-second fade starts, then the
							// loop waits one second and hides it. Three full layers take about
							// three seconds.
							for (int iData = 0; iData < base.transform.Find("water").childCount; iData++)
							{
								if (base.transform.Find("water").GetChild(iData).gameObject.activeSelf)
								{
									base.transform.Find("water").GetChild(iData).GetComponent<Image>().DOFade(0f, 2f);
									yield return new WaitForSeconds(1f);
									base.transform.Find("water").GetChild(iData).gameObject.SetActive(false);
								}
							}
						}
						else
						{
							// A solid item shrinks to nothing. Its saved flag is then cleared, so
							// Start will not restore it on the next load.
							base.transform.DOScale(0f, 2f).OnComplete(delegate
							{
								SQLite.Instance.SetValue(uiController.AppId, base.transform.name + "_drag", value: false);
							});
						}
					}
					else
					{
						Util.PlayMusic("Drink2", delegate (string str)
						{
							currentSound = str;
						});
						// Pure drinks empty only the first water layer, and only if it is still
						// full.
						if (base.transform.Find("water") && base.transform.Find("water").GetChild(0).gameObject.activeSelf)
						{
							base.transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(0f, 2f);
							yield return new WaitForSeconds(2f);
							base.transform.Find("water").GetChild(0).gameObject.SetActive(false);
						}
					}
					// The extra two seconds cover the shrink tween for eaten items and give drinks
					// without water a matching feeding time.
					if (canEat || (canDrink && !base.transform.Find("water")))
					{
						yield return new WaitForSeconds(2f);
					}
					player.PlayEatAnim(false);
					if (!string.IsNullOrEmpty(currentSound))
					{
						AudioManager.Instance.StopMusicByGUID(currentSound);
						currentSound = null;
					}
					// Chooses the reaction. Plain edible items not taken from the listed rooms or
					// shelves show emoji 1 for two seconds. Items with Jiao show 1 when Jiao is
					// hidden and 11 when it is shown. Items with Change show 1 when State1 or
					// State2 is active and 11 otherwise.
					if (preParent.name != "CoffeeRoom" && preParent.name != "Outside" && canEat && !base.transform.Find("Jiao") && !base.transform.Find("Change") && preParent.name != "First" && preParent.name != "Second" && preParent.name != "Third" && preParent.name != "Shelf1")
					{
						player.PlayEmoji(1, true);
						yield return new WaitForSeconds(2f);
						player.PlayEmoji(0);
					}
					else if (base.transform.Find("Jiao"))
					{
						if (!base.transform.Find("Jiao").gameObject.activeSelf)
						{
							player.PlayEmoji(1, true);
							yield return new WaitForSeconds(2f);
							player.PlayEmoji(0);
						}
						else
						{
							player.PlayEmoji(11, true);
							yield return new WaitForSeconds(2f);
							player.PlayEmoji(0);
						}
					}
					else if (base.transform.Find("Change"))
					{
						if (base.transform.Find("State1").gameObject.activeSelf || base.transform.Find("State2").gameObject.activeSelf)
						{
							player.PlayEmoji(1, true);
							yield return new WaitForSeconds(2f);
							player.PlayEmoji(0);
						}
						else
						{
							player.PlayEmoji(11, true);
							yield return new WaitForSeconds(2f);
							player.PlayEmoji(0);
						}
					}
					// Unlocks the player, the item's raycasts and the Head collider, so feeding
					// can happen again.
					player.drag.enabled = true;
					player.isLocked = false;
					image.raycastTarget = true;
					colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
					// Solid eaten items not from CoffeeRoom respawn after ten seconds. Each goes
					// back to its starting parent and local position at full scale, frozen, with
					// its Jiao, Change and bread parts reset to their first state.
					if (canEat && !base.transform.Find("water") && preParent.name != "CoffeeRoom")
					{
						yield return new WaitForSeconds(10f);
						base.transform.SetParent(base.transform.GetComponent<DragToolLevel47>().preParent);
						base.transform.localPosition = base.transform.GetComponent<DragToolLevel47>().preLocalPositon;
						base.transform.localScale = Vector3.one;
						base.transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
						drag.enabled = true;
						if (base.transform.Find("Jiao"))
						{
							base.transform.Find("Jiao").gameObject.SetActive(false);
						}
						if (base.transform.Find("Change"))
						{
							for (int iChange = 0; iChange < base.transform.Find("Change").childCount; iChange++)
							{
								base.transform.Find("Change").GetChild(iChange).gameObject.SetActive(false);
								base.transform.Find("Change").GetChild(iChange).GetChild(0).gameObject.SetActive(false);
							}
							base.transform.GetChild(0).gameObject.SetActive(true);
							base.transform.Find("State1").gameObject.SetActive(true);
							base.transform.Find("State2").gameObject.SetActive(false);
							base.transform.Find("State3").gameObject.SetActive(false);
						}
						if (base.transform.name == "10" || base.transform.name == "10_1" || base.transform.name == "10_2")
						{
							base.transform.GetChild(0).gameObject.SetActive(true);
							base.transform.GetChild(1).gameObject.SetActive(false);
						}
						yield break;
					}
					// Every other item is released from the Head. It is placed in cont, kept
					// kinematic and unsimulated for one frame by yield return 0, then made dynamic
					// so it falls from there.
					drag.enabled = true;
					base.transform.SetParent(cont.transform);
					base.transform.SetSiblingIndex(-1);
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
					Util.PlaySoundName("Drag2", 1f);
					// Item 11 fills its first water layer again ten seconds after being drunk.
					if (base.transform.name == "11")
					{
						yield return new WaitForSeconds(10f);
						base.transform.Find("water").GetChild(0).gameObject.SetActive(true);
						base.transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2f);
					}
					if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "27")
					{
						if (preParent.name != "First" && preParent.name != "Second" && preParent.name != "Third" && preParent.name != "Shelf1")
						{
							player.PlayEmoji(1, true);
							yield return new WaitForSeconds(2f);
							player.PlayEmoji(0);
						}
					}
				}
			}
			// Toasting. A 10 item whose 1_1 child is still hidden goes into an empty BreadRoom.
			// The room's parent shakes for two seconds while 1_1 fades in, and the active 1_1
			// stops the same piece being toasted twice.
			if ((base.transform.name == "10" || base.transform.name == "10_1" || base.transform.name == "10_2") && !base.transform.Find("1_1").gameObject.activeSelf && colls[i].transform.name == "BreadRoom")
			{
				// An occupied BreadRoom returns instead of continuing, so the colliders after it
				// are not tried either.
				if (colls[i].transform.childCount != 0)
				{
					return;
				}
				nowCollider = colls[i].transform;
				drag.enabled = false;
				colls[i].transform.parent.DOShakePosition(2f, 5f);
				base.transform.Find("1_1").gameObject.SetActive(true);
				base.transform.Find("1_1").GetComponent<Image>().DOFade(1f, 2f);
				StartCoroutine(Delay4());
				return;
				// Shows Hot and plays the machine sound for two seconds, then plays Ding, moves
				// the item 28 units up and lets it be dragged again.
				IEnumerator Delay4()
				{
					Util.PlayMusic("bake machine", delegate (string str)
					{
						currentSound = str;
					});
					colls[i].transform.parent.Find("Hot").gameObject.SetActive(true);
					yield return new WaitForSeconds(2f);
					colls[i].transform.parent.Find("Hot").gameObject.SetActive(false);
					if (!string.IsNullOrEmpty(currentSound))
					{
						AudioManager.Instance.StopMusicByGUID(currentSound);
						currentSound = null;
					}
					Util.PlaySoundName("Ding", 1f);
					base.transform.DOLocalMoveY(28f, 0.5f).SetRelative(isRelative: true).SetEase(Ease.InOutSine)
						.SetLoops(0, LoopType.Yoyo);
					drag.enabled = true;
				}
			}
			// Brewing. An item whose name starts with 13 goes into an empty CupRoom. It stays
			// parented there while zhu shows and its first water layer fades in for two seconds.
			if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "13" && colls[i].transform.name == "CupRoom")
			{
				if (colls[i].transform.childCount != 0)
				{
					return;
				}
				nowCollider = colls[i].transform;
				StartCoroutine(Delay7());
				return;
				IEnumerator Delay7()
				{
					string @string = "coffee machine";
					Util.PlayMusic(@string, delegate (string str)
					{
						currentSound = str;
					});
					colls[i].transform.parent.Find("zhu").gameObject.SetActive(true);
					transform.Find("water").GetChild(0).gameObject.SetActive(value: true);
					transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2f);
					drag.enabled = false;
					yield return new WaitForSeconds(2f);
					if (!string.IsNullOrEmpty(currentSound))
					{
						AudioManager.Instance.StopMusicByGUID(currentSound);
						currentSound = null;
					}
					drag.enabled = true;
					colls[i].transform.parent.Find("zhu").gameObject.SetActive(value: false);
				}
			}
			// Any item dropped on trash is disabled and shrinks away. Its saved flag is cleared
			// once the shrink is done, so it is not restored on load.
			if (colls[i].transform.name == "trash")
			{
				Util.PlaySoundName("Open trash bin", 1f);
				nowCollider = colls[i].transform;
				drag.enabled = false;
				GetComponent<Image>().raycastTarget = false;
				transform.DOScale(0f, 2f).OnComplete(delegate
				{
					SQLite.Instance.SetValue(uiController.AppId, base.transform.name + "_drag", value: false);
				});
				return;
			}
			// Cups (names starting with 13) may rest on an empty plate.
			if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "13" && colls[i].transform.name == "plate")
			{
				if (colls[i].transform.childCount != 0)
				{
					return;
				}
				nowCollider = colls[i].transform;
				return;
			}
			else if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "35" && colls[i].transform.name == "CardRoom")
			{
				if (colls[i].transform.childCount != 0)
				{
					return;
				}
				Util.PlaySoundName("Credit Card Insert In Machine", 1f);
				nowCollider = colls[i].transform;
				base.transform.GetChild(0).DOLocalRotate(new Vector3(0f, 0f, 0f), 0.1f);
				GameObject gameObject = Object.Instantiate(colls[i].transform.parent.Find("TicketRoom").Find("34").gameObject, colls[i].transform.parent.Find("TicketRoom"));
				gameObject.GetComponent<Image>().raycastTarget = true;
				gameObject.transform.DOLocalMoveY(50f, 0.5f).SetRelative(isRelative: true).SetEase(Ease.InOutSine)
					.SetLoops(0, LoopType.Yoyo);
				return;
			}
			else if (colls[i].transform.name == "bag" && base.transform.name != "47" && base.transform.name != "47_1" && base.transform.name != "47_2")
			{
				nowCollider = colls[i].transform;
				return;
			}
			else if ((canEat || canDrink) && colls[i].transform.name == "plate1")
			{
				nowCollider = colls[i].transform;
				return;
			}
			else if ((canEat || canDrink) && colls[i].transform.name == "plate2")
			{
				nowCollider = colls[i].transform;
				return;
			}
			else if (canEat && colls[i].transform.name == "plate3")
			{
				nowCollider = colls[i].transform;
				return;
			}
			else if (canEat && colls[i].transform.name == "plate5")
			{
				nowCollider = colls[i].transform;
				return;
			}
			else if (base.transform.name.Length >= 3 && base.transform.name.Substring(0, 3) == "102" && colls[i].transform.name.Length >= 8 && colls[i].transform.name.Substring(0, 8) == "ToolRoom")
			{
				if (colls[i].transform.childCount != 0)
				{
					return;
				}
				nowCollider = colls[i].transform;
				if (base.transform.name == "102_3")
				{
					base.transform.GetChild(0).DOLocalRotate(new Vector3(0f, 0f, 60f), 0.1f);
				}
				return;
			}
			else if (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "46" || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "50") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "58") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "60") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "62") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "68") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "69") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "70") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "71") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "72") || (base.transform.name.Length >= 2 && base.transform.name.Substring(0, 2) == "73") || base.transform.name == "64" || base.transform.Find("Change"))
			{
				if (colls[i].transform.name == "WaveRoom" || colls[i].transform.name == "MianRoom")
				{
					if (colls[i].transform.childCount != 0)
					{
						return;
					}
					nowCollider = colls[i].transform;
					return;
				}
			}
			// Dropping back on the starting parent makes it the target. OnEndDragAction then puts
			// back the recorded starting local position.
			if (colls[i].transform == preParent)
			{
				nowCollider = preParent;
				if (base.transform.Find("MianRoom"))
				{
					rb.simulated = true;
				}
				if (base.transform.name == "130")
				{
					GetComponent<Rigidbody2D>().simulated = true;
				}
				return;
			}
		}
	}

	/// <summary>
	/// Ends a drag. With a target, the item is parented under it and centred when isMiddle is set,
	/// then trigger effects are checked and positions saved. Without a target, it falls loose in
	/// cont and is clamped between uiController's checkL and checkR. Finally the target is cleared
	/// and isMiddle is set back to true, so the feeding path's false lasts for one drop only.
	/// </summary>
	public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		SendEvt();
		MainAppUtil.Instance.CheckRateUs();
		uiController.isDraging = false;
		// Simulation is off while the item is placed under a target. The no-target branch turns it
		// back on.
		rb.simulated = false;
		if (nowCollider != null)
		{
			base.transform.SetParent(nowCollider);
			if (isMiddle)
			{
				base.transform.localPosition = Vector3.zero;
				// A held item is shifted by the negative of its pos_1 offset so that pos_1 sits on
				// the hand point. For example, pos_1 at (10,-5) gives a local position of (-10,5).
				if (state == "get" && base.transform.Find("pos_1"))
				{
					base.transform.localPosition += new Vector3(0f - base.transform.Find("pos_1").localPosition.x, 0f - base.transform.Find("pos_1").localPosition.y, 0f);
				}
			}
			if (nowCollider == preParent)
			{
				base.transform.localPosition = base.transform.GetComponent<DragToolLevel47>().preLocalPositon;
			}
			CheckTriggerEvent();
			SaveChildrenPosition();
		}
		else
		{
			base.transform.SetParent(cont);
			base.transform.SetSiblingIndex(-2);
			rb.simulated = true;
			col.enabled = true;
			// Loose items, including their physics children, may fall and slide but do not spin.
			Rigidbody2D[] componentsInChildren = base.transform.GetComponentsInChildren<Rigidbody2D>();
			foreach (Rigidbody2D rigidbody2D in componentsInChildren)
			{
				rigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
			}
			// Horizontal clamp. For example, with checkL at x = -5 an item released at -6 is moved
			// to -5, and y and z stay as they were.
			if (base.transform.position.x < uiController.checkL.position.x)
			{
				base.transform.position = new Vector3(uiController.checkL.position.x, base.transform.position.y, base.transform.position.z);
			}
			if (base.transform.position.x > uiController.checkR.position.x)
			{
				base.transform.position = new Vector3(uiController.checkR.position.x, base.transform.position.y, base.transform.position.z);
			}
		}
		if (base.transform.Find("dragEffect"))
		{
			if (base.transform.GetComponentInChildren<Particle2DUGUI>())
			{
				base.transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
			}
			base.transform.Find("dragEffect").gameObject.SetActive(false);
		}
		if (base.transform.name == "32")
		{
			base.transform.Find("red").gameObject.SetActive(false);
		}
		// Cleared last, because CheckTriggerEvent and SaveChildrenPosition above still run with
		// the item under its new parent.
		nowCollider = null;
		isMiddle = true;
	}

	/// <summary>
	/// Handles a trigger the falling item hits. An accepted layer parents it to the trigger's
	/// parent, runs trigger effects, stops it, bounces it and saves positions. A rejected layer
	/// "99" makes it float. Any other rejected layer leaves it falling.
	/// </summary>
	public override void TriggerEnter(Transform tran, string colLayer)
	{
		if (!CheckLayerRight(colLayer))
		{
			if (colLayer == "99")
			{
				// Floating: the item stops and shows the water effect, and it gets an sw child. An
				// existing sw is reused, otherwise one is cloned from uiController.
				base.transform.SetParent(tran.parent);
				StopMove();
				uiController.ShowWaterEffect(base.transform);
				if (base.transform.Find("sw"))
				{
					base.transform.Find("sw").gameObject.SetActive(value: true);
				}
				else
				{
					GameObject obj = Object.Instantiate(uiController.transform.Find("sw").gameObject);
					obj.gameObject.name = "sw";
					obj.transform.SetParent(base.transform);
					obj.transform.localScale = Vector3.one;
					obj.transform.localEulerAngles = Vector3.zero;
					obj.transform.localPosition = Vector3.zero;
					obj.gameObject.SetActive(value: true);
					// Sizes the sw overlay from the item's rect. A 100 by 60 item gives child "1"
					// a width of 120 and a height of 30, and "line" a width of 110.
					obj.transform.Find("1").GetComponent<RectTransform>()
						.SetWidth(GetComponent<RectTransform>().rect.width + 20f);
					obj.transform.Find("1").GetComponent<RectTransform>()
						.SetHeight(GetComponent<RectTransform>().rect.height / 2f);
					obj.transform.Find("line").GetComponent<RectTransform>()
						.SetWidth(GetComponent<RectTransform>().rect.width + 10f);
				}
				// Bobs 20 units down and back every two seconds with no end (-1 loops), until
				// OnBeginDragAction kills the tween.
				base.transform.DOLocalMoveY(-20f, 2f).SetRelative(isRelative: true).SetEase(Ease.InOutSine)
					.SetLoops(-1, LoopType.Yoyo);
				return;
			}
		}
		else
		{
			base.transform.SetParent(tran.parent);
			CheckTriggerEvent(tran);
			StopMove();
			Jump();
			SaveChildrenPosition();
		}
	}

	/// <summary>
	/// Brings a falling item to rest. It goes back to the UI layer with zero velocity, fully
	/// frozen, with its collider off, and the s child is shown.
	/// </summary>
	public override void StopMove()
	{
		Util.PlaySoundName("Drag2", 1f);
		base.gameObject.layer = LayerMask.NameToLayer("UI");
		rb.velocity = Vector3.zero;
		rb.constraints = RigidbodyConstraints2D.FreezeAll;
		col.enabled = false;
		if (base.transform.Find("s"))
		{
			base.transform.Find("s").gameObject.SetActive(value: true);
		}
	}

	/// <summary>
	/// Lands the item with a short bounce: 45 up, 45 down, 15 up, 15 down, over 0.65 seconds, which
	/// brings it back to the same height. The collider comes back only when the last step
	/// completes.
	/// </summary>
	private void Jump()
	{
		if (!isJump)
		{
			// Lifts items that fell below y -4.6 to -4.5 in world space. Items directly in cont
			// are also kept at or above local y -400.
			if (base.transform.position.y < -4.6)
			{
				base.transform.SetPosY(-4.5f);
			}
			if (base.transform.parent == cont && base.transform.localPosition.y < -400f)
			{
				base.transform.SetLocalPosY(-400f);
			}
			isJump = true;
			base.transform.localEulerAngles = Vector3.zero;
			col.enabled = false;
			base.transform.DOLocalMoveY(45f, 0.2f).SetRelative(isRelative: true).OnComplete(delegate
			{
				base.transform.DOLocalMoveY(-45f, 0.15f).SetRelative(isRelative: true).OnComplete(delegate
				{
					base.transform.DOLocalMoveY(15f, 0.15f).SetRelative(isRelative: true).OnComplete(delegate
					{
						base.transform.DOLocalMoveY(-15f, 0.15f).SetRelative(isRelative: true).OnComplete(delegate
						{
							isJump = false;
							col.enabled = true;
						});
					});
				});
			});
		}
	}

	/// <summary>
	/// Deletes the saved entry stored under the item's path key and makes the item draggable again.
	/// </summary>
	public override void ResetPosition()
	{
		SQLite.Instance.Delete(uiController.AppId, GetPreKey());
		msg = null;
		nowParent = null;
		drag.enabled = true;
	}

	/// <summary>
	/// Builds the item's path up to Content, for example an item 12 under Shelf1 under Content
	/// gives "Shelf1/12". If the direct parent is Content, the key is just the item's name. With no
	/// parent, or no Content within 20 ancestors, preKey is returned uncached.
	/// </summary>
	private string GetPreKey()
	{
		if (!string.IsNullOrEmpty(preKey))
		{
			return preKey;
		}
		string text = gameObject.name;
		Transform transform = base.transform.parent;
		if (transform)
		{
			for (int i = 0; i < 20; i++)
			{
				if (transform.name != "Content")
				{
					// Trace for the example: the first pass gives "Shelf1/12" and moves to
					// Content, and the second pass matches Content and caches that string.
					text = transform.name + "/" + text;
					transform = transform.parent;
					continue;
				}
				preKey = text;
				return preKey;
			}
		}
		return preKey;
	}

	/// <summary>
	/// Hides drop effects after placement. It then shows sp on item 101 when the relevant parent is
	/// named xue.
	/// </summary>
	public override void CheckTriggerEvent(Transform tran = null)
	{
		if (base.transform.Find("pDrop"))
		{
			base.transform.Find("pDrop").gameObject.SetActive(false);
		}
		if (base.transform.Find("Smoke"))
		{
			base.transform.Find("Smoke").gameObject.SetActive(false);
		}
		// When called from TriggerEnter this is the trigger's parent. When called from
		// OnEndDragAction it is the target the item was just parented under.
		Transform tran2 = ((!(tran == null)) ? tran.parent : base.transform.parent);
		if (base.transform.name == "101" && tran2.name == "xue")
		{
			base.transform.Find("sp").gameObject.SetActive(true);
		}
	}
}
