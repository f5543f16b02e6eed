/*
 * Holds one drag object's sounds, reflected callbacks, and drop and hover rules, all driven by its
 * HKDragToolsBase32 owner. Init must run first: it stores the owner, initialises both hover
 * helpers and builds the four drag-phase callbacks once. During a drag, HoverIn checks the
 * colliders under the object against character parts through HoverRole, then against containers
 * through HoverSearch, and HoverOut clears both. On release, DoCollide adds the owner to an
 * accepted container, and JudgePlayerDropCollide hands character drops to RoleCollideParam32.
 */
using System;
using UnityEngine;

//drag可以设定自己的特性
//player也可设定自己的特性，每个角色对应每个可拖拽物体都有一种状态，比如状态为不符合要求，不可添加
//每一阶段都有自己的状态，被拖出时有一个状态，角色要播放一个动画，边界ID要改变 ,被松开后这个状态又要改变一次
//状态与动画绑定
//boxCollide状态要配合，当被松开时上一个boxCollide需要设置状态。下一个boxCollide需要设置状态
//要求：下一个状态设置不变，拖拽不影响
//可以Collide的几个状态：1.当超出boxCollide范围时，鼠标还拿着可以拖拽的物体，是126的状态 
//2.离开boxCollide范围鼠标不拿着可拖拽的物体是playerCollide的func(这个状态是126结束触发的)
//3.当鼠标拿着物体鼠标在boxCollide外部时；
//4.当鼠标拿着物体鼠标在boxCollide内部时；
//不同的边界触发的函数不相同,要有不同的函数实现
//还是要有总的入口函数
[Serializable]
public class DropCollideBase32
{
    #region 参数设置
    [Header("拖拽开始音效:不填默认Drag1")]
    public SoundParamBase32 mStartDragSound;
    [Header("拖拽结束音效:不填默认Drag2")]
    public SoundParamBase32 mEndDragSound;
    [Header("OnPreDrag拖拽开始前执行函数")]
    public FunData mPreDragFunction;
    /// <summary>
    /// Built by Init; the ?. in the On* methods skips any phase whose method data is null.
    /// </summary>
    ReflexMethodData mPreDragMethodData;
    [Header("OnBeginDrag拖拽开始时执行函数")]
    public FunData mBeginDragFunction;
    ReflexMethodData mBeginDragMethodData;
    [Header("OnDraging拖拽中执行函数")]
    public FunData mDragginggFunction;
    ReflexMethodData mDraggingMethodData;
    [Header("松开时需检测容器BoxID列表:-1、任意id均可")]
    public int[] mJudgeBoxIDList;
    [Header("碰撞执行参数列表")]
    public BoxCollideParam[] mCollideFuns;
    [Header("松开时与角色碰撞处理")]
    public RoleCollideParam32 mDropRole;
    [Header("Hover时碰撞检测参数")]
    public HoverSearch mHoverSearch;
    [Header("Hover角色碰撞")]
    public HoverRole mHoverRole;
    [Header("OnEndDrag拖拽结束执行函数")]
    public FunData mEndDragFunction;
    ReflexMethodData mEndDragMethodData;
    #endregion
    HKDragToolsBase32 mOwner;

    [Serializable]
    public class HoverSearch
    {
        [Header("碰撞执行函数列表")]
        public BoxCollideParam[] mCollideFuns;
        [Header("是否持续执行")]
        public bool mFrameExcute;
        [Header("与角色碰撞执行函数列表")]
        public PlayerCollideParam[] mRoleFuns;
        //---
        protected BeCollideBase32 mHoverBox;
        protected HKDragToolsBase32 mOwner;
        public BeCollideBase32 HoverBox { get { return mHoverBox; } }
        public void Init(HKDragToolsBase32 owner)
        {
            mOwner = owner;
        }

        //Collide可能是碰撞区域，也可能是角色，可能是目前能碰撞的所有Box，也可能是当前正在碰撞Box
        private bool HoverRole(Collider2D collide)
        {
            if (HKTools.IsEmpty(mRoleFuns))
            {
                return false;
            }
            //是否是角色
            if (collide.transform.parent == null || collide.transform.parent.GetComponent<DragToolPlayer>() == null)
            {
                return false;
            }

            string collideName = collide.name;
            for (int x = 0; x < mRoleFuns.Length; x++)
            {
                if (mRoleFuns[x].mPartName == collideName)
                {
                    return true;
                }
            }
            return false;
        }

        public ReturnType HoverIn(Collider2D collide)
        {
            // NotJudge means no container rules exist, so the caller keeps looking; False means
            // this collider is not a matching container.
            if (HKTools.IsEmpty(mCollideFuns))
            {
                return ReturnType.NotJudge;
            }
            BeCollideBase32 box = collide.transform.GetComponent<BeCollideBase32>();
            if (box == null)
            {
                return ReturnType.False;
            }

            bool havePar = false;
            BoxCollideParam par = null;
            // The first parameter whose id equals the box's id is used, and par still holds it
            // after the break.
            for (int i = 0; i < mCollideFuns.Length; i++)
            {
                par = mCollideFuns[i];
                if (box.mID == par.mBoxID)
                {
                    havePar = true;
                    break;
                }
            }
            if (!havePar) return ReturnType.False;

            //这一帧前后都一样
            if (mHoverBox == box)
            {
                if (!mFrameExcute)
                {
                    return ReturnType.True;
                }
            }
            else
            {
                mHoverBox = box;
            }
            mOwner.SetCurCollider(collide.transform);
            // The method data is built again on every call here rather than cached.
            MyReflex.InitFunction(mOwner, par.mFunction).Invoke();
            return ReturnType.True;
        }

        public void HoverOut()
        {
            if (mHoverBox != null)
            {
                mHoverBox = null;
            }
        }
    }

