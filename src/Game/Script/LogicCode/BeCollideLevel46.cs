/*
 * Level-specific collision behaviour built on BeCollide. It shrinks the first child away with
 * DOTween, and for IDs 5, 7 and 13 it fails the condition check while a child box still holds
 * items. For the parents Obj_21 and Obj_40 it keeps a "Bg" object visible only on the front item.
 */
using DG.Tweening;
using UnityEngine;

public class BeCollideLevel46 : BeCollide
{
  public const float FruitFlySec = 1f;

  /// <summary>
  /// 创造冰川
  /// </summary>
  public void CreateIce()
  {
    RectTransform tIce = mChildrenList[0];
    // The move to the local origin and the scale to zero run side by side over the same
    // FruitFlySec, so the child shrinks into its parent's centre.
    tIce.DOLocalMove(Vector3.zero, FruitFlySec);
    tIce.DOScale(Vector3.zero, FruitFlySec);
  }

  protected override bool JudgeCondition()
  {
    // Only IDs 5, 7 and 13 are checked; every other ID passes.
    if (mID == 5 || mID == 7 || mID == 13)
    {
      if (mCloseChildrenBoxType == CloseChildrenBoxType.None)
      {
        return true;
      }
      UnityEngine.Transform topChild = GetTopChild();
      if (topChild == null)
      {
        return true;
      }
      // Under CloseExceptLastOne the check fails while any "Box" child that has a BeCollide still
      // has something under its "Pos" node. Every other close type fails outright.
      if (mCloseChildrenBoxType == CloseChildrenBoxType.CloseExceptLastOne)
      {
        UnityEngine.Transform item = null;
        for (int i = 0; i < topChild.childCount; i++)
        {
          item = topChild.GetChild(i);
          if (item.name.StartsWith("Box"))
          {
            if (item.GetComponent<BeCollide>() != null)
            {
              if (item.Find("Pos").childCount > 0)
              {
                return false;
              }
            }
          }
        }
      }
      else
      {
        return false;
      }
    }

    return true;
  }

  /// <summary>
  /// 当子类互换时
  /// </summary>
  protected override void OnReplaceChildren()
  {
    //Obj_21 Obj_40
    if (transform.parent.name == "Obj_21" || transform.parent.name == "Obj_40")
    {
      if (mPosNode.childCount > 0)
      {
        // Hide Bg on every item from index 1 on, then show it on index 0, so exactly one Bg is
        // visible. An empty mPosNode is left untouched.
        for (int i = 1; i < mPosNode.childCount; i++)
        {
          mPosNode.GetChild(i).Find("Bg").gameObject.SetActive(false);
        }

        mPosNode.GetChild(0).Find("Bg").gameObject.SetActive(true);
      }
    }
  }

  /// <summary>
  /// 当子类脱离时
  /// </summary>
  /// <param name="moveOutTrans"></param>
  protected override void OnChildMoveOut(UnityEngine.Transform moveOutTrans)
  {
    if (transform.parent.name == "Obj_21" || transform.parent.name == "Obj_40")
    {
      // An item leaving the group gets its Bg shown again.
      moveOutTrans.Find("Bg").gameObject.SetActive(true);
    }
  }
}
