/*
 * Drag behaviour for a player character. On release it is either placed into the collider it was
 * dropped on or returned to the scroll content as a physics body. OnEndDragAction handles both
 * cases: with a target it reparents the character, zeroes its position, freezes the body and
 * applies per-scene placement; without one it re-enables physics and clamps x between
 * uiController.checkL and checkR. A ResetParam holds an optional override pose that DoSleep fills,
 * OnEndDragAction applies through JudgeResetParam and then clears. DropItem releases objects held
 * in either hand back into the content.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using XDPaint.Controllers;
using UnityEngine.UI;

public class DragPlayerHK : DragToolPlayer
{
    public Transform mBoneLeftHandNode;
    public Transform mBoneRighHandNode;

    public const string PlayerHandLeftAnimNodeName = "Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/arm_l/forearm_l/hand_l";
    public const string PlayerHandRightAnimNodeName = "Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/arm_r_1/forearm_r_0/hand_r";
    private ResetParam mResetParam;
    /// <summary>
    /// Standard scale applied in sit and sleep rooms and after StopMove.
    /// </summary>
    protected Vector3 mStdScale = Vector3.one * 0.72f;
    protected override void Awake() 
    {   
        base.Awake();
        mResetParam = new ResetParam(transform);
    }

    public void SaveResetParam() {
        mResetParam.Init(transform.parent, transform.GetSiblingIndex(), transform.position);
    }

    protected void JudgeResetParam() {
        mResetParam.JudgeResetParam();
    }

    protected void ClearReset() {
        mResetParam.Clear();
    }

    protected override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        string boneName = transform.name;            
        uiController.SendEvt(boneName);
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        helloTime = 0;
        // nowCollider is the drop target found during the drag; null means the character was
        // released over empty space.
        if (nowCollider != null)
        {
            string sceneName = nowCollider.name;
            DOTween.Kill(transform, false);
            // Dropping onto Content1 first releases any held item and, in level 32, sends one head
            // item back to its preParent.
            if (nowCollider.name == "Content1")
            {
                if (getObj)
                {
                    DropItem();
                    getObj = null;
                }
                if(uiController.nowLevel == 32)
                {
                    DragToolLevel32 level32 = null;
                    // Only the first of the three head paths that exists is used; its item is
                    // zeroed under preParent and its position saved.
                    if(transform.Find("Head/Obj_56") != null)
                    {
                        level32 = transform.Find("Head/Obj_56").GetComponent<DragToolLevel32>();
                    }
                    else if(transform.Find("Head/Obj_146") != null)
                    {
                        level32 = transform.Find("Head/Obj_146").GetComponent<DragToolLevel32>();
                    }
                    else if(transform.Find("Head/Obj_146_2") != null)
                    {
                        level32 = transform.Find("Head/Obj_146_2").GetComponent<DragToolLevel32>();
                    }
                    if(level32 != null)
                    {
                        level32.transform.SetParent(level32.preParent);
                        level32.nowCollider = level32.preParent;
                        level32.state = null;
                        level32.transform.localPosition = Vector3.zero;
                        level32.SavePosition();
                    }
                }
                OpenCols(false);
            }
            else
            {
                OpenCols(true);
            }

            SetParentAction(nowCollider);

            // posY reads the local x before the next line zeroes it, and is later compared with
            // the x positions of peopleContent children to choose a sibling slot.
            float posY = transform.localPosition.x;  

            transform.localPosition = Vector3.zero;

            gameObject.layer = LayerMask.NameToLayer("UI");
            rb.simulated = true;
            // yongquanroom leaves the body unsimulated, while sit and sleep rooms raise the
            // character by age and rescale it to mStdScale.
            if (sceneName == "yongquanroom")
            {
                rb.simulated = false;
            }
            else if (sceneName.StartsWith("sitroom") || sceneName.StartsWith("sleeproom"))
            {
                RefreshSitPos();
                transform.localScale = mStdScale;
            }

    
            
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            col.enabled = false;
            if(sceneName == "Content1")
            {
                // The character takes the index of the first child lying to its right. For
                // example, child x values -200, 0 and 200 with posY 50 give index 2; if no child
                // lies further right, the index stays as SetParentAction left it.
                for(int i=0;i<uiController.peopleContent.childCount;i++)
                {
                    if(posY < uiController.peopleContent.GetChild(i).localPosition.x)
                    {
                        transform.SetSiblingIndex(i);
                        break;
                    }
                }
                uiController.RefreshPeopleSidebar();
                PlayEmoji(0);
            }
            
            // A pose saved by DoSleep replaces the default placement here, before SavePosition
            // stores the result.
            JudgeResetParam();
            SavePosition();
        }
        else
        {
            SetParentAction(cont);
            transform.SetSiblingIndex(-1);
            // In the huahuati state the image is hidden instead of physics being restarted.
            if (state != "huahuati")
            {
                rb.constraints = RigidbodyConstraints2D.None;
                rb.simulated = true;
                col.enabled = true;
            }
            else
            {
                image.enabled = false;
            }
            // These two checks clamp the world x between checkL and checkR, keeping y and z.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
            OpenCols(true);
            uiController.RefreshPeopleSidebar();
            JudgeResetParam();
        }
        // Clearing the target and the reset pose keeps either from affecting the next drag.
        nowCollider = null;
        ClearReset();
    }

    protected virtual void RefreshSitPos() {
        // Sets the local y offset on the seat: kid 50, baby 60, any other age 10.
        if (modelSpine.age == "kid") {
            transform.localPosition = new Vector3(0, 50, 0);
        }
        else if (modelSpine.age == "baby") {
            transform.localPosition = new Vector3(0, 60, 0);
        }
        else {
            transform.localPosition = new Vector3(0, 10, 0);
        }
    }

    public override void StopMove()
    {
        base.StopMove();
        transform.localScale = mStdScale;
        Util.PlaySoundName("Drag2");
    }
    public override void DropItem()
    {
        // Runs only while something is held; each hand counts only if it has exactly one child.
        if (getObj)
        {
            getObj = null;
            for (int i = 0; i < 2; i++)
            {
                if (i == 0 && handL.childCount == 1)
                {
                    getObj = handL.GetChild(0);
                }
                else if (i == 1 && handR.childCount == 1)
                {
                    getObj = handR.GetChild(0);
                }
                if (getObj == null)
                {
                    continue;
                }
                getObj.transform.SetParent(cont);
                 
                // Released items are kept at local y -460 or above under the content node.
                if (getObj.localPosition.y < -460) {
                    getObj.SetLocalPosY(-460);
                }
                // Whichever drag component the item carries gets unfrozen physics, an enabled
                // collider, cleared state and owner, and unit scale.
                if (getObj.GetComponent<DragTool>())
                {
                    DragTool drag = getObj.GetComponent<DragTool>();
                    drag.rb.constraints = RigidbodyConstraints2D.None;
                    drag.col.enabled = true;
                    drag.rb.simulated = true;
                    drag.state = null;
                    drag.owner = null;
                    drag.nowCollider = null;
                    drag.transform.localScale = Vector3.one;
                }
                else if (getObj.GetComponent<DragToolDeco>())
                {
                    DragToolDeco deco = getObj.GetComponent<DragToolDeco>(); 
                    deco.rb.constraints = RigidbodyConstraints2D.None;
                    deco.col.enabled = true;
                    deco.rb.simulated = true;
                    deco.state = null;
                    deco.owner = null;
                    deco.NowCollider = null;
                    deco.transform.localScale = Vector3.one;
                }
                else if (getObj.GetComponent<DragToolCloth>())
                {
                    DragToolCloth cloth = getObj.GetComponent<DragToolCloth>();
                    cloth.rb.constraints = RigidbodyConstraints2D.None;
                    cloth.col.enabled = true;
                    cloth.rb.simulated = true;
                    cloth.state = null;
                    cloth.owner = null;
                    cloth.NowCollider = null;
                    cloth.transform.localScale = Vector3.one;
                }
            }
            getObj = null;
            state = null;
        }
    }
    /// <summary>
    /// Puts the character to sleep on source and records the sleep pose instead of keeping it. The
    /// character is parented under nowCollider only long enough to set a local offset (kid y 80,
    /// baby y 100, otherwise zero). SaveResetParam stores that world position, and the character
    /// then returns to its previous parent, keeping its world position. Because nowCollider is set,
    /// a following OnEndDragAction takes the placed branch, and JudgeResetParam applies the pose
    /// there.
    /// </summary>
    public virtual void DoSleep(Transform source, bool zeroLocalAngle)
    {
        nowCollider = source;

        PlayEmoji(0);
        ChangeEyes(0);
        modelSpine.PlayAnim(19, false);
        Util.PlaySoundName("Bread fall");
        state = "sleep";
        if (zeroLocalAngle) {
            transform.eulerAngles = source.eulerAngles;
        }
        var temp = transform.parent;
        transform.SetParent(nowCollider);
        var pos = Vector3.zero;
        if (modelSpine.age == "kid")
        {
            pos.y += 80;
        }
        else if (modelSpine.age == "baby")
        {
            pos.y += 100;
        }
        transform.localPosition = pos;
        SaveResetParam();
        transform.parent = temp;

    }
}
