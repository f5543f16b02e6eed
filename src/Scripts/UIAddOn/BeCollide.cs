/*
 * A container that accepts dragged DragToolLevel46 items as children of its Pos node, limits how
 * many it holds and lays them out. AddChild checks the mCanAdd, capacity and JudgeCondition gates,
 * then parents the item, freezes it and registers this box with it. RemoveChild, called when the
 * item starts a new drag, undoes that bookkeeping. After each change, RefreshCurChildren rebuilds
 * mChildrenList from Pos, toggles the children's Box colliders and may grow this object's
 * BoxCollider2D to cover them. Subclasses hook in through JudgeCondition, OnChildAdd,
 * OnReplaceChildren and OnChildMoveOut.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BeCollide : MonoBehaviour
{
    [Header("容器id")]
    public int mID;
    [Header("最大子对象数量")]
    public int mMaxNum = 1;
    [Header("放置子对象类型")]
    public ReplaceType mRePlaceType;
    [Header("若mRePlaceType为Order，子对象间距")]
    public Vector2 mDisXY = Vector2.zero;
    [Header("绘制顺序:true顺序，false倒序")]
    public bool mOrder = true;
    [Header("是否根据子对象范围来扩充Box碰撞区")]
    public bool mExpandBoxByChildren;
    [Header("关闭子对象Box类型")]
    public CloseChildrenBoxType mCloseChildrenBoxType;
    [Header("碰撞后目标执行函数")]
    public string mFunctionName;
    
    private BoxCollider2D mBoxCollider;
    /// <summary>
    /// Collider offset and size captured in Awake; expansion starts from these, and an empty box
    /// returns to them.
    /// </summary>
    private Vector2 mFirstBoxOffset = Vector2.zero;
    private Vector2 mFirstBoxSize = Vector2.zero;
    private bool mCanAdd;

    protected Transform mPosNode;
    protected List<RectTransform> mChildrenList;
    protected DragTool mOwnerDrag;
    /// <summary>
    /// Runtime type of this component, used to find mFunctionName by reflection, so the name can
    /// refer to a subclass method.
    /// </summary>
    protected System.Type sType;
    /// <summary>
    /// Set once the delayed layout in Update has run.
    /// </summary>
    private bool mHaveInit;

    void Awake() 
    {
        if (sType == null) {
            sType = GetType();
        }
        mCanAdd = true;
        // The Pos child is required: Start, the layout and the capacity checks all read it.
        mPosNode = transform.Find("Pos");
        var trans = transform;
        mOwnerDrag = trans.GetComponent<DragTool>();
        // Walks up from this object to find the DragTool that carries the box, stopping without
        // one at an object named Obj_ or at the root. The name check comes before moving up, so a
        // box that is itself named Obj_ and has no DragTool gets no owner.
        while (mOwnerDrag == null) {
            if (trans.name.StartsWith("Obj_")) {
                break;
            }
            trans = trans.parent;
            if (trans == null) {
                break;
            }
            mOwnerDrag = trans.GetComponent<DragTool>();
        }
        if (mMaxNum > 0) {
            mChildrenList = new List<RectTransform>(mMaxNum);
        }
        else {
            mChildrenList = new List<RectTransform>();
        }
        mBoxCollider = transform.GetComponent<BoxCollider2D>();
        mFirstBoxOffset = mBoxCollider.offset;
        mFirstBoxSize = mBoxCollider.size;
    }

    void Start() 
    {
        // Items already placed under Pos in the scene are told that this box holds them, so their
        // first drag detaches them from it.
        for (int i = 0; i < mPosNode.childCount; i++) {
            var child = mPosNode.GetChild(i).GetComponent<HKDragTools>();
            if (child != null) {
                child.SetParentBox(this);
            }
        }
        ReplaceChildren();
        RefreshCurChildren();
    }

    private void ClearCurBoxArea()
    {
        mBoxCollider.offset = mFirstBoxOffset;
        mBoxCollider.size = mFirstBoxSize;
    }

    public DragTool GetOwner() {
        return mOwnerDrag;
    }

    public bool IsSelf(DragTool source) {
        return source == mOwnerDrag;
    }

    /// <summary>
    /// A negative mMaxNum means no limit. For the three listed types, the box is full once Pos has
    /// mMaxNum children: mMaxNum 1 with one child refuses the next item, and mMaxNum 0 refuses
    /// every item.
    /// </summary>
    private bool JudgeOverflow() {
        if (mMaxNum < 0) {
            return false;
        }
        switch (mRePlaceType) {
            case ReplaceType.PosPoint:
            case ReplaceType.Order:
            case ReplaceType.NotPlace: {
                if (mMaxNum >= 0) {
                    if (mPosNode.childCount >= mMaxNum) {
                        return true;
                    }
                }
                break;
            }
            default: break;
        }
        return false;
    }

    protected virtual bool JudgeCondition() {
        return true;
    }

    public void SetCanAdd(bool canAdd) {
        mCanAdd = canAdd;
    }

    public int GetChildNum() {
        return mPosNode.childCount;
    }

    public Transform GetPosNode() {
        return mPosNode;
    }

    public bool AddChild(DragToolLevel46 source)
    {
        if (!mCanAdd) {
            return false;
        }
        if (JudgeOverflow()) {
            return false;
        }
        if (!JudgeCondition()) {
            return false;
        }
        source.rb.constraints = RigidbodyConstraints2D.FreezeAll;
        // Each listed type parents the item under Pos and moves it first when mOrder is false; any
        // other type leaves the transform in place but still runs the registration below.
        switch (mRePlaceType) {
            case ReplaceType.PosPoint: {
                source.nowCollider = mPosNode;
                source.transform.SetParent(mPosNode);
                if (!mOrder) {
                    source.transform.SetSiblingIndex(0);
                }
                break;
            }
            case ReplaceType.NotPlace: {
                source.nowCollider = mPosNode;
                source.transform.SetParent(mPosNode);
                if (!mOrder) {
                    source.transform.SetSiblingIndex(0);
                }
                // NotPlace keeps the item where it lands, so the item is told not to clear its
                // position.
                source.transform.GetComponent<DragToolLevel46>().SetNeedClearPos(false);
                break;
            }
            case ReplaceType.Order: { 
                source.nowCollider = mPosNode;
                source.transform.SetParent(mPosNode);
                if (!mOrder) {
                    source.transform.SetSiblingIndex(0);
                }
                ReplaceChildren();
                break;
            }
            default: break;
        }
        source.CloseSimulatorFalse();
        source.rb.simulated = true;
        source.rb.constraints = RigidbodyConstraints2D.FreezeAll;
        source.SetParentBox(this);
        RefreshCurChildren();
        OnChildAdd(source);
        // Saved after parenting, so the item's reset pose is its place in this box.
        source.SaveResetParam();
        if (!HKTools.IsEmpty(mFunctionName)) {
            // mFunctionName is looked up on the runtime type stored in sType.
            MyReflex.DoMethod(this, sType, mFunctionName);
        }
        return true;
    }

    public void RemoveChild(HKDragTools source) {
        var rect = (RectTransform)source.transform;
        // Items this box does not list are ignored.
        if (!mChildrenList.Contains(rect)) {
            return;
        }
        // The item's own Box collider may have been turned off by JudgeCloseChildrenBox, so it is
        // turned back on as the item leaves.
        if (mCloseChildrenBoxType != CloseChildrenBoxType.None) {
            var boxTrans = source.transform.Find("Box");
            if (boxTrans != null) {
                boxTrans.GetComponent<BoxCollider2D>().enabled = true;
            }        
        }
        mChildrenList.Remove(rect);
        OnChildMoveOut(source.transform);
        RefreshCurChildren();
        ReplaceChildren();
        JudgeRefreshBoxCollide();
    }

    public void ReplaceChildren() {
        Vector3 pos = Vector3.zero;
        Transform child = null;
        // Only Order moves children. Each child goes to its index times mDisXY, counting from the
        // end when mOrder is false: with mDisXY (40, 0) and three children, mOrder false puts
        // child 0 at x 80 and child 2 at x 0. A 0.15 s tween runs only for a child that is not
        // already in place.
        if (mRePlaceType == ReplaceType.Order) {
            var i = 0;
            for (i = 0; i < mPosNode.childCount; i++) {
                child = mPosNode.GetChild(i);
                pos = Vector3.zero;
                int index = 0;
                if (mOrder) {
                    index = i;
                } else {
                    index = mPosNode.childCount - i - 1;
                }
                pos.x += mDisXY[0] * index;
                pos.y += mDisXY[1] * index;
                if (child.localPosition != pos) {
                    child.DOLocalMove(pos, 0.15f).SetEase(Ease.OutCubic);
                }
                // Each child here needs a DragToolLevel46 component.
                child.GetComponent<DragToolLevel46>().SetNeedClearPos(false);
            }
        }
        OnReplaceChildren();
    }

    private void JudgeRefreshBoxCollide() {
        if (!mExpandBoxByChildren) {
            return;
        }
        if (mChildrenList.Count < 1) {
            ClearCurBoxArea();
            return;
        }
        // The box edges are moved into Pos-local space so they can be compared with child
        // positions, and each child's local position is treated as the centre of its rect; adding
        // deltaPos converts the union back. For example, Pos at (0,-100), box offset zero and size
        // (200,100), and one child at (0,0) sized 300x50 give left -150, right 150, up -25 and
        // down 150, so size (300,175) and offset (0,-37.5).
        var deltaPos = mPosNode.localPosition;
        Vector2 offset = mFirstBoxOffset;
        Vector2 boxSize = mFirstBoxSize;
        float left = -deltaPos.x + offset.x - boxSize.x / 2;
        float right = left + boxSize.x;
        float up = -deltaPos.y + offset.y - boxSize.y / 2;
        float down = up + boxSize.y; 
        var isChange = false;

        float curLeft = float.MaxValue;
        float curRight = float.MinValue;
        float curUp = float.MaxValue;
        float curDown = float.MinValue;
        Rect childRect;
        for (int i = 0; i < mChildrenList.Count; i++) {
            var child = mChildrenList[i];
            childRect = child.rect;
            var pos = child.localPosition;
            curLeft = (pos.x - childRect.width / 2);
            curRight = curLeft + childRect.width;
            curUp = (pos.y - childRect.height / 2);
            curDown = curUp + childRect.height;
            if (curLeft < left) {
                left = curLeft;
                isChange = true;
            }
            if (curRight > right) {
                right = curRight;
                isChange = true;
            }
            if (curUp < up) {
                up = curUp;
                isChange = true;
            }
            if (curDown > down) {
                down = curDown;
                isChange = true;
            }
        }
        // The collider is written only when some child reaches past the edges computed from the
        // first size; otherwise it is left as it is.
        if (isChange) {
            mBoxCollider.size = new Vector2(right - left, down - up);
            mBoxCollider.offset = new Vector2(left + deltaPos.x + mBoxCollider.size.x / 2, up + deltaPos.y + mBoxCollider.size.y / 2);
        }
    }

    private void RefreshCurChildren() {
        // The list mirrors the current children of Pos in sibling order; each child must be a
        // RectTransform.
        mChildrenList.Clear();
        for (int i = 0; i < mPosNode.childCount; i++) {
            mChildrenList.Add((RectTransform)mPosNode.GetChild(i));
        }
        JudgeCloseChildrenBox();
        JudgeRefreshBoxCollide();
    }

    private void JudgeCloseChildrenBox() {
        if (mCloseChildrenBoxType == CloseChildrenBoxType.None) {
            return;
        }
        Transform boxTrans = null;
        for (int i = 0; i < mChildrenList.Count; i++) {
            boxTrans = mChildrenList[i].Find("Box");
            // The top child is the last one when mOrder is true and the first otherwise. It keeps
            // its Box collider only under CloseExceptLastOne, and every other child's collider is
            // disabled. Each child needs a Box child.
            if (i == mChildrenList.Count - 1 && mOrder || i == 0 && !mOrder) {
                if (mCloseChildrenBoxType == CloseChildrenBoxType.CloseExceptLastOne) {
                    boxTrans.GetComponent<BoxCollider2D>().enabled = true;
                    continue;
                }   
            }
            boxTrans.GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    protected Transform GetTopChild() {
        // Returns the child drawn on top: the last sibling when mOrder is true, otherwise the
        // first, or null when Pos is empty.
        if (mPosNode.childCount < 1) {
            return null;
        }
        if (mOrder) {
            return mPosNode.GetChild(mPosNode.childCount - 1);
        }
        return mPosNode.GetChild(0);
    }

    void Update()
    {
        // Runs once, on the first frame, only for boxes with mMaxNum above 1, and repeats the
        // layout from Start.
        if (mHaveInit || mMaxNum <= 1) {
            return;
        }
        mHaveInit = true;
        ReplaceChildren();
        RefreshCurChildren();
    }

    protected virtual void OnChildAdd(DragToolLevel46 source) {}
    protected virtual void OnReplaceChildren() {}
    protected virtual void OnChildMoveOut(Transform moveOutTrans){}
}
