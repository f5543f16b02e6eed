/*
 * Holds the settings and logic for dropping a dragged object onto a character. JudgeCollide checks
 * the hit collider against named body areas and may evict an object already there. It then picks
 * the transform the dragged object attaches to, optionally swaps a character bone sprite through
 * AddToBone, and runs a configured method.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerCollideParam
{
    [Header("角色碰撞区名字")]
    public string mPartName;
    [Header("执行函数列表")]
    public FunData mFunction;
}

[Serializable]
public class RoleCollideParam32
{
    [Header("需要检测与人物碰撞的区域名")]
    public string[] mJudgeRoleAreaNames;
    [Header("对应指向角色骨骼动画id，没有就直接放碰撞者身上")]
    public int[] mNavigateBoneID;
    [Header("同位置有物体，是否替换")]
    public SamePosReplaceType mReplaceType;
    [Header("碰撞后执行函数参数")]
    public FunData mFun;
    /// <summary>
    /// Built on the first successful collision, bound to the drag passed on that call, and reused
    /// on every later call.
    /// </summary>
    ReflexMethodData mMethodData;

    /// <summary>
    /// 判断是否可与给定角色碰撞.不同的角色都需要先检查碰撞.注意箭头尾部不能为空
    /// </summary>
    public bool JudgeCollide(HKDragToolsBase32 drag, Collider2D collider)
    {
        if (HKTools.IsEmpty(mJudgeRoleAreaNames))
        {
            return false;
        }
        string dragName = drag.transform.name;
        string name = collider.name;
        Transform curCollider = null;
        // The collider's parent must carry DragToolPlayer, and a character whose modelSpine age is
        // "baby" never accepts a drop.
        DragToolPlayer player = collider.transform.parent.GetComponent<DragToolPlayer>();
        if (player == null || player.modelSpine.age == "baby")
        {
            return false;
        }

        for (int x = 0; x < mJudgeRoleAreaNames.Length; x++)
        {
            if (name == mJudgeRoleAreaNames[x])
            {
                curCollider = collider.transform; ;

                //目标点已有物品
                if (mReplaceType != SamePosReplaceType.NoJudge && curCollider.childCount > 0)
                {
                    HKDragToolsBase32 have = null;
                    for (int i = 0; i < curCollider.childCount; i++)
                    {
                        have = curCollider.GetChild(i).GetComponent<HKDragToolsBase32>();
                        if (have != null)
                        {
                            if (mReplaceType == SamePosReplaceType.NoneAdd) return false;
                            else if (mReplaceType == SamePosReplaceType.Replace)
                            {
                                have.transform.parent = have.GetCont();
                                have.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                                have.StartFall();
                                break;
                            }
                        }
                    }
                }
                drag.collidePlayer = collider.transform.parent;
                // Bone ids are matched to area names by index, so an area past the end of
                // mNavigateBoneID gets no bone change. Names starting with Obj_43 attach to the
                // forehead seat, and anything else attaches to the hit collider.
                if (mNavigateBoneID.Length > x)
                {
                    drag.nowCollider = collider.transform;
                    AddToBone(drag, collider.transform.parent, mNavigateBoneID[x]);
                }
                else if (dragName.StartsWith("Obj_43"))
                {
                    drag.nowCollider = curCollider.parent.Find("HKBodySeat/ForeHead");
                }
                else
                {
                    drag.nowCollider = curCollider;
                }
                if (mFun.HaveFun())
                {
                    if (mMethodData == null)
                    {
                        mMethodData = MyReflex.InitFunction(drag, mFun);
                    }
                    mMethodData.Invoke();
                }

                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 挂载骨骼
    /// </summary>
    private void AddToBone(HKDragToolsBase32 drag, Transform player, int id)
    {
        DragToolPlayer _player = player.GetComponent<DragToolPlayer>();
        // The sprite comes from the drag's own States child named after the bone's slot, so that
        // child must exist and carry an Image.
        string slotName = _player.modelSpine.GetBoneById(id).slotName;
        Sprite sprite = drag.transform.Find("States/" + slotName).GetComponent<UnityEngine.UI.Image>().sprite;
        ModelSpineManager modelSpine = _player.modelSpine;
        Transform pos = null;

        // The attach point is chosen by the collider name: Head maps to Hair, the hands to the
        // wrist seats, and the leg colliders to the leg seats.
        string curName = drag.nowCollider.name;
        if (curName == "Head")
        {
            pos = player.Find("Hair");
        }
        else if (curName == "HandL")
        {
            pos = player.Find("HKBodySeat/WristL");
        }
        else if (curName == "HandR")
        {
            pos = player.Find("HKBodySeat/WristR");
        }
        else if (curName == "CollideLegL")
        {
            pos = player.Find("HKBodySeat/LegL");
        }
        else if (curName == "CollideLegR")
        {
            pos = player.Find("HKBodySeat/LegR");
        }

        // An object already at the attach point is moved 50 units right, shown again, reset to
        // unit scale and made to fall, which clears the spot for the new one.
        if (pos.childCount > 0)
        {
            DragToolLevel32 temp = pos.GetChild(0).GetComponent<DragToolLevel32>();
            Vector3 localPos = temp.transform.localPosition;
            localPos.x += 50;
            temp.transform.localPosition = localPos;
            temp.gameObject.SetActive(true);
            temp.StartFall();
            temp.transform.localScale = Vector3.one;
        }

        drag.nowCollider = pos;
        // A negative id skips the sprite swap, but the attach point set above still stands.
        if (id >= 0)
        {
            _player.modelSpine.ChangeBone(id, sprite, true);

            //帽子相关逻辑：如果id==61(帽子)，不启用凌乱帽子
            if (id == 61)
            {
                Color noshowColor = new Color(1, 1, 1, 1);
                modelSpine.SetColor(id, noshowColor);
                modelSpine.SetEnable(62, false);//乱帽子
                modelSpine.SetEnable(63, false);//乱帽子
                modelSpine.SetEnable(64, false);//乱帽子
            }
        }
    }


}
