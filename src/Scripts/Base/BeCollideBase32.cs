/*
 * Acts as a drop container that holds dragged objects under its "Pos" child, up to mMaxNum, and on
 * overflow either rejects the newcomer or makes the first held object fall. Awake finds the owning
 * DragTool, and Start lays out and caches the existing children. AddChild reparents a
 * HKDragToolsBase32, freezes its Rigidbody2D and takes it out of simulation, re-lays the children
 * in Order mode and calls an optional method by name. Update re-lays and re-caches when the cached
 * list is longer than the real child count, meaning a child has left.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeCollideBase32 : MonoBehaviour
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
    [Header("超过最大数量后，处理方式")]
    public OverflowType mOverflowType;
    [Header("碰撞后目标执行函数")]
    public string mFunctionName;
    /// <summary>
    /// Checked first by AddChild; SetCanAdd turns accepting on or off.
    /// </summary>
    bool mCanAdd;
    protected Transform mPosNode;
    protected List<Transform> mChildrenList;
    protected DragTool mOwnerDrag;
    protected System.Type sType;
    private void Awake()
    {
        if (sType == null)
            sType = this.GetType();

        mCanAdd = true;
        mPosNode = transform.Find("Pos");
        Transform root = transform;
        mOwnerDrag = root.GetComponent<DragTool>();

        // Climbs from this object to the first ancestor carrying a DragTool, stopping without one
        // at an object whose name starts with Obj_ or at the root.
        while (mOwnerDrag == null)
        {
            if (root.name.StartsWith("Obj_")) break;
            root = root.parent;
            if (root == null) break;

            mOwnerDrag = root.GetComponent<DragTool>();
        }

        //确定mChildrenList的index不为0
        if (mMaxNum > 0)
            mChildrenList = new List<Transform>(mMaxNum);
        else
            mChildrenList = new List<Transform>();
    }

    private void Start()
    {
        ReplaceChildren();
        RefreshCurChildren();
    }

    public DragTool GetOwner()
    {
        return mOwnerDrag;
    }

    public bool IsSelf(DragTool source)
    {
        return source == mOwnerDrag;
    }

    // 是否需要因超过最大数量替换
    private bool JudgeOverflow()
    {
        // A negative mMaxNum means no limit. At the limit, NotAdd rejects the add.
        // ReplaceFirstFall starts the fall of the first child under Pos and lets the add go ahead,
        // or rejects it if that child has no HKDragToolsBase32. Any other overflow type lets the
        // add go ahead.
        if (mMaxNum < 0) return false;

        switch (mRePlaceType)
        {
            case ReplaceType.PosPoint:
            case ReplaceType.Order:
            case ReplaceType.NotPlace:
                if (mPosNode.childCount >= mMaxNum)
                {
                    if (mOverflowType == OverflowType.NotAdd) return true;
                    else if (mOverflowType == OverflowType.ReplaceFirstFall)
                    {
                        HKDragToolsBase32 dragTemp = mPosNode.GetChild(0).GetComponent<HKDragToolsBase32>();
                        if (dragTemp)
                        {
                            dragTemp.StartFall();
                        }
                        else return true;
                    }
                }
                break;
        }
        return false;
    }

    public void SetCanAdd(bool canAdd)
    {
        mCanAdd = canAdd;
    }

    public int GetChildNum()
    {
        return mPosNode.childCount;
    }

    public Transform GetPosNode()
    {
        return mPosNode;
    }

    public bool AddChild(HKDragToolsBase32 source)
    {
        if (!mCanAdd) return false;

        if (JudgeOverflow()) return false;

        switch (mRePlaceType)
        {
            case ReplaceType.PosPoint:
                //记录父物体，（NodeItem）
                source.nowCollider = mPosNode;
                source.transform.SetParent(mPosNode);
                // With mOrder false the new object becomes the first sibling instead of the last,
                // which changes its slot in the Order layout.
                if (!mOrder) source.transform.SetSiblingIndex(0);
                break;
            case ReplaceType.Order:
                source.nowCollider = mPosNode;
                source.transform.SetParent(mPosNode);
                if (!mOrder) source.transform.SetSiblingIndex(0);
                ReplaceChildren();
                break;
            case ReplaceType.NotPlace:
                source.nowCollider = mPosNode;
                source.transform.SetParent(mPosNode);
                if (!mOrder) source.transform.SetSiblingIndex(0);
                source.transform.GetComponent<DragToolLevel32>().SetNeedClearPos(false);
                break;
        }

        // The body is frozen and removed from physics simulation so it stays where the container
        // put it.
        source.CloseSimulatorFalse();
        source.rb.constraints = RigidbodyConstraints2D.FreezeAll;
        RefreshCurChildren();
        source.rb.simulated = false;

        //执行函数
        if (!HKTools.IsEmpty(mFunctionName))
        {
            MyReflex.DoMethod(this, sType, mFunctionName);
        }

        return true;
    }

    private void ReplaceChildren()
    {
        Vector3 pos = Vector3.zero;
        if (mRePlaceType == ReplaceType.Order)
        {
            int index = 0;
            for (int i = 0; i < mPosNode.childCount; i++)
            {
                Transform child = mPosNode.GetChild(i);
                pos = Vector3.zero;
                if (mOrder) index = i;
                else index = mPosNode.childCount - i - 1;
                pos.x += mDisXY[0] * index;
                pos.y += mDisXY[1] * index;
                child.localPosition = pos;
                child.GetComponent<DragToolLevel32>().SetNeedClearPos(false);
            }
        }
    }

    private void RefreshCurChildren()
    {
        mChildrenList.Clear();
        for (int i = 0; i < mPosNode.childCount; i++)
        {
            mChildrenList.Add(mPosNode.GetChild(i));
        }
    }

    private void Update()
    {
        // Skipped when mMaxNum is 1 or less, which includes the unlimited value -1.
        if (mMaxNum <= 1) return;
        //突然失去child
        if (mChildrenList.Count > mPosNode.childCount)
        {
            ReplaceChildren();
            RefreshCurChildren();
        }
    }
}
