/*
 * Runs one draggable item in a UGUI scene that uses 2D physics for items dropped loose. Awake
 * caches components, records the item's starting parent, position and sibling index, and
 * subscribes the handlers to the UGUIDrag events. Start restores a saved placement from SQLite.
 * During a drag, hovering can start a pouring coroutine, and the drop handler picks a target into
 * nowCollider. OnEndDragAction then either parents the item to that target or releases it onto the
 * scroll content with physics on. TriggerEnter settles items that land on accepted layers, and a
 * feeding coroutine runs when the item is dropped on a head.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using SQLiteExtension;
/// <summary>
/// Extends DragTool. The fields it uses (state, owner, nowCollider, isMiddle, preParent, canEat,
/// canDrink, canHand and so on) are shared across all the handlers below, so the order in which the
/// drag events fire matters.
/// </summary>
public class DragToolLevel39 : DragTool {
    /// <summary>
    /// Stops Jump from starting a second bounce chain while one is running. The flag is cleared by
    /// the chain's last callback and also at drag start, because DOKill there ends a chain before
    /// that callback can run.
    /// </summary>
    private bool isJump;
	/// <summary>
	/// GUID handed back by Util.PlayMusic for a looping sound, so the loop can later be stopped
	/// with AudioManager.StopMusicByGUID. It is set back to null after stopping, so the
	/// IsNullOrEmpty checks make a second stop a no-op.
	/// </summary>
	public string currentSound;
	/// <summary>
	/// Used only by HoverColliderAction70, and only that coroutine stops this loop.
	/// </summary>
	public string currentSound1;
    /// <summary>
    /// Scroll content transform. Items that are not placed on a target are reparented here and fall
    /// under physics.
    /// </summary>
    Transform cont;
    string[] msg;
    Transform nowParent;
    /// <summary>
    /// The ColLayers string is split on commas into ColLayer, so a value like "3,4,5" gives three
    /// layer names. The GameObject.Find path must exist when Awake runs, because .transform is read
    /// straight off the result.
    /// </summary>
    void Awake () {
		ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag> ();
        image = transform.GetComponent<Image> ();
        rb = transform.GetComponent<Rigidbody2D> ();
        col = transform.GetComponent<BoxCollider2D> ();
        // The original parent, local position and sibling index are kept so the item can go back
        // to its slot when it is dropped on that parent or after it has been eaten.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
		// The handlers are wired in Awake so they are in place before any pointer event reaches
		// UGUIDrag.
		drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
		drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
		drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }
    void Start () {
        // uiController is looked up here rather than in Awake. Every handler and the saved-state
        // key depend on it (AppId, isDraging, checkL and checkR).
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // If the "_drag" flag for this item name was saved as true, LoadPosition restores the
        // saved placement. The visual fixes below are then applied according to the restored
        // parent.
        if (SQLite.Instance.GetValue(uiController.AppId, transform.name + "_drag", false))
        {
            LoadPosition();
            // Items whose names start with "20" have two looks. Inside a TowelRoom slot they show
            // child "1" at 50x120 with the collider offset at -57. Anywhere else they show "1_1"
            // at 80x50 with the offset at -18. The Vector3 given to sizeDelta is narrowed to a
            // Vector2, dropping z.
            if (transform.name.StartsWith("20")) {
                if (transform.parent.name == "TowelRoom" || transform.parent.name == "TowelRoom_1" || transform.parent.name == "TowelRoom_2") {
                    transform.Find("1").gameObject.SetActive(true);
                    transform.Find("1_1").gameObject.SetActive(false);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(50, 120);
                    transform.GetComponent<BoxCollider2D>().offset = new Vector2(0, -57);
                }
            }
            if (transform.name.StartsWith("20") && transform.parent.name != "TowelRoom" && transform.parent.name != "TowelRoom_1" && transform.parent.name != "TowelRoom_2") {
                transform.Find("1").gameObject.SetActive(false);
                transform.Find("1_1").gameObject.SetActive(true);
                transform.GetComponent<RectTransform>().sizeDelta = new Vector3(80, 50);
                transform.GetComponent<BoxCollider2D>().offset = new Vector2(0,-18);

            }
            // An item restored into CaseRoom has physics switched off so it stays where it was
            // loaded.
            if (transform.parent.name == "CaseRoom")
            {
                transform.GetComponent<Rigidbody2D>().simulated = false;
            }
        }
    }
    // Update is called once per frame
    void Update () {
        
    }
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        
        transform.localScale = Vector3.one;
        
    }
    /// <summary>
    /// Marks the UI as dragging and freezes the body. The body is kept simulated but its collider
    /// is turned off. nowCollider is cleared so the drop handler has to choose a target again.
    /// </summary>
    public override void OnBeginDragAction (UGUIDrag aDrag, PointerEventData eventData) {
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Kills tweens still running on the item, such as the endless float started by the water
        // branch of TriggerEnter or an unfinished Jump chain.
        transform.DOKill();
        nowCollider = null;
        Util.PlaySoundName("Drag1", 1.0f);
        transform.localEulerAngles = Vector3.zero;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");//如果设置2D那么龟速拖动不会触发碰撞
        // An item held in a hand (state "get") plays a release animation on its owner's spine. The
        // clip depends on whether the owner is in the "sit" state and on how many children each
        // hand holds.
        if (state == "get")
        {
            if (owner.state == "sit")
            {
                if (owner.handL.childCount==0 && owner.handL.childCount==0)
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
        // Clears the held state, but owner keeps its reference until the item is dropped into a
        // hand again.
        state = null;
        // Hides the markers shown while the item was resting: "s" from StopMove, "sw" from the
        // water branch of TriggerEnter, "sp" from CheckTriggerEvent, and "pao". It then shows the
        // "dragEffect" child for the length of the drag.
        if (transform.Find("s")) {
            transform.Find("s").gameObject.SetActive(false);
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
		if (!string.IsNullOrEmpty(currentSound)) {
			AudioManager.Instance.StopMusicByGUID (currentSound);
			currentSound = null;
		}
        // Stops the coroutine recorded in ie and runs ieCallBack, so that coroutine's closing work
        // still happens when the item is picked up partway through.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }

        // "20" items switch to the tall look while they are being dragged.
        if (transform.name.StartsWith("20"))
        {
            transform.Find("1").gameObject.SetActive(true);
            transform.Find("1_1").gameObject.SetActive(false);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(50, 120);
            transform.GetComponent<BoxCollider2D>().offset = new Vector2(0, -57);
        }
        // If 20_3 sits at exactly local (0, 60, 0) under the same original parent when 20_2 is
        // lifted, 20_3 is detached to cont with its collider and physics on, so it falls. Unity's
        // Vector3 == compares within a small tolerance. The 20_4 and 20_5 pair below follows the
        // same rule.
        if (transform.name == "20_2" && preParent.Find("20_3")) {
            if (preParent.Find("20_3").localPosition == new Vector3(0, 60, 0)) {
                DragTool dt3 = preParent.Find("20_3").GetComponent<DragTool>();
                dt3.col.enabled = true;
                dt3.rb.constraints = RigidbodyConstraints2D.None;
                dt3.rb.simulated = true;
                dt3.transform.localScale = Vector3.one;
                dt3.transform.SetParent(cont);
                dt3.gameObject.layer = LayerMask.NameToLayer("DragLayer");
            }
        }
        if (transform.name == "20_4" && preParent.Find("20_5"))
        {
            if (preParent.Find("20_5").localPosition == new Vector3(0, 60, 0))
            {
                DragTool dt3 = preParent.Find("20_5").GetComponent<DragTool>();
                dt3.col.enabled = true;
                dt3.rb.constraints = RigidbodyConstraints2D.None;
                dt3.rb.simulated = true;
                dt3.transform.localScale = Vector3.one;
                dt3.transform.SetParent(cont);
                dt3.gameObject.layer = LayerMask.NameToLayer("DragLayer");
            }
        }
    }

    public override void OnDragAction (UGUIDrag aDrag, PointerEventData eventData) {
        
    }
    /// <summary>
    /// Scans the hovered colliders for a pour target. Item "45" over "CupCol", or "70_1" or "70_2"
    /// over "WineCol", starts pouring only if none of the target's "water" children is active,
    /// meaning the vessel is empty. The first match ends the scan.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject) {
                if (transform.name == "45" && colls[i].transform.name == "CupCol") {
                    for (int j = 0; j < colls[i].transform.parent.Find ("water").childCount; j++) {
                        if (colls[i].transform.parent.Find ("water").GetChild (j).gameObject.activeSelf) {
                            return;
                        }
                    }
                    StartCoroutine (HoverColliderAction45 (colls, i));
                    return;
                }
                if (transform.name == "70_1" || transform.name == "70_2") {
                    if (colls[i].transform.name == "WineCol") {
                        for (int j = 0; j < colls[i].transform.parent.Find ("water").childCount; j++) {
                            if (colls[i].transform.parent.Find ("water").GetChild (j).gameObject.activeSelf) {
                                return;
                            }
                        }
                        StartCoroutine (HoverColliderAction70 (colls, i));
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Pours into a cup by taking over from the drag. It disables this item's drag, the cup's
    /// collider and the cup's drag. It pins the item at world offset (-0.4, 1.1) from the cup,
    /// loops a pouring sound, and fades the cup's first water child in over 2 s while "1" tilts to
    /// -45 and "zhuzhu" shows. It then untilts, re-enables everything and releases the item under
    /// physics. The cup now has an active water child, so hovering over it will not start the pour
    /// again.
    /// </summary>
    IEnumerator HoverColliderAction45(Collider2D[] colls, int i)
    {
		uiController.isDraging = false;
		drag.enabled = false;
		colls [i].GetComponent<BoxCollider2D> ().enabled = false;
		var dt = colls [i].transform.parent.GetComponent<DragTool> ();
		dt.drag.enabled = false;
		transform.SetParent (cont);
		transform.position = colls [i].transform.position + new Vector3 (-0.4f, 1.1f, 0);
		Util.PlayMusic ("Pouring juice", (str) => {
			currentSound = str;
		},1.0f, true);
		colls [i].transform.parent.Find ("water").GetChild(0).gameObject.SetActive(true);
		colls [i].transform.parent.Find ("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2f);
		transform.Find("1").DOLocalRotate(new Vector3(0, 0, -45f), 0.1f);
		transform.Find ("zhuzhu").gameObject.SetActive (true);
		yield return new WaitForSeconds (2);
		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
		transform.Find ("1").DOLocalRotate (new Vector3 (0, 0, 0f), 0.1f);
		transform.Find ("zhuzhu").gameObject.SetActive (false);
		dt.drag.enabled = true;
		colls [i].GetComponent<BoxCollider2D> ().enabled = true;
		rb.constraints = RigidbodyConstraints2D.None;
		rb.simulated = true;
		col.enabled = true;
		image.raycastTarget = true;
		drag.enabled = true;
		transform.localScale = Vector3.one;
		Util.PlaySoundName ("Drag2", 1.0f);
	}

	/// <summary>
	/// Same sequence as HoverColliderAction45, but with world offset (-0.35, 0.8) from the wine
	/// target, no "zhuzhu" child, and the sound GUID kept in currentSound1.
	/// </summary>
	IEnumerator HoverColliderAction70(Collider2D[] colls, int i)
	{
		uiController.isDraging = false;
		drag.enabled = false;
		colls [i].GetComponent<BoxCollider2D> ().enabled = false;
		var dt = colls [i].transform.parent.GetComponent<DragTool> ();
		dt.drag.enabled = false;
		transform.SetParent (cont);
		transform.position = colls [i].transform.position + new Vector3 (-0.35f, 0.8f, 0);
		Util.PlayMusic ("Pouring juice", (str) => {
			currentSound1 = str;
		},1.0f, true);
		colls [i].transform.parent.Find ("water").GetChild(0).gameObject.SetActive(true);
		colls [i].transform.parent.Find ("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2f);
		transform.Find("1").DOLocalRotate(new Vector3(0, 0, -45f), 0.1f);
		yield return new WaitForSeconds (2);
		if (!string.IsNullOrEmpty(currentSound1))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound1);
			currentSound1 = null;
		}
		transform.Find ("1").DOLocalRotate (new Vector3 (0, 0, 0f), 0.1f);
		dt.drag.enabled = true;
		colls [i].GetComponent<BoxCollider2D> ().enabled = true;
		rb.constraints = RigidbodyConstraints2D.None;
		rb.simulated = true;
		col.enabled = true;
		image.raycastTarget = true;
		drag.enabled = true;
		transform.localScale = Vector3.one;
		Util.PlaySoundName ("Drag2", 1.0f);
	}

    /// <summary>
    /// Leaving a collider stops the currentSound loop and hides the "pDrop" and "Smoke" effects.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
		if (!string.IsNullOrEmpty (currentSound)) {
			AudioManager.Instance.StopMusicByGUID (currentSound);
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
    /// <summary>
    /// Picks the drop target and stores it in nowCollider, which OnEndDragAction reads next.
    /// Colliders are checked in array order. For each one the rules are tried in turn: hands, head,
    /// trash, Plate1, Plate2, towel rooms, CaseRoom, then the original parent. Most matching rules
    /// return at once.
    /// </summary>
    public override void OnDropColliderAction (UGUIDrag aDrag, Collider2D[] colls) {
		if (!string.IsNullOrEmpty (currentSound)) {
			AudioManager.Instance.StopMusicByGUID (currentSound);
			currentSound = null;
		}
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject) {
                if (canHand)
                {
                    // Dropping into a hand that already holds exactly one child first detaches
                    // that child to cont and resets its state, owner and target so it falls. This
                    // item then becomes the held object, recorded in dtp.getObj, owner and state
                    // "get".
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        var dtp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        
                        if (colls[i].transform.childCount == 1)
                        {
                            Transform t = colls[i].transform.GetChild(0);
                            t.SetParent(cont);
                            if (t.GetComponent<DragTool>()) {
                                var dt2 = t.GetComponent<DragTool>();
                                dt2.rb.constraints = RigidbodyConstraints2D.None;
                                dt2.col.enabled = true;
                                dt2.rb.simulated = true;
                                dt2.state = null;
                                dt2.owner = null;
                                dt2.nowCollider = null;
                            } else if (t.GetComponent<DragToolDeco>()) {
                                var dt2 = t.GetComponent<DragToolDeco>();
                                dt2.rb.constraints = RigidbodyConstraints2D.None;
                                dt2.col.enabled = true;
                                dt2.rb.simulated = true;
                                dt2.state = null;
                                dt2.owner = null;
                                dt2.NowCollider = null;
                            }
                        }
                        
                        nowCollider = colls[i].transform;
                        state = "get";
                        dtp.getObj = transform;
                        owner = dtp;
                        // The grab clip is chosen by the owner's "sit" state, by which hand was
                        // used, and by whether the other hand is empty.
                        if (dtp.state=="sit")
                        {
                            if(colls[i].transform.name== "HandL")
                            {
                                if (dtp.handR.childCount == 0)
                                {
                                    dtp.modelSpine.PlayAnim(15, false);
                                } else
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
                            {
                                if (dtp.handR.childCount == 0)
                                {
                                    dtp.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    dtp.modelSpine.PlayAnim(13, false);
                                }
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
                        return;
                    }
                }
                if (canEat || canDrink)
                {
                    // Feeding at "Head". An item with a "water" group feeds only if at least one
                    // water child is active. For example, with 3 children all inactive the loop
                    // ends with j == 3, which equals the count, so the method returns. Items
                    // without "water" always feed.
                    if (colls[i].transform.name == "Head")
                    {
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
                                return;
                            }
                        }
                        StartCoroutine(HoverColliderAction2(colls, i));
                        return;
                    }
                }
                // Items that have a "trash" child are never binned. The others lose drag, shrink
                // to zero over 2 s, and then store "_drag" as false so Start will not restore
                // them. This branch does not return, so a later collider in the array can still
                // replace nowCollider.
                if (colls[i].transform.name == "trash" && !transform.Find("trash")) {
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                    transform.DOScale(0, 2).OnComplete(()=> {
                        SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);
                    });
                    Util.PlaySoundName("Open trash bin", 1.0f);
                }
                // Plate and towel slots accept the item only while they have no children, so each
                // slot holds one item.
                if (transform.name.StartsWith("44_") && colls[i].transform.name == "Plate1") {
                    if (colls[i].transform.childCount != 0) {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }
                if (canEat && colls[i].transform.name == "Plate2")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }
                if (transform.name.StartsWith("20")) {
                    if (colls[i].transform.name == "TowelRoom" || colls[i].transform.name == "TowelRoom_1" || colls[i].transform.name == "TowelRoom_2") {
                        if (colls[i].transform.childCount != 0) {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
				// CaseRoom takes any item except the listed names and items with a "Plate2" child.
				// "20" items switch to the flat 80x50 look right away.
				if (transform.name != "33" && transform.name != "33_1" && transform.name != "33_2" && transform.name != "55"
				    && transform.name != "53" && transform.name != "61" && transform.name != "67" && !transform.Find("Plate2") && colls[i].transform.name == "CaseRoom")
                {
                    nowCollider = colls[i].transform;
                    if (transform.name.StartsWith("20"))
                    {
                        transform.Find("1").gameObject.SetActive(false);
                        transform.Find("1_1").gameObject.SetActive(true);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector3(80, 50);
                        transform.GetComponent<BoxCollider2D>().offset = new Vector2(0, -18);

                    }
                    return;
                }
                // Choosing the original parent makes OnEndDragAction put the item back at its
                // recorded position and sibling index.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
       
    }
    public override void OnEndDragAction (UGUIDrag aDrag, PointerEventData eventData) {
        SendEvt();
		MainAppUtil.Instance.CheckRateUs ();
        uiController.isDraging = false;
        // Physics is turned off first. Only the branch with no target turns it back on.
        rb.simulated = false;
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            // isMiddle centres the item on the target. A held item is then shifted by minus its
            // "pos_1" offset so that point sits on the hand: a "pos_1" at (10, -30) gives a local
            // position of (-10, 30).
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition = transform.localPosition + new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }
            if (nowCollider == preParent)
            {
                // GetComponent<DragToolLevel39>() returns this same component, so these are the
                // values recorded in Awake.
                transform.localPosition = GetComponent<DragToolLevel39>().preLocalPositon;
                int index = GetComponent<DragToolLevel39>().preSiblingIndex;
                transform.SetSiblingIndex(index);
            }
            CheckTriggerEvent();
            // Items with a "trash" child skip saving child positions.
            if (!transform.Find("trash")) {
                SaveChildrenPosition();
            }
        }
        else
        {
            // With no target, the item is released into cont with physics on. Every child
            // rigidbody has only its rotation frozen, so the children can still move.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            Rigidbody2D[] mChildRgs = GetComponentsInChildren<Rigidbody2D>();
            foreach (Rigidbody2D rg in mChildRgs)
            {
                rg.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // Clamps the world x between uiController.checkL and checkR.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if(transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
			// Pushes the local x out of two bands on each side. For example, -1500 becomes -1636,
			// -1400 becomes -1320, 1500 becomes 1640, and 1400 becomes 1300.
			if (transform.parent == cont && transform.localPosition.x > -1636 && transform.localPosition.x < -1450){
				transform.SetLocalPosX (-1636);
			}
			if (transform.parent == cont && transform.localPosition.x >= -1450 && transform.localPosition.x < -1320){
				transform.SetLocalPosX (-1320);
			}
			if (transform.parent == cont && transform.localPosition.x > 1450 && transform.localPosition.x < 1640){
				transform.SetLocalPosX (1640);
			}
			if (transform.parent == cont && transform.localPosition.x > 1300 && transform.localPosition.x <= 1450){
				transform.SetLocalPosX (1300);
			}
        }
        if (transform.Find("dragEffect"))
        {
            // Stops the particle component before hiding its object.
            if (transform.GetComponentInChildren<Particle2DUGUI>()) {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop ();
            }
            transform.Find("dragEffect").gameObject.SetActive(false);
        }
        // "20" items always end a drag with the 80x50 size and -18 collider offset, whichever
        // child look is showing.
        if(transform.name.StartsWith("20"))
        {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(80, 50);
            transform.GetComponent<BoxCollider2D>().offset = new Vector2(0, -18);
        }
        // Item "61" turns off the physics of the children under "GameObject" and "GameObject_1".
        // Jump's last callback turns it back on, with those bodies frozen.
        if (transform.name == "61")
        {
            if (transform.Find("GameObject")) {
                for (int i = 0; i < transform.Find("GameObject").childCount; i++) {
                    if (transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>()) {
                        transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>().simulated = false;
                    }
                }
            }
            if (transform.Find("GameObject_1"))
            {
                for (int i = 0; i < transform.Find("GameObject_1").childCount; i++)
                {
                    if (transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>())
                    {
                        transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>().simulated = false;
                    }
                }
            }
        }
        nowCollider = null;
        // isMiddle is restored because HoverColliderAction2 clears it while feeding.
        isMiddle = true;
    }
    //物体碰撞事件
    public override void TriggerEnter (Transform tran, string colLayer) {
        // Layers not in ColLayer are ignored except "99". There the item joins the water's parent,
        // stops, and shows a "sw" overlay. If "sw" does not exist yet, one is cloned from
        // uiController and sized from the item's rect: a 100x60 item gets a 120x30 "1" and a
        // 110-wide "line".
        if (!CheckLayerRight (colLayer)) {
            if(colLayer == "99")//检查是否碰到妈妈水面
            {
                transform.SetParent(tran.parent);
                StopMove();
                uiController.ShowWaterEffect(transform);
                if (transform.Find("sw")) {
                    transform.Find("sw").gameObject.SetActive(true);
                } else {
                    GameObject go = Object.Instantiate(uiController.transform.Find("sw").gameObject);
                    go.gameObject.name = "sw";
                    go.transform.SetParent(transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localEulerAngles = Vector3.zero;
                    go.transform.localPosition = Vector3.zero;
                    go.gameObject.SetActive(true);
                    go.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20f);
                    go.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2);
                    go.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10f);
                }
                // The item bobs 20 units down and back for ever (yoyo, -1 loops) until the DOKill
                // in OnBeginDragAction.
                transform.DOLocalMoveY(-20, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
            return;
        }
        if (transform.name.StartsWith("20"))
        {
            transform.Find("1").gameObject.SetActive(false);
            transform.Find("1_1").gameObject.SetActive(true);
        }
        // Landing on layers "3", "4" or "5" switches physics off and freezes the body, so the item
        // stays put.
        if (colLayer == "3" || colLayer == "4" || colLayer == "5")
        {
            transform.GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        }
        transform.localScale = new Vector3(1f, 1f, 1f);
        // The item takes the hit collider's parent as its new parent, and CheckTriggerEvent
        // receives tran so it checks that same parent.
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
        if (!transform.Find("trash")) {
            SaveChildrenPosition();
        }
    }
    /// <summary>
    /// Puts the item back on the UI layer, zeroes its velocity, freezes it and turns off its
    /// collider, so it raises no more triggers until the next drag turns them on. It shows the "s"
    /// marker hidden at drag start.
    /// </summary>
    public override void StopMove () {
        Util.PlaySoundName("Drag2", 1.0f);
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
        if (transform.Find("s")) {
            transform.Find("s").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Plays a settle bounce of +45, -45, +15 and -15 local units in 0.65 s, which nets to zero
    /// movement. Before that it lifts the item to world y -4.5 if it is below -4.6, and to local y
    /// -430 if it sits in cont below that.
    /// </summary>
    void Jump () {
        if (isJump) {
            return;
        }

        if (transform.position.y < -4.6) {
            transform.SetPosY(-4.5f);
        }
        if (transform.parent == cont 
			&& transform.localPosition.y < -430) {
            transform.SetLocalPosY(-430);
        }

        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        transform.DOLocalMoveY (45, 0.2f).SetRelative ().OnComplete (() => {
            transform.DOLocalMoveY (-45, 0.15f).SetRelative ().OnComplete (() => {
                transform.DOLocalMoveY (15, 0.15f).SetRelative ().OnComplete (() => {
                    transform.DOLocalMoveY (-15, 0.15f).SetRelative ().OnComplete (() => {
                        isJump = false;
                        if (transform.name == "61") {
                            if (transform.Find("GameObject"))
                            {
                                for (int i = 0; i < transform.Find("GameObject").childCount; i++)
                                {
                                    if (transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>())
                                    {
                                        transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>().simulated = true;
                                        transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                    }
                                }
                            }
                            if (transform.Find("GameObject_1"))
                            {
                                for (int i = 0; i < transform.Find("GameObject_1").childCount; i++)
                                {
                                    if (transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>())
                                    {
                                        transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>().simulated = true;
                                        transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                    }
                                }
                            }
                        }
                    });
                });
            });
        });
    }

    /// <summary>
    /// Deletes the saved record under GetPreKey and re-enables dragging, undoing the drag lock set
    /// for trashed or eaten items.
    /// </summary>
    public override void ResetPosition () {
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }
    string preKey;
    string parentKey;
    /// <summary>
    /// Builds a key from the ancestor names below "Content". An item "45" under "Shelf" under
    /// "Content" gives "Shelf/45". The result is cached on first use, so later reparenting does not
    /// change it. If "Content" is not found within 20 levels, the key stays null and null is
    /// returned.
    /// </summary>
    string GetPreKey () {
        if (!string.IsNullOrEmpty (preKey)) {
            return preKey;
        }
        string texts = gameObject.name;
        Transform tran = transform.parent;
        if (tran) {
            for (int j = 0; j < 20; j++) {
                if (tran.name != "Content") {
                    texts = tran.name + "/" + texts;
                    tran = tran.parent;
                } else {
                    preKey = texts;
                    return preKey;
                }
            }
        }
        return preKey;
    }
    /// <summary>
    /// Hides "pDrop". It checks the collider's parent when one is given, otherwise the item's own
    /// parent, which after a drop is nowCollider. Item "101" placed under "xue" shows "sp", which
    /// OnBeginDragAction hides again.
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
        }
        var col = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && col.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
      
    }
    /// <summary>
    /// Feeds the player. It locks the player's drag, disables the head collider and sets isMiddle
    /// to false so the end-drag handler does not re-centre the item.
    /// </summary>
    IEnumerator HoverColliderAction2(Collider2D[] colls, int i)
    {
        image.raycastTarget = false;
        nowCollider = colls[i].transform;
        isMiddle = false;
        colls[i].GetComponent<BoxCollider2D>().enabled = false;
        var dtp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
        dtp.drag.enabled = false;
        dtp.isLocked = true;
        // Offsets the item by its own "pos" child so that point lands on the head. A sitting
        // player without BabySpine adds 0.15 downward, and a BabySpine player adds 0.18 upward.
        var addV = Vector3.zero;
        if (transform.Find("pos"))
        {
            addV = transform.position - transform.Find("pos").position;
        }
        if (dtp.state=="sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>()) {
            addV = addV + new Vector3(0, -0.15f, 0);
        }
        if(colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
        {
            addV = addV + new Vector3(0, 0.18f, 0);
        }
        transform.position = colls[i].transform.position + addV;

        rb.simulated = false;
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<UGUIDrag>().enabled = false;
        dtp.PlayEatAnim(true);
        // Food without a "water" group plays "eat_cream". Anything with "water", or any drink-only
        // item, plays "Drink2".
        if (canEat)
        {
            
            if (!transform.Find("water"))
            {
                Util.PlayMusic("eat_cream", (str) => {
                    currentSound = str;
                },1.0f, true);
            } else
            {
                Util.PlayMusic("Drink2", (str) => {
                    currentSound = str;
                },1.0f, true);
            }
            
        }
        else
        {
            Util.PlayMusic("Drink2", (str) => {
                currentSound = str;
            },1.0f, true);
        }
        // Each active water child fades out over 2 s before it is deactivated, one after another.
        // Two active layers therefore take 4 s. Food without water instead shrinks away and is
        // saved as gone.
        if (transform.Find("water"))
        {
            for (int j = 0; j < transform.Find("water").childCount; j++)
            {
                if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                {
                    transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0, 2);
                    yield return new WaitForSeconds(2);
                    transform.Find("water").GetChild(j).gameObject.SetActive(false);
                }
            }
        }
        else if (canEat)
        {
            transform.transform.DOScale(0, 2).OnComplete(()=> {
                SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);
            });
        }
        // Feeding only starts for canEat or canDrink items, so this extra 2 s wait applies exactly
        // when the item has no "water" group.
        if (!(canEat && transform.Find("water") || canDrink && transform.Find("water")))
        {
            yield return new WaitForSeconds(2);
        }
        dtp.PlayEatAnim(false);
		if (!string.IsNullOrEmpty(currentSound)) {
			AudioManager.Instance.StopMusicByGUID (currentSound);
			currentSound = null;
		}
        dtp.drag.enabled = true;
        dtp.isLocked = false;
        image.raycastTarget = true;
        colls[i].GetComponent<BoxCollider2D>().enabled = true;
        // Eaten food returns 10 s later to its original parent and position at unit scale, with
        // physics off and drag re-enabled.
        if (canEat && !transform.Find("water"))
        {
            yield return new WaitForSeconds(10);
            transform.SetParent(GetComponent<DragToolLevel39>().preParent);
            transform.localPosition = GetComponent<DragToolLevel39>().preLocalPositon;
            transform.localScale = Vector3.one;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            GetComponent<Rigidbody2D>().simulated = false;
            drag.enabled = true;
        }
        else
        {
            // Anything else is dropped into cont. The body is left kinematic and unsimulated for
            // one frame, then set to Dynamic and simulated with its collider on, so it falls from
            // the head.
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
            Util.PlaySoundName("Drag2", 1.0f);
        }
    }
}