    [Serializable]
    public class HoverRole
    {
        [Header("与角色碰撞执行函数列表")]
        public PlayerCollideParam[] mRoleFuns;
        [Header("HoverOut执行函数")]
        public FunData mFunction;
        [Header("是否持续执行")]
        public bool mFrameExcute;
        /// <summary>
        /// The character collider hovered last; it is cleared whenever a hover misses, so the next
        /// hit counts as new.
        /// </summary>
        Transform mCollider;
        protected HKDragToolsBase32 mOwner;
        public void Init(HKDragToolsBase32 owner)
        {
            mOwner = owner;
            mCollider = null;
        }
        public ReturnType HoverIn(Collider2D collide)
        {
            if (HKTools.IsEmpty(mRoleFuns))
            {
                return ReturnType.NotJudge;
            }
            //是否是角色
            if (collide.transform.parent == null || collide.transform.parent.GetComponent<DragToolPlayer>() == null)
            {
                mCollider = null;
                return ReturnType.False;
            }

            string collideName = collide.name;
            for (int x = 0; x < mRoleFuns.Length; x++)
            {
                if (mRoleFuns[x].mPartName == collideName)
                {
                    //这一帧前后都一样
                    if (mCollider == collide.transform)
                    {
                        if (!mFrameExcute)
                        {
                            return ReturnType.False;
                        }
                    }
                    else
                    {
                        mCollider = collide.transform;
                    }
                    // HoverOut later checks collidePlayer before running its function.
                    mOwner.collidePlayer = mCollider.transform.parent;
                    MyReflex.InitFunction(mOwner, mRoleFuns[x].mFunction).Invoke();
                    return ReturnType.True;
                }
            }
            mCollider = null;
            return ReturnType.False;
        }

        public void HoverOut()
        {
            mCollider = null;
            // Without an out function, collidePlayer is left as it is. With one, the function runs
            // only if a character was hovered, and collidePlayer is then cleared.
            if (!mFunction.HaveFun()) return;

            if (mOwner.collidePlayer == null)
                return;

            MyReflex.InitFunction(mOwner, mFunction).Invoke();
            mOwner.collidePlayer = null;
        }
    }

    public void Init(HKDragToolsBase32 owner)
    {
        mOwner = owner;
        mHoverSearch.Init(owner);
        mHoverRole.Init(owner);
        mPreDragMethodData = MyReflex.InitFunction(owner, mPreDragFunction);
        mBeginDragMethodData = MyReflex.InitFunction(owner, mBeginDragFunction);
        mDraggingMethodData = MyReflex.InitFunction(owner, mDragginggFunction);
        mEndDragMethodData = MyReflex.InitFunction(owner, mEndDragFunction);
    }

    public void OnPreDrag()
    {
        mPreDragMethodData?.Invoke();
    }
    public void OnBeginDrag()
    {
        mBeginDragMethodData?.Invoke();
    }
    public void OnDragging()
    {
        mDraggingMethodData?.Invoke();
    }
    public void OnEndDrag()
    {
        mEndDragMethodData?.Invoke();
    }


    public bool JudgePlayerDropCollide(Collider2D collider)
    {
        return mDropRole.JudgeCollide(mOwner, collider);
    }


    /// <summary>
    /// Returns true as soon as CorrectID passes, whatever AddChild returns. It then runs the
    /// function of the first collide parameter whose box id matches.
    /// </summary>
    public bool DoCollide(BeCollideBase32 beCollide)
    {
        if (!CorrectID(beCollide))
        {
            return false;
        }

        beCollide.AddChild(mOwner);

        if (!HKTools.IsEmpty(mCollideFuns))
        {
            for (int i = 0; i < mCollideFuns.Length; i++)
            {
                if (mCollideFuns[i].mBoxID == beCollide.mID)
                {
                    MyReflex.InitFunction(mOwner, mCollideFuns[i].mFunction).Invoke();
                    break;
                }
            }
        }
        return true;
    }

    private bool CorrectID(BeCollideBase32 source)
    {
        // An empty list rejects every container, and so does the owner's own container; -1 accepts
        // any other. With the list {3, -1}, a box with id 7 passes on the -1 entry.
        if (HKTools.IsEmpty(mJudgeBoxIDList))
        {
            return false;
        }
        if (source.IsSelf(mOwner))
        {
            return false;
        }

        for (int i = 0; i < mJudgeBoxIDList.Length; i++)
        {
            if (mJudgeBoxIDList[i] == -1 || mJudgeBoxIDList[i] == source.mID) return true;
        }
        return false;
    }

    /// <summary>
    /// Each pass skips null colliders and those without a parent, returns at the first True, stops
    /// at the first False and moves on past NotJudge. For example, with character rules set, a
    /// first collider that is not a character part ends the role pass, so a character part later in
    /// the array is not seen. The container pass then starts again from the first collider.
    /// </summary>
    public ReturnType HoverIn(Collider2D[] colls)
    {
        ReturnType retur = ReturnType.False;
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent)
            {
                retur = mHoverRole.HoverIn(colls[i]);
                if (retur == ReturnType.True)
                {
                    return retur;
                }
                else if (retur == ReturnType.False)
                {
                    break;
                }
            }
        }
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent)
            {
                retur = mHoverSearch.HoverIn(colls[i]);
                if (retur == ReturnType.True)
                {
                    return retur;
                }
                else if (retur == ReturnType.False)
                {
                    break;
                }
            }
        }
        // The result is that of the last check made: False for an empty array or when every
        // collider was skipped, and NotJudge when neither helper has rules.
        return retur;
    }

    public void HoverOut()
    {
        mHoverRole.HoverOut();
        mHoverSearch.HoverOut();
    }
}
