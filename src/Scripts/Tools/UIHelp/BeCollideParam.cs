/*
 * Inspector data that decides what a dragged owner does against BeCollide boxes when it is
 * released or hovered. DropCollide.Init must run before use; it stores the owner and passes it on
 * to HoverSearch. On release, DoCollide accepts a box only if CorrectID passes, adds the owner to
 * it, and runs the first function entry whose mBoxID equals the box ID through MyReflex on the
 * owner. HoverIn runs a matching entry once for each box entered, and HoverOut forgets that box so
 * entering it again fires once more.
 */
using UnityEngine;

[System.Serializable]
public class BoxCollideParam {
    [Header("BoxID")]
    public int mBoxID;
    [Header("执行函数列表")]
    public FunData mFunction;
}

[System.Serializable]
public class DropCollide {
    [Header("拖拽开始音效:不填默认Drag1")]
    public SoundParam mStartDragSound;
    [Header("拖拽结束音效:不填默认Drag2")]
    public SoundParam mEndDragSound;
    [Header("松开时需检测容器BoxID列表:-1、任意id均可")]
    public int[] mJudgeBoxIDList;
    [Header("碰撞执行函数列表")]
    public BoxCollideParam[] mCollideFuns;
    [Header("Hover时碰撞检测参数")]
    public HoverSearch mHoverSearch;

    [System.Serializable]
    public class HoverSearch {
        [Header("碰撞执行函数列表")]
        public BoxCollideParam[] mCollideFuns;

        protected BeCollide mHoverBox;
        protected DragTool mOwner;

        public BeCollide HoverBox { get { return mHoverBox; }}

        public void Init(DragTool owner) {
            mOwner = owner;
        }

        public bool HoverIn(Collider2D collide) {
            if (HKTools.IsEmpty(mCollideFuns)) {
                return false;
            }
            var beCollide = collide.transform.GetComponent<BeCollide>();
            if (beCollide == null) {
                return false;
            }
            var exit = false;
            BoxCollideParam matchParam = null;
            // The loop leaves matchParam on the first entry whose mBoxID equals the box's mID;
            // exit separates a real match from a loop that simply ran out.
            for (int i = 0; i < mCollideFuns.Length; i++) {
                matchParam = mCollideFuns[i];
                if (beCollide.mID == matchParam.mBoxID) {
                    exit = true;
                    break;
                }
            }
            if (!exit) {
                return false;
            }
            // Repeated HoverIn calls on the same box report a hit without running the function
            // again.
            if (mHoverBox == beCollide) {
                return true;
            }
            mHoverBox = beCollide;
            MyReflex.InitFunction(mOwner, matchParam.mFunction).Invoke();
            return true;
        }

        public void HoverOut() {
            if (mHoverBox != null) {
                mHoverBox = null;
            }
            MyDebug.Print("HoverSearch.HoverOut", PrintStackType.OnlyLastFun);
        }
    }

    public void Init(DragTool owner) {
        mOwner = owner;
        mHoverSearch.Init(owner);
    }

    public bool DoCollide(BeCollide beCollide) {
        if (!CorrectID(beCollide)) {
            return false;
        }
        // The owner has to be a DragToolLevel46 for this cast, because AddChild takes that type.
        beCollide.AddChild((DragToolLevel46)mOwner);
        if (!HKTools.IsEmpty(mCollideFuns)) {
            for (int i = 0; i < mCollideFuns.Length; i++) {
                if (mCollideFuns[i].mBoxID == beCollide.mID) {
                    MyReflex.InitFunction(mOwner, mCollideFuns[i].mFunction).Invoke();
                    break;
                }
            }
        }
        return true;
    }

    private bool CorrectID(BeCollide source) {
        if (HKTools.IsEmpty(mJudgeBoxIDList)) {
            return false;
        }
        // A box that belongs to the owner itself is refused, so an item cannot drop into its own
        // container.
        if (source.IsSelf(mOwner)) {
            return false;
        }
        for (int i = 0; i < mJudgeBoxIDList.Length; i++) {
            // For example, the list {3, -1} accepts a box with ID 7 through the -1 entry, while
            // the list {3} rejects it.
            if (mJudgeBoxIDList[i] == -1 || mJudgeBoxIDList[i] == source.mID) {
                return true;
            }
        }
        return false;
    }

    private DragTool mOwner;
}
