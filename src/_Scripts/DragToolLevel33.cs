/*
 * Runs the drag-and-drop rules for one draggable scene object in this level, all hooked into the
 * UGUIDrag callbacks wired in Awake. A drag begins in OnBeginDragAction, which freezes physics and
 * clears any held or eating state. While the object hovers, OnHoverColliderAction drives six
 * looping path tweens in the MuRoom area. On release, OnDropColliderAction picks a target by
 * object name and collider name and stores it in nowCollider, and OnEndDragAction reparents the
 * object to that target or lets it fall under the Content node. Positions are saved through
 * SQLite, and hats swap skin data with players through PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SQLiteExtension;

// 游戏物体拖拽通用功能 - 放到最底层GameObject
public class DragToolLevel33 : DragTool
{
	
	private bool isJump;//正在跳动，防止重复跳动
	/// <summary>
	/// GUID of a looping eat or drink sound started in Eat. It is stopped and cleared at drag
	/// start, hover-out, drop and the end of Eat, so only one such loop is tracked at a time.
	/// </summary>
	public string currentSound;
	/// <summary>
	/// GUID of the looping spray sound started when "33_1" is picked up. OnEndDragAction stops it
	/// and sets it back to null.
	/// </summary>
	public string currentSound1;
	/// <summary>
	/// Scroll content root. Loose objects are parented here when a drop hits no target, and
	/// released hand or mask items land here too.
	/// </summary>
	private Transform cont;
	/// <summary>
	/// Holds parts "1" to "6". Each part has a "ca" child moved by a path tween and one or more
	/// images that fade out when that tween completes.
	/// </summary>
	private Transform BeautyState;
	/// <summary>
	/// One tween per BeautyState part, in order 1 to 6. They are built paused in Start and played
	/// or paused by the "46_x" tools while those tools hover over a seated head.
	/// </summary>
	private Tweener _tweener1;
	private Tweener _tweener2;
	private Tweener _tweener3;
	private Tweener _tweener4;
	private Tweener _tweener5;
	private Tweener _tweener6;
	/// <summary>
	/// Endless bobbing tween started when the object settles on a layer-"99" area. It is killed
	/// when a new drag begins so it cannot fight the pointer.
	/// </summary>
	private Tweener _floatTweener;
	private string[] msg;
	private Transform nowParent;
	/// <summary>
	/// Cached hierarchy path built by GetPreKey. Once it is set, it is never rebuilt.
	/// </summary>
	private string preKey;
	private string parentKey;

	/// <summary>
	/// Caches components and the starting placement, then routes every UGUIDrag callback to this
	/// class. It runs before Start, so uiController is still unset here.
	/// </summary>
	private void Awake()
	{
		ColLayer=ColLayers.Split(",".ToCharArray());
		drag=transform.GetComponent<UGUIDrag>();
		image=transform.GetComponent<Image>();
		rb=transform.GetComponent<Rigidbody2D>();
		col=transform.GetComponent<BoxCollider2D>();

		// The origin parent, local position and sibling index are captured before anything moves
		// the object. Eat, the "33_1" effect and drops back onto the origin all read them later.
		preParent = transform.parent;
		preLocalPositon = transform.localPosition;
		preSiblingIndex=transform.GetSiblingIndex();

		// Both lookups use fixed scene paths and run once. If the hierarchy is renamed, these
		// fields and every tween built from BeautyState stop working.
		cont=GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        BeautyState = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part3/Up/37/38/MuRoom").transform;

        // Each callback is assigned with = rather than +=, so any handler set earlier on this
        // UGUIDrag is replaced.
        drag.OnPrevBeginDragAction = OnPrevBeginDragAction;
		drag.OnBeginDragAction=OnBeginDragAction;
		drag.OnDragAction=OnDragAction;
		drag.OnEndDragAction=OnEndDragAction;
		drag.OnHoverColliderAction=OnHoverColliderAction;
		drag.OnHoverColliderOutAction = OnHoverColliderOutAction;
		drag.OnDropColliderAction=OnDropColliderAction;

	}

	/// <summary>
	/// Assigns uiController, which the drag callbacks rely on, and restores a saved position when
	/// the "&lt;name&gt;_drag" flag is true. It then builds the six paused path tweens.
	/// </summary>
	void Start()
	{		
		uiController=GameObject.Find("GameUI").GetComponent<UIController>();
		// The flag defaults to false, so an object with no saved record keeps its scene placement.
		// The trash drop and the cake-eating path write false back to this key.
		if(SQLite.Instance.GetValue(uiController.AppId,transform.name+"_drag",false))
		{
			LoadPosition();
		}

        // Each path has five points, and the last point equals the first, so the tweened "ca"
        // child traces a closed loop and ends where the path began.
        Vector3[] vec1 = new Vector3[5]
               {
                      new Vector3(255f,78f,0f),
                      new Vector3(78f,158f,0f),
                      new Vector3(-176f,133f,0f),
                      new Vector3(78f,158f,0f),
                      new Vector3(255f,78f,0f),
                      
               };
        // The object moves along the path in 5 seconds with a Catmull-Rom curve at resolution 10.
        // When the path completes, image "1" fades to alpha 0 over 1 second, and OnEndDragAction
        // later reads that alpha as success.
        _tweener1 = BeautyState.Find("1").Find("ca").DOLocalPath(vec1, 5f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            BeautyState.Find("1").Find("1").GetComponent<Image>().DOFade(0, 1);
        });
        // Auto-kill is turned off so the tween survives completion and can be paused, resumed and
        // rewound many times. Pausing right away stops it from playing on creation.
        _tweener1.SetAutoKill(false);
        _tweener1.Pause();

        Vector3[] vec2 = new Vector3[5]
        {
                      new Vector3(268f,-110f,0f),
                      new Vector3(7f,-110f,0),
                      new Vector3(-284f,-110f,0),
                      new Vector3(7f,-110,0),
                      new Vector3(268f,-110f,0),
        };
        _tweener2 = BeautyState.Find("2").Find("ca").DOLocalPath(vec2, 5f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            BeautyState.Find("2").Find("1").GetComponent<Image>().DOFade(0, 1);
        });
        _tweener2.SetAutoKill(false);
        _tweener2.Pause();

        Vector3[] vec3 = new Vector3[5]
        {
                      new Vector3(269f,-220f,0),
                      new Vector3(7f,-91,0),
                      new Vector3(-210f,-220f,0),
                      new Vector3(7f,-255,0),
                      new Vector3(269f,-220f,0),
        };
        // Part 3 only counts as complete once its first image reaches alpha 0, but all six images
        // fade together.
        _tweener3 = BeautyState.Find("3").Find("ca").DOLocalPath(vec3, 5f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            BeautyState.Find("3").Find("1").GetComponent<Image>().DOFade(0, 1);
            BeautyState.Find("3").Find("2").GetComponent<Image>().DOFade(0, 1);
            BeautyState.Find("3").Find("3").GetComponent<Image>().DOFade(0, 1);
            BeautyState.Find("3").Find("4").GetComponent<Image>().DOFade(0, 1);
            BeautyState.Find("3").Find("5").GetComponent<Image>().DOFade(0, 1);
            BeautyState.Find("3").Find("6").GetComponent<Image>().DOFade(0, 1);
        });
        _tweener3.SetAutoKill(false);
        _tweener3.Pause();

        Vector3[] vec4 = new Vector3[5]
       {
                      new Vector3(256f,-49f,0),
                      new Vector3(41f,-49,0),
                      new Vector3(-7f,-192,0),
                      new Vector3(263f,-192,0),
                      new Vector3(256f,-49f,0),

       };
        _tweener4 = BeautyState.Find("4").Find("ca").DOLocalPath(vec4, 5f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
       {
           BeautyState.Find("4").Find("1").GetComponent<Image>().DOFade(0, 1);
       });
        _tweener4.SetAutoKill(false);
        _tweener4.Pause();

        Vector3[] vec5 = new Vector3[5]
        {
                      new Vector3(214f,-569,0),
                      new Vector3(-24f,-569,0),
                      new Vector3(28f,-755,0),
                      new Vector3(240f,-699,0),
                      new Vector3(214f,-569,0),
        };
        // Part 5 fades three images when its path completes. The end-drag check still reads only
        // image "1".
        _tweener5 = BeautyState.Find("5").Find("ca").DOLocalPath(vec5, 5f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            BeautyState.Find("5").Find("1").GetComponent<Image>().DOFade(0, 1);
            BeautyState.Find("5").Find("2").GetComponent<Image>().DOFade(0, 1);
            BeautyState.Find("5").Find("3").GetComponent<Image>().DOFade(0, 1);
        });
        _tweener5.SetAutoKill(false);
        _tweener5.Pause();

        Vector3[] vec6 = new Vector3[5]
        {
                      new Vector3(235f,198f,0),
                      new Vector3(-127f,198f,0),
                      new Vector3(-127f,68f,0),
                      new Vector3(235f,68,0),
                      new Vector3(235f,198f,0),
        };
        _tweener6 = BeautyState.Find("6").Find("ca").DOLocalPath(vec6, 5f, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(() =>
        {
            BeautyState.Find("6").Find("1").GetComponent<Image>().DOFade(0, 1);
        });
        _tweener6.SetAutoKill(false);
        _tweener6.Pause();
    }

	private void Update(){}


	//拖拽时间接口 
	public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
        // The scale is reset before the drag starts, because the trash and cake paths shrink the
        // object to 0 and the drag should always show it at full size.
        transform.localScale = Vector3.one;
    }

    //拖拽时间接口 
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		// During the drag, rotation and position are frozen and the object's own collider is
		// switched off. The object moves to "DragLayer", and the drop and trigger logic work out
		// its target from there.
		uiController.isDraging=true;
		rb.constraints=RigidbodyConstraints2D.FreezeAll;
		rb.simulated=true;
		col.enabled=false;
		isJump=false;
		nowCollider=null;
		Util.PlaySoundName("Drag1");
		if (_floatTweener != null)
		{
			_floatTweener.Kill();
			_floatTweener = null;
		}
		transform.localEulerAngles=Vector3.zero;
		gameObject.layer=LayerMask.NameToLayer("DragLayer");

		// If the object was held by a player, that player plays a release animation. The animation
		// id depends on whether the player is seated and which hand holds the object.
		if(state=="get")
		{
			if(owner.state=="sit")
			{
				if(owner.handL.childCount==0&&owner.handL.childCount==0)
				{
					 owner.modelSpine.PlayAnim(14,false);
				}
				if(owner.handL.childCount==1)
				{
					owner.modelSpine.PlayAnim(15,false);
				}
				if(owner.handR.childCount==1)
				{
					owner.modelSpine.PlayAnim(16,false);
				}
			}
			else
			{
				if(owner.handL.childCount==0&&owner.handL.childCount==0)
				{
					owner.modelSpine.PlayAnim(19,false);
				}
				if(owner.handL.childCount==1)
				{
					owner.modelSpine.PlayAnim(11,false);
				}
				if(owner.handR.childCount==1)
				{
					owner.modelSpine.PlayAnim(12,false);
				}
			}
		}
		// state is cleared after the owner animation has used it. From here on the object counts
		// as not held, even though owner keeps its old reference.
		state=null;

		// Optional children are shown or hidden by name. Each Find is guarded, so objects without
		// these children are unaffected.
		if(transform.Find("s"))
		{
			transform.Find("s").gameObject.SetActive(false);
		}
		if(transform.Find("sp"))
		{
			transform.Find("sp").gameObject.SetActive(false);
		}
        if (transform.Find("sw"))
        {
            transform.Find("sw").gameObject.SetActive(false);
        }
		if(transform.Find("dragEffect"))
		{
			transform.Find("dragEffect").gameObject.SetActive(true);
		}
        if (transform.Find("pao"))
        {
            transform.Find("pao").gameObject.SetActive(false);
        }

        // An eat or drink loop tied to this object is stopped as soon as the object is picked up
        // again.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        if (ie != null || ieCallBack!=null)
		{
			this.StopCoroutine(ie);
			if (ieCallBack!=null)
			{
				ieCallBack();
			}
		}



		// For these names, "zhuzhu" is shown and child "1" turns 45 degrees in 0.1 seconds.
		// OnEndDragAction undoes both.
		if (transform.name=="10" || transform.name=="10_1" || transform.name=="10_2" || transform.name == "10_4")
		{
			transform.Find("zhuzhu").gameObject.SetActive(true);
			transform.Find("1").DOLocalRotate(new Vector3(0,0,45),0.1f,RotateMode.Fast);

		}
		if (transform.name == "15")
		{
			transform.Find("zhuzhu").gameObject.SetActive(true);
			transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.1f,RotateMode.Fast);
		}
        // Starts the spray loop and keeps its GUID in currentSound1. It also shows "Wu" and swaps
        // which of "mu1" or "mu2" is visible beside the origin parent. OnEndDragAction reverses
        // all three.
        if (transform.name == "33_1")
        {
			Util.PlayMusic("5 - 喷药perfume_spray", (str) =>
            {
                currentSound1 = str;
            },1,true);
            transform.Find("Wu").gameObject.SetActive(true);
			GetComponent<DragToolLevel33>().preParent.parent.Find("mu1").gameObject.SetActive(true);
			GetComponent<DragToolLevel33>().preParent.parent.Find("mu2").gameObject.SetActive(false);
		}


        // Names starting with "mask" shrink while dragged: child 0 is centred at half scale and
        // the rect becomes 100 by 70. A successful head drop in OnDropColliderAction sets a
        // per-skeleton size again.
        if (transform.name.Length >= 4&& transform.name.Substring(0,4) == "mask")
        {
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100, 70);
        }
    }


	//拖拽时间接口 
	public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData){}


	//拖拽时间接口 
	public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
	{
		// Called while the dragged object overlaps colliders. Only the six "46_x" tools react, and
		// only on a "Head" whose grandparent is "sitroom" and great-grandparent is "43".
		for(int i=0;i<colls.Length;i++)
		{
			if(colls[i] && colls[i].transform.parent.gameObject)
			{
				// Mapping: 46_4 plays part 1, 46_2 part 2, 46_1 part 3, 46_5 part 4, 46_3 part 5,
				// and 46_6 part 6. A part is skipped once its image "1" is fully faded or the part
				// is inactive, so a finished part cannot restart.
				if (transform.name == "46_4")
				{
					if (colls[i].transform.name == "Head" && colls[i].transform.parent.parent.name == "sitroom" && colls[i].transform.parent.parent.parent.name == "43" && BeautyState.Find("1").Find("1").GetComponent<Image>().color.a != 0 && BeautyState.Find("1").gameObject.activeSelf)
					{
                        BeautyState.Find("1").Find("ca").GetComponent<Image>().enabled = true;
                        _tweener1.Play();
					}
				}

                if (transform.name == "46_2")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.parent.name == "sitroom" && colls[i].transform.parent.parent.parent.name == "43" && BeautyState.Find("2").Find("1").GetComponent<Image>().color.a != 0 && BeautyState.Find("2").gameObject.activeSelf)
                    {
                        BeautyState.Find("2").Find("ca").GetComponent<Image>().enabled = true;
                        _tweener2.Play();
                    }
                }

                if (transform.name == "46_1")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.parent.name == "sitroom" && colls[i].transform.parent.parent.parent.name == "43" && BeautyState.Find("3").Find("1").GetComponent<Image>().color.a != 0 && BeautyState.Find("3").gameObject.activeSelf)
                    {
                        BeautyState.Find("3").Find("ca").GetComponent<Image>().enabled = true;
                        _tweener3.Play();
                    }
                }

                if (transform.name == "46_5")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.parent.name == "sitroom" && colls[i].transform.parent.parent.parent.name == "43" && BeautyState.Find("4").Find("1").GetComponent<Image>().color.a != 0 && BeautyState.Find("4").gameObject.activeSelf)
                    {
                        BeautyState.Find("4").Find("ca").GetComponent<Image>().enabled = true;
                        _tweener4.Play();
                    }
                }

                if (transform.name == "46_3")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.parent.name == "sitroom" && colls[i].transform.parent.parent.parent.name == "43" && BeautyState.Find("5").Find("1").GetComponent<Image>().color.a != 0 && BeautyState.Find("5").gameObject.activeSelf)
                    {
                        BeautyState.Find("5").Find("ca").GetComponent<Image>().enabled = true;
                        _tweener5.Play();
                    }
                }

                if (transform.name == "46_6")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.parent.name == "sitroom" && colls[i].transform.parent.parent.parent.name == "43" && BeautyState.Find("6").Find("1").GetComponent<Image>().color.a != 0 && BeautyState.Find("6").gameObject.activeSelf)
                    {
                        BeautyState.Find("6").Find("ca").GetComponent<Image>().enabled = true;
                        _tweener6.Play();
                    }
                }
            }
		}
	}

    /// <summary>
    /// When the pointer leaves a collider, any eat sound stops, "pDrop" is hidden, and the tool's
    /// tween is paused. Hovering back resumes it from where it stopped, because Play continues a
    /// paused tween.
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
        if (transform.name == "46_4")
        {
            _tweener1.Pause();
        }
        if (transform.name == "46_2")
        {
            _tweener2.Pause();
        }
        if (transform.name == "46_1")
        {
            _tweener3.Pause();
        }
        if (transform.name == "46_5")
        {
            _tweener4.Pause();
        }
        if (transform.name == "46_3")
        {
            _tweener5.Pause();
        }
        if (transform.name == "46_6")
        {
            _tweener6.Pause();
        }
    }

    //拖拽时间接口 
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
	{
        // Checks the overlapped colliders in order and applies the first rule that matches, then
        // returns. If nothing matches, nowCollider stays null and OnEndDragAction lets the object
        // drop freely.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        for (int i = 0; i < colls.Length; i++)
		{
			if (colls[i] && colls[i].transform.parent.gameObject)
			{
				// Hand drop: only objects flagged canHand can be given to a player's "HandL" or
				// "HandR" collider, and the player is that collider's parent.
				if (canHand)
				{
					if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
					{
						DragToolPlayer dtp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
						// A hand holds at most one item. An item already there is moved to cont
						// with its physics and collider turned back on, and its held-state fields
						// are cleared so it behaves as a loose object.
						if (colls[i].transform.childCount == 1)
						{
							Transform childTr = colls[i].transform.GetChild(0);
							childTr.SetParent(cont);
							if (childTr.GetComponent<DragTool>())
							{
								DragTool dt = childTr.GetComponent<DragTool>();
								dt.rb.constraints = RigidbodyConstraints2D.None;
								dt.col.enabled = true;
								dt.rb.simulated = true;
								dt.state = null;
								dt.owner = null;
								dt.nowCollider = null;
							}
							else if (childTr.GetComponent<DragToolDeco>())
							{
								DragToolDeco dd = childTr.GetComponent<DragToolDeco>();
								dd.rb.constraints = RigidbodyConstraints2D.None;
								dd.col.enabled = true;
								dd.rb.simulated = true;
								dd.state = null;
								dd.owner = null;
								dd.NowCollider = null;
							}
						}
						// The object becomes held: the hand becomes the end-drag parent, state is
						// set to "get", and the player and the object reference each other.
						nowCollider = colls[i].transform;
						state = "get";
						dtp.getObj = transform;
						owner = dtp;
						// The animation depends on the player's pose and on whether the other hand
						// is already full. One id is used when only this hand holds something and
						// another when both hands do.
						if (dtp.state == "sit")
						{
							if (colls[i].transform.name == "HandL")
							{
								if (dtp.handR.childCount == 0)
								{
									dtp.modelSpine.PlayAnim(15, false);
								}
								else
								{
									dtp.modelSpine.PlayAnim(17, false);
								}
							}
							else
							{
								if (dtp.handL.childCount == 0)
								{
									dtp.modelSpine.PlayAnim(16, false);
								}
								else
								{
									dtp.modelSpine.PlayAnim(17, false);
								}
							}
						}
						else
						{
							if (colls[i].transform.name == "HandL")
								if (dtp.handR.childCount == 0)
								{
									dtp.modelSpine.PlayAnim(11, false);
								}
								else
								{
									dtp.modelSpine.PlayAnim(13, false);
								}
							else
							{

								if (dtp.handL.childCount == 0)
								{
									dtp.modelSpine.PlayAnim(12, false);
								}
								else
								{
									dtp.modelSpine.PlayAnim(13, false);
								}
							}
						}
						// Returns at once, so a hand drop always wins over eating or any later
						// rule for the same collider list.
						return;
					}
				}
				// Eat or drink drop on a "Head". If the object has a "water" container, at least
				// one of its children must be active, meaning something is left. Otherwise the
				// drop is ignored.
				if (canEat || canDrink)
				{
					if (colls[i].transform.name == "Head")
					{
						// The loop stops at the first active child. j equals childCount only when
						// every child is inactive; for example, three children that are all hidden
						// leave j at 3.
						if (transform.Find("water"))
						{
							int j = 0;
							for (j = 0; j < transform.Find("water").childCount; j++)
							{
								if (transform.Find("water").GetChild(j).gameObject.activeSelf)
								{
									break;
								}
							}
							if (j == transform.Find("water").childCount)
							{
								// 已经不可以吃了
								return;
							}
						}
						// Eat runs as a coroutine and sets nowCollider and isMiddle itself. This
						// method returns before OnEndDragAction reads them.
						StartCoroutine(Eat(colls, i));
						return;
					}
				}
				// An object whose origin is "CupInitial" fits into an empty "CupRoom". If
				// "CupRoom" already holds a child, the drop is refused and the object falls
				// freely.
				if (preParent.name == "CupInitial" && colls[i].transform.name == "CupRoom")
				{
					if (colls[i].transform.childCount != 0)
					{
						return;
					}
					nowCollider = colls[i].transform;
					// When the "zhuzhu" sibling of the cup slot is active, the object's first
					// water child is switched on and fades in to full alpha over 2 seconds.
					if (colls[i].transform.parent.Find("zhuzhu").gameObject.activeSelf)
					{
						transform.Find("water").GetChild(0).gameObject.SetActive(true);
						transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
					}
					return;
				}
				// Trash drop, for every name except "12": the object stops taking drag and raycast
				// input, shrinks to scale 0 over 2 seconds, and only then is its "_drag" flag
				// saved as false.
				if (transform.name != "12" && colls[i].transform.name == "trash")
				{
					Util.PlaySoundName("swipe5");
					nowCollider = colls[i].transform;
					drag.enabled = false;
					image.raycastTarget = false;
					transform.DOScale(0, 2f).OnComplete(new TweenCallback(() =>
					   {
						   SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);
					   }));
					return;
				}
                // Hat drop on a "Head": the hat's stored skin data is swapped with the player's
                // saved head skin. Heads whose "Anim" has a BabySpine are refused.
                if (transform.name == "hat1" || transform.name == "hat2" || transform.name == "hat3" || transform.name == "hat4" || transform.name == "hat5" || transform.name == "hat6" || transform.name == "hat7" || transform.name == "hat6_1" || transform.name == "hat7_1")
                {
                    if (colls[i].transform.name == "Head")
                    {
                        if (colls[i].transform.parent.Find("Anim") && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            // 包包头换皮肤
                            // 无法操作
                            return;
                        }
                        DragToolPlayer dtp = colls[i].transform.parent.GetComponent<DragToolPlayer>();

                        // Hats whose child-0 sprite is not named "31", "32" or "33" show bones 63
                        // and 64 again, but only if a previous hat hid them. IsChange is then
                        // cleared.
                        if (transform.GetChild(0).GetComponent<Image>().sprite.name!="31" && transform.GetChild(0).GetComponent<Image>().sprite.name != "32" && transform.GetChild(0).GetComponent<Image>().sprite.name != "33")
						{
							if (colls[i].transform.parent.GetComponent<DragToolPlayer_Level33>().IsChange)
							{
								dtp.modelSpine.SetEnable(63,true);
								dtp.modelSpine.SetEnable(64,true);

                                dtp.modelSpine.GetBoneById(63).color.a= 1;
                                dtp.modelSpine.GetBoneById(64).color.a = 1;
                            }
                            colls[i].transform.parent.GetComponent<DragToolPlayer_Level33>().IsChange = false;
						}

                        if (transform.GetChild(0).GetComponent<Image>().sprite.name == "31" || transform.GetChild(0).GetComponent<Image>().sprite.name == "32" || transform.GetChild(0).GetComponent<Image>().sprite.name == "33")
                        {
                            // A sprite named "31", "32" or "33" hides bones 63 and 64 and sets
                            // IsChange. This only happens while they are visible (alpha 1), so a
                            // repeated drop does nothing more.
                            if (dtp.modelSpine.GetBoneById(63).color.a == 1)
                            {
                                dtp.modelSpine.SetEnable(63, false);
                                dtp.modelSpine.SetEnable(64, false);

                                dtp.modelSpine.GetBoneById(63).color.a = 0;
                                dtp.modelSpine.GetBoneById(64).color.a = 0;
                                colls[i].transform.parent.GetComponent<DragToolPlayer_Level33>().IsChange = true;
                            }
                        }


                        dtp.ShowLogoParticle();
                        Util.PlaySoundName("bling");
                        bool triggerChange=false;
                        // The player's head skin is stored under "<player name>_0" as
                        // "name-itemId-tag". The hat takes over this string after the swap. With
                        // fewer than three parts, nothing is loaded and triggerChange stays false.
                        string data = PlayerPrefs.GetString(dtp.transform.name + "_" + 0, "");
                        if (!string.IsNullOrEmpty(data) && data.Split('-').Length >= 3)
                        {
                            string[] dataArr = data.Split('-');
                            string playerName = dataArr[0];
                            int itemId = int.Parse(dataArr[1]);
                            int tag = int.Parse(dataArr[2]);
                            // A positive itemId means the player already wore an item. The hat
                            // then stays visible and shows that item's icon instead of
                            // disappearing.
                            if (itemId > 0)
                            {
                                triggerChange = true;
                            }

                            // The icon path is assetPath + name + "/icon/" + itemId + ".png",
                            // loaded with the tag. For example, "hat-16-33" loads
                            // "<assetPath>hat/icon/16.png" with tag 33. A null sprite leaves the
                            // old image as it was.
                            ModelSpineManager.LoadSprite(ModelSpineManager.assetPath + playerName + "/icon/" + itemId.ToString() + ".png", (sprite) =>
                             {
                                 if (sprite != null)
                                 {
                                     transform.Find("hat").GetComponent<Image>().sprite = sprite;
                                     transform.Find("hat").GetComponent<Image>().SetNativeSize();
                                 }
                             }, tag);
                        }
                        // Swap for hat1: with headData1 = "hat-31-33", the player gets
                        // ChangeSlot("hat", 31, true, 33) and that string is saved as their skin.
                        // headData1 then takes the player's previous string, so dropping again
                        // puts the old skin back.
                        if (transform.name == "hat1")
                        {
                            string[] oldDataArr = headData1.Split('-');
                            dtp.modelSpine.ChangeSlot(oldDataArr[0], int.Parse(oldDataArr[1]), true,int.Parse(oldDataArr[2]));

                            PlayerPrefs.SetString(dtp.transform.name + "_" + 0, headData1);
                            headData1 = data;
                        }
                        if (transform.name == "hat2")
                        {
                            string[] oldDataArr = headData2.Split('-');
                            dtp.modelSpine.ChangeSlot(oldDataArr[0], int.Parse(oldDataArr[1]), true, int.Parse(oldDataArr[2]));

                            PlayerPrefs.SetString(dtp.transform.name + "_" + 0, headData2);
                            headData2 = data;
                        }
                        if (transform.name == "hat3")
                        {
                            string[] oldDataArr = headData3.Split('-');
                            dtp.modelSpine.ChangeSlot(oldDataArr[0], int.Parse(oldDataArr[1]), true, int.Parse(oldDataArr[2]));

                            PlayerPrefs.SetString(dtp.transform.name + "_" + 0, headData3);
                            headData3 = data;
                        }
                        if (transform.name == "hat4")
                        {
                            string[] oldDataArr = headData4.Split('-');
                            dtp.modelSpine.ChangeSlot(oldDataArr[0], int.Parse(oldDataArr[1]), true, int.Parse(oldDataArr[2]));

                            PlayerPrefs.SetString(dtp.transform.name + "_" + 0, headData4);
                            headData4 = data;
                        }
                        if (transform.name == "hat5")
                        {
                            string[] oldDataArr = headData5.Split('-');
                            dtp.modelSpine.ChangeSlot(oldDataArr[0], int.Parse(oldDataArr[1]), true, int.Parse(oldDataArr[2]));

                            PlayerPrefs.SetString(dtp.transform.name + "_" + 0, headData5);
                            headData5 = data;
                        }
                        // The "_1" copies share headData6 and headData7 with their base names, so
                        // they swap through the same stored value.
                        if (transform.name == "hat6"|| transform.name == "hat6_1")
                        {
                            string[] oldDataArr = headData6.Split('-');
                            dtp.modelSpine.ChangeSlot(oldDataArr[0], int.Parse(oldDataArr[1]), true, int.Parse(oldDataArr[2]));

                            PlayerPrefs.SetString(dtp.transform.name + "_" + 0, headData6);
                            headData6 = data;
                        }
                        if (transform.name == "hat7"|| transform.name == "hat7_1")
                        {
                            string[] oldDataArr = headData7.Split('-');
                            dtp.modelSpine.ChangeSlot(oldDataArr[0], int.Parse(oldDataArr[1]), true, int.Parse(oldDataArr[2]));

                            PlayerPrefs.SetString(dtp.transform.name + "_" + 0, headData7);
                            headData7 = data;
                        }


                        // When the player had no earlier item, nothing comes back: the hat is
                        // hidden and parented to the head. Otherwise nowCollider stays null and
                        // the hat falls loose under cont.
                        if (!triggerChange)
                        {
                            nowCollider = colls[i].transform;
                            transform.gameObject.SetActive(false);
                        }

                        return;
                    }
                }

                // Mask drop on an adult head. Each skeleton type has its own bone path to the slot
                // where the mask goes, and its own display offset and scale.
                if (transform.name.Length >= 4 && transform.name.Substring(0, 4) == "mask")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        // Heads under "Content1" refuse masks, and the mask falls loose.
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            // 新手引导阶段
                            return;
                        }
                        
                            
                        // A mask already in the slot is pushed out. It is made active, placed 1
                        // world unit right of the head, given gravity and free constraints, made
                        // draggable again, and moved to cont, so it falls away.
                        if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").childCount != 0)
                        {
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).position = colls[i].transform.position + new Vector3(1f, 0, 0);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Image>().raycastTarget = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).SetParent(cont);
                        }
                        // The mask slot becomes the end-drag parent. Child 0 moves to (57, 0) at
                        // full scale inside a 200 by 200 rect.
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask");
                        transform.GetChild(0).localPosition = new Vector3(57, 0, 0);
                        transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200);

                        return;
                    }
                }

                // Baby heads hold the mask under "face/mouth" and show it centred at 0.7 scale.
                if (transform.name.Length >= 4 && transform.name.Substring(0, 4) == "mask")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            // 新手引导阶段
                            return;
                        }
                        if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").childCount != 0)
                        {
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).position = colls[i].transform.position + new Vector3(1f, 0, 0);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<Image>().raycastTarget = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).SetParent(cont);
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth");
                        transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
                        transform.GetChild(0).localScale = new Vector3(0.7f, 0.7f, 1);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200);

                        return;
                    }
                }

                // Kid heads hold the mask one level deeper, under child 0 of "upface/mask". The
                // occupancy test and the release both work on that child.
                if (transform.name.Length >= 4 && transform.name.Substring(0, 4) == "mask")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            // 新手引导阶段
                            return;
                        }
                        if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).childCount != 0)
                        {
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).position = colls[i].transform.position + new Vector3(1f, 0, 0);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).SetParent(cont);
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0);
                        transform.GetChild(0).localPosition = new Vector3(-15, 15, 0);
                        transform.GetChild(0).localScale = new Vector3(0.7f, 0.7f, 1);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200);

                        return;
                    }
                }


                // The "52_2", "52_3" and "52_4" objects only attach to "PaperRoom" or
                // "PaperRoom_1".
                if (transform.name == "52_4" || transform.name == "52_2" || transform.name == "52_3")
                {
                    if (colls[i].transform.name == "PaperRoom" || colls[i].transform.name == "PaperRoom_1")
                    {
                        nowCollider = colls[i].transform;
                        return;
                    }
                }

                #region 还原
                // Dropping onto the origin parent selects it. OnEndDragAction then restores the
                // saved local position instead of centring the object.
                if (colls[i].transform == preParent)
				{
					nowCollider = preParent;
					return;
				}
				#endregion
			}
		}
	}

	//拖拽时间接口 
	public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		// Finishes a drag by placing the object at nowCollider or letting it drop loose, turns off
		// drag-time effects, and settles the "46_x" tweens. nowCollider and isMiddle are reset
		// last for the next drag.
		SendEvt();

		MainAppUtil.Instance.CheckRateUs();

		uiController.isDraging=false;
		rb.simulated=false;

		if (nowCollider != null)
		{
			transform.SetParent(nowCollider);
			// isMiddle centres the object on its new parent. Eat sets it to false, so food keeps
			// the head offset it calculated.
			if (isMiddle)
			{
				transform.localPosition = Vector3.zero;
				// A held item with a "pos_1" child is shifted by minus that child's offset, so
				// "pos_1" sits on the hand. For example, pos_1 at (10, -5) puts the item at (-10,
				// 5).
				if (state == "get" && transform.Find("pos_1"))
				{
					transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
				}

			}
			// A return to the origin parent overrides centring with the position captured in
			// Awake.
			if (nowCollider == preParent)
			{
				transform.localPosition = GetComponent<DragToolLevel33>().preLocalPositon;
			}
			CheckTriggerEvent();
			// Saving is skipped for "12", for masks, and for hats that are not in a hand. These
			// objects are set again on their next drop and are not persisted by position. Hats in
			// a hand are still saved.
			if ((transform.name.Length < 4 || (transform.name.Length >= 4 && transform.name.Substring(0, 4) != "mask"))
				&& (transform.name.Length < 3 || (transform.name.Length >= 3 && transform.name.Substring(0, 3) != "hat" || transform.parent.name == "HandL" || transform.parent.name == "HandR"))
				&& transform.name != "12")
				SaveChildrenPosition();
		}
		else
		{
			// A drop with no target puts the object under cont with physics and its collider back
			// on, so it falls. Rotation is frozen on this body and on any child bodies.
			transform.SetParent(cont);
			transform.SetSiblingIndex(-2);
			rb.simulated = true;
			col.enabled=true;

			foreach (Rigidbody2D _rb in transform.GetComponentsInChildren<Rigidbody2D>())
			{
				_rb.constraints = RigidbodyConstraints2D.FreezeRotation;
			}

			// The world x is clamped between uiController's left and right check markers, so a
			// loose object cannot fall outside the playable width.
			if (transform.position.x < uiController.checkL.position.x)
			{
				transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
			}
			if (transform.position.x > uiController.checkR.position.x)
			{
				transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
			}

		}
		// The drag particle is stopped before "dragEffect" is hidden.
		if (transform.Find("dragEffect"))
		{
			if (transform.GetComponentInChildren<Particle2DUGUI>())
			{
				transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);

			}
			transform.Find("dragEffect").gameObject.SetActive(false);
		}

		if (transform.name == "10" || transform.name == "10_1" || transform.name == "10_2" || transform.name == "10_4")
		{
			transform.Find("zhuzhu").gameObject.SetActive(false);
			transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f, RotateMode.Fast);
		}
		if (transform.name == "15")
		{
			transform.Find("zhuzhu").gameObject.SetActive(false);
			transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f, RotateMode.Fast);
		}
		if (transform.name == "33_1")
		{
            if (!string.IsNullOrEmpty(currentSound1))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound1);
                currentSound1 = null;
            }
            transform.Find("Wu").gameObject.SetActive(false);
			GetComponent<DragToolLevel33>().preParent.parent.Find("mu2").gameObject.SetActive(true);
			GetComponent<DragToolLevel33>().preParent.parent.Find("mu1").gameObject.SetActive(false);
		}

        // The tween pauses on release. A part counts as complete only once its image "1" alpha is
        // exactly 0. That happens 1 second after the path ends, so releasing mid-fade does not
        // reset the part.
        if (transform.name == "46_4")
        {
            _tweener1.Pause();
            if (BeautyState.Find("1").Find("1").GetComponent<Image>().color.a == 0)
            {
                // 成功了
                BeautyState.Find("1").Find("ca").localPosition = new Vector3(255f, 182f, 0);
                // On success, "ca" is given a fixed local position and the tween is rewound, so
                // the part is left in a set state.
                _tweener1.Rewind(true);
            }
        }
        if (transform.name == "46_2")
        {
            _tweener2.Pause();
            if (BeautyState.Find("2").Find("1").GetComponent<Image>().color.a == 0)
            {
                // 成功了
                BeautyState.Find("2").Find("ca").localPosition = new Vector3(280, 317, 0);
                _tweener2.Rewind(true);
            }
        }
        if (transform.name == "46_1")
        {
            _tweener3.Pause();
            if (BeautyState.Find("3").Find("1").GetComponent<Image>().color.a == 0)
            {
                // 成功了
                BeautyState.Find("3").Find("ca").localPosition = new Vector3(237f, 206f, 0);
                _tweener3.Rewind(true);
            }
        }
        if (transform.name == "46_5")
        {
            _tweener4.Pause();
            if (BeautyState.Find("4").Find("1").GetComponent<Image>().color.a == 0)
            {
                // 成功了
                BeautyState.Find("4").Find("ca").localPosition = new Vector3(164f, 337f, 0);
                _tweener4.Rewind(true);
            }
        }
        if (transform.name == "46_3")
        {
            _tweener5.Pause();
            if (BeautyState.Find("5").Find("1").GetComponent<Image>().color.a == 0)
            {
                // 成功了
                BeautyState.Find("5").Find("ca").localPosition = new Vector3(249f, 143f, 0);
                _tweener5.Rewind(true);
            }
        }
        if (transform.name == "46_6")
        {
            _tweener6.Pause();
            if (BeautyState.Find("6").Find("1").GetComponent<Image>().color.a == 0)
            {
                // 成功了
                BeautyState.Find("6").Find("ca").localPosition = new Vector3(315f, 212f, 0);
                _tweener6.Rewind(true);
            }
        }

        // Clearing here matters because the drop and Eat code set nowCollider again on every drag,
        // and a leftover value would send the next free drop to the old target.
        nowCollider=null;
		isMiddle = true;
	}

	//在拖拽时，碰到其他物体时触发，该方法在被碰物体上执行
	public override void TriggerEnter(Transform tran, string colLayer)
	{
		// Called when this object meets a trigger. If the layer is not accepted by
		// CheckLayerRight, the only case handled is "99", where the object stops and floats. Any
		// other rejected layer is ignored.
		if (!CheckLayerRight(colLayer))
		{
			// The object is parented beside the trigger, stopped, and given the water effect plus
			// a "sw" overlay.
			if (colLayer == "99")
			{
				//海洋等可移动范围
				transform.SetParent(tran.parent);
				StopMove();
				uiController.ShowWaterEffect(transform);


                if (transform.Find("sw"))
                {
                    transform.Find("sw").gameObject.SetActive(true);
                }
                else
                {
                    // The "sw" overlay is copied once from uiController's template and then
                    // reused. Its part "1" is 20 units wider than the object and half its height,
                    // and its "line" is 10 units wider.
                    GameObject swObj = GameObject.Instantiate(uiController.transform.Find("sw").gameObject);

                    swObj.gameObject.name = "sw";
                    swObj.transform.SetParent(transform);
                    swObj.transform.localScale = Vector3.one;
                    swObj.transform.localEulerAngles = Vector3.zero;
                    swObj.transform.localPosition = Vector3.zero;

                    swObj.gameObject.SetActive(true);
                    swObj.transform.Find("1").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 20);
                    swObj.transform.Find("1").GetComponent<RectTransform>().SetHeight(transform.GetComponent<RectTransform>().rect.height / 2);
                    swObj.transform.Find("line").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 10);
                }
                if (_floatTweener != null)
                {
                    _floatTweener.Kill();
                }
                // Moves 20 local units down over 2 seconds and back, with sine easing, forever. An
                // earlier float is killed first so two tweens never stack.
                _floatTweener = transform.DOLocalMoveY(-20, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
			return;
		}

		// On layer "2", physics simulation is turned off on top of the freeze applied by StopMove.
		if (colLayer == "2")
		{
			GetComponent<Rigidbody2D>().simulated = false;
		}

		// The object settles beside the trigger at scale 1. CheckTriggerEvent gets tran because
		// the new parent is tran.parent.
		transform.localScale = new Vector3(1, 1, 1);
		transform.SetParent(tran.parent);
		CheckTriggerEvent(tran);

		StopMove();

		Jump();
		// "12" is excluded from position saving here, as in OnEndDragAction.
		if (transform.name != "12")
		{
			SaveChildrenPosition();
		}
	}

	//停止移动
	public override void StopMove()
	{
		// Puts the object at rest: it returns to the "UI" layer, loses its velocity, is fully
		// frozen with its collider off, and its "s" child is shown if it exists.
		Util.PlaySoundName("Drag2");
		gameObject.layer = LayerMask.NameToLayer("UI");
		rb.velocity = Vector3.zero;
		rb.constraints = RigidbodyConstraints2D.FreezeAll;
		col.enabled = false;
        if (transform.Find("s"))
        {
            transform.Find("s").gameObject.SetActive(true);
        }
	}

	//使拖拽物体往下掉一下(因为下衣服会飘起来)
	void Jump()
	{
		// isJump blocks a second bounce until the chain below ends. Before bouncing, the position
		// is pulled into range.
		if (isJump)
		{
			return;
		}
		// World y below -4.6 is raised to -4.5.
		if (transform.position.y < -4.6)
		{
			transform.SetPosY(-4.5f);
		}

		// Under cont, local y is kept at -400 or above.
		if (transform.parent == cont && transform.localPosition.y < -400)
		{
			transform.SetLocalPosY(-400);
		}

		// Under cont, local x inside (226, 559) jumps to 100, and x inside (1115, 1745) jumps to
		// 980. For example, x = 300 becomes 100.
		if (transform.parent == cont && transform.localPosition.x > 226 && transform.localPosition.x < 559)
		{
			transform.SetLocalPosX(100);
		}
		if (transform.parent == cont && transform.localPosition.x > 1115 && transform.localPosition.x < 1745)
		{
			transform.SetLocalPosX(980);
		}
		isJump = true;
		transform.localEulerAngles = Vector3.zero;
		// The bounce is relative: up 45, down 45, up 15, down 15, for a net change of zero over
		// 0.65 seconds. Only the last step clears isJump.
		transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(() =>
		{
			transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(() =>
			{
				transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(() =>
				{
					transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() =>
					{
						isJump = false;
					});
				});
			});
		});
	}

	//恢复位置
	public override void ResetPosition()
	{
		// Deletes the stored record under the hierarchy-path key, clears msg and nowParent, and
		// re-enables dragging, which the trash path had turned off.
		SQLite.Instance.Delete(uiController.AppId,GetPreKey());
		msg = null;
		nowParent = null;

		drag.enabled=true;
	}

	/// <summary>
	/// Builds the key from the ancestor names below "Content", joined with "/". For example, object
	/// "5" under "Shelf" under "Content" gives "Shelf/5".
	/// </summary>
	string GetPreKey()
	{
		if (!string.IsNullOrEmpty(preKey))
		{
			return preKey;

		}
		string name = gameObject.name;
		Transform currLoop = transform.parent;
		if (currLoop)
		{
			// At most 20 ancestors are walked. If "Content" is not reached, preKey stays unset,
			// the current value is returned, and the next call tries again.
			for (int i = 0; i < 20; i++)
			{
				if (!currLoop.name.Equals("Content"))
				{
					name = currLoop.name + "/" + name;
					currLoop = currLoop.parent;
					continue;
				}
				preKey = name;
				break;
			}
		}
		return preKey;
	}

	// 触发实践 父类方法 tran不为空，父节点添加一个物体的时候
	public override void CheckTriggerEvent(Transform tran = null)
	{
		// Runs after every placement: "pDrop" and "Smoke" are hidden.
		if (transform.Find("pDrop"))
		{
			transform.Find("pDrop").gameObject.SetActive(false);
		}

		if (transform.Find("Smoke"))
		{
			transform.Find("Smoke").gameObject.SetActive(false);
		}

		// With tran given, the parent is tran.parent, matching what TriggerEnter just set.
		// Otherwise it is the object's current parent. Only "101" placed under "xue" shows its
		// "sp" child.
		Transform parent = tran == null ? transform.parent : tran.parent;
		if (transform.name == "101" && parent.name == "xue")
		{
            transform.Find("sp").gameObject.SetActive(true);
        }

    }

    #region 衣服换肤
    /// <summary>
    /// Starting skin strings in "name-itemId-tag" form. The hat drop swaps each one with the
    /// receiving player's saved head data, so they change at runtime.
    /// </summary>
    string headData1 = "hat-31-33";
    string headData2 = "hat-32-33";
    string headData3 = "hat-33-33";
    string headData4 = "hat-16-33";
    string headData5 = "hat-17-33";
    string headData6 = "hat-24-33";
    string headData7 = "hat-25-33";

    /// <summary>
    /// Attaches the food or drink to a head, plays the eat animation and a sound, and empties or
    /// shrinks the object. It then gives control back to the player and resets the object.
    /// </summary>
    IEnumerator Eat(Collider2D[] colls, int i)
	{
		image.raycastTarget = false;

		// nowCollider is set to the head and isMiddle to false before OnEndDragAction runs. The
		// object is therefore parented to the head but keeps the offset calculated here.
		nowCollider = colls[i].transform;
		isMiddle = false;
		// The head collider and the player's drag are turned off and the player is locked for the
		// whole meal, so neither can be used again until the end.
		colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
		DragToolPlayer dtp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
		dtp.drag.enabled = false;

		dtp.isLocked = true;
		// posOffset starts as the gap between the root and its "pos" child, so "pos" lands on the
		// head. If "pos" is 0.3 units left of the root, x gets +0.3.
		Vector3 posOffset = Vector3.zero;
		if (transform.Find("pos"))
		{
			posOffset = transform.position - transform.Find("pos").position;
		}

		// Seated non-baby players move the object 0.15 units down, and baby players move it 0.18
		// units up.
		if (dtp.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
		{
			posOffset += new Vector3(0, -0.15f, 0);
		}
		if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
		{
			posOffset += new Vector3(0, 0.18f, 0);
		}

		transform.position = colls[i].transform.position + posOffset;
		rb.simulated = false;
		col.enabled = false;
		drag.enabled = false;
		dtp.PlayEatAnim(true);

		// Eating without water plays one loop, and eating with water plays the drink loop. Either
		// GUID goes to currentSound, so a new drag can stop it.
		if (canEat)
		{
			if (!transform.Find("water"))
			{
				// 蛋糕
				Util.PlayMusic("eat_cream", (str) =>
				{
					currentSound = str;
				},1,true);

			}
			else
			{
				Util.PlayMusic("Drink2", (str) =>
				{
					currentSound = str;
				},1,true);

			}

			// Every active water child fades over 2 seconds and is hidden after 1 second, one
			// after another. For example, 3 active children take about 3 seconds.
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
				// Food without water shrinks to scale 0 over 2 seconds, and its "_drag" flag is
				// then saved as false.
				transform.DOScale(0, 2f).OnComplete(new TweenCallback(() =>
				{
					SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);

				}));
			}
		}
		else
		{
			Util.PlayMusic("Drink2", (str) =>
			{
				currentSound = str;
			},1,true);
            // Drinking only removes water child 0, after a 2-second wait. Other children are left
            // as they are.
            if (transform.Find("water"))
            {
                if (transform.Find("water").GetChild(0).gameObject.activeSelf)
                {
                    transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(0, 2);
                    yield return new WaitForSeconds(2);
                    transform.Find("water").GetChild(0).gameObject.SetActive(false);
                }
            }
		}



		// Paths that did not wait above get a 2-second pause, so the animation runs for a while in
		// every case.
		if (canEat || (canDrink && !transform.Find("water")))
		{
			yield return new WaitForSeconds(2);
		}

		// The player gets control back, the sound stops, and the object and head collider become
		// usable again.
		dtp.PlayEatAnim(false);

		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		dtp.drag.enabled = true;
		dtp.isLocked = false;
		image.raycastTarget = true;
		colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;

		// Eaten food with no water waits 10 seconds. It then goes back to its origin parent and
		// position at full scale, frozen and draggable.
		if (canEat && !transform.Find("water"))
		{
			yield return new WaitForSeconds(10);
			transform.SetParent(GetComponent<DragToolLevel33>().preParent);
			transform.localPosition = GetComponent<DragToolLevel33>().preLocalPositon;
			transform.localScale = Vector3.one;
			GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
			drag.enabled = true;
			yield break;
		}

		// Everything else falls back under cont as a loose physics object.
		drag.enabled = true;
		transform.SetParent(cont);
		transform.SetSiblingIndex(-1);
		rb.bodyType=RigidbodyType2D.Kinematic; 
		rb.constraints = RigidbodyConstraints2D.FreezeAll;
		rb.constraints = RigidbodyConstraints2D.None;
		rb.simulated = true;
		rb.simulated = false;
		// The body is kinematic and not simulated for one frame, then becomes dynamic on the next
		// frame with its collider back on.
		yield return 0;

		rb.bodyType = RigidbodyType2D.Dynamic;
		rb.constraints = RigidbodyConstraints2D.None;
		rb.simulated = true;
		col.enabled = true;
		Util.PlaySoundName("Drag2");
	}
    #endregion
}
