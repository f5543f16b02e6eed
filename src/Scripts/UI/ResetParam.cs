/*
 * Remembers a parent, sibling index and world position for one transform and reapplies them on
 * request. JudgeResetParam does nothing until Init sets a parent; Clear drops the parent and index
 * but not mPosition.
 */
using UnityEngine;
public class ResetParam {

    public Transform mParent;
    public int mIndex;
    public Vector3 mPosition;
    private Transform mOwner;

    public ResetParam(Transform source) {
        mOwner = source;
        Clear();
    }

    public void Init(Transform parent, int index, Vector3 pos) {
        mParent = parent;
        mIndex = index;
        mPosition = pos;
    }

    public void JudgeResetParam() {
        if (mParent == null) {
            return;
        }
        mOwner.SetParent(mParent);
        mOwner.SetSiblingIndex(mIndex);
        mOwner.position = mPosition;
    }

    public void Clear() {
        mParent = null;
        mIndex = -1;
    }
}
