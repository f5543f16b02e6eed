/*
 * Level 32 player character drag behaviour. On a drop, the colliders under the player are tested
 * in order, and the first matching room decides the result: height measurement, warm bath,
 * age-restricted seat, bed, swimming point or Content1. Each result sets nowCollider, state, scale
 * or animation. Lifting the player out of the seat of Obj_107 first closes that object's glass
 * screen, and sitting there loads the player onto the glass.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class DragPlayerLevel32 : DragPlayerHK
{
    private UnityEngine.Transform mBoneHandL;
    private UnityEngine.Transform mBoneHandR;

    /// <summary>
    /// Scale restored whenever the player is placed in a room, seat or bed.
    /// </summary>
    private Vector3 StdScale = Vector3.one * 0.72f;

    protected override void Awake()
    {
        base.Awake();

        // Only the right hand bone is cached here; the left one is looked up on first request.
        mBoneHandR = transform.Find(PlayerHandRightAnimNodeName);
    }

    public UnityEngine.Transform GetBoneHandL()
    {
        if (mBoneHandL == null)
        {
            mBoneHandL = transform.Find(PlayerHandLeftAnimNodeName);
        }

        return mBoneHandL;
    }

    public UnityEngine.Transform GetBoneHandR()
    {
        if (mBoneHandR == null)
        {
            mBoneHandR = transform.Find(PlayerHandRightAnimNodeName);
        }

        return mBoneHandR;
    }

    protected void RereshToStdScale()
    {
        transform.localScale = StdScale;
    }

    protected override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Closes the glass screen of Obj_107 before the base handler starts the drag.
        if(transform.parent.name == "sitroom" && transform.parent.parent.name == "Obj_107")
        {
            transform.parent.parent.GetComponent<DragToolLevel32>().CloseGlassScreen(-1);
        }


        base.OnPrevBeginDragAction(aDrag, eventData);
    }

    /// <summary>
    /// Any sound still playing from the previous interaction is stopped before the drop is handled.
    /// If no collider matches, nothing else changes.
    /// </summary>
    protected override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        Transform colliderTrans = null;
        string parentName = null;
        for (int i = 0; i < colls.Length; i++)
        {
            colliderTrans = colls[i].transform;
            // Holds the collider's own name, which the room checks compare against.
            parentName = colliderTrans.name;
            if (colls[i] && colliderTrans.parent.gameObject)
            {
                //阅读仪高度宽度样子
                if (parentName == "MesureHeightRoom")
                {
                    this.nowCollider = colliderTrans;
                    this.state = null;
                    this.RereshToStdScale();
                    return;
                }
                //温水浴
                else if (parentName == "waterroom" && colliderTrans.childCount == 0)
                {
                    this.nowCollider = colliderTrans;
                    this.modelSpine.PlayAnim(19, false);
                    Util.PlaySoundName("Fall into water");
                    this.state = null;
                    return;
                }
                else if (parentName.StartsWith("sitroom") && colliderTrans.childCount == 0)
                {
                    // A seat name can carry an age mask after an underscore: bit 1 is adult, bit 2
                    // is kid and bit 4 is baby. For sitroom_3 the mask is 3, so adults and kids
                    // may sit and a baby is refused. With no numeric suffix, anyone may sit.
                    string[] ss = colliderTrans.name.Split(new string[] { "_" }, StringSplitOptions.None);
                    int n = 0;
                    bool isOK = false;
                    if (ss.Length >= 2 && int.TryParse(ss[1], out n))
                    {
                        if ((((n & 0x01) != 0) && modelSpine.age == "adult") || (((n & 0x02) != 0) && modelSpine.age == "kid") || (((n & 0x04) != 0 && modelSpine.age == "baby")))
                        {
                            isOK = true;
                        }
                        else
                        {
                            isOK = false;
                        }
                    }
                    else
                    {
                        isOK = true;
                    }
                    // A refused seat falls through to the bed and swimming checks for the same
                    // collider, and then to the next collider.
                    if (isOK)
                    {
                        this.nowCollider = colliderTrans;
                        this.RereshToStdScale();
                        this.OpenCols(true);
                        this.ChangeHandleAnim(true);
                        Util.PlaySoundName("Bread fall");
                        this.state = "sit";
                        if (nowCollider.parent.name == "Obj_107")
                        {

                            nowCollider.parent.GetComponent<DragToolLevel32>().LoadOnGlass(-1);
                        }
                        return;
                    }
                }

                if (colliderTrans.name == "sleeproom" || colliderTrans.name == "sleeproom2")
                {
                    if (colliderTrans.childCount == 0)
                    {
                        this.RereshToStdScale();
                        this.DoSleep(colliderTrans, true);
                        return;
                    }
                }

                // Reparents the player to the scroll content and moves it linearly to the swimming
                // point's local position over 1.5 seconds. When the move ends, it frees the
                // rigidbody constraints and turns simulation, collider and image back on.
                if (colliderTrans.parent.name == "swimmingpos1" || colliderTrans.parent.name == "swimmingpos2")
                {
                    modelSpine.PlayAnim(2, false);
                    state = "huahuati";

                    this.SetParentAction(cont);

                    transform.DOLocalMove(colliderTrans.parent.localPosition, 1.5f).SetEase(Ease.Linear).OnComplete(
                        () =>
                        {
                            rb.constraints = RigidbodyConstraints2D.None;
                            rb.simulated = true;
                            col.enabled = true;
                            image.enabled = true;

                            modelSpine.PlayAnim(19, false);
                        });
                    return;
                }
                else if (colliderTrans.name == "Content1" && uiController.isShowPlayer)
                {
                    this.nowCollider = colliderTrans;
                    this.modelSpine.PlayAnim(19, false);
                    this.state = "home";
                    // Stores the horizontal screen position of the pointer at the moment of the
                    // drop.
                    this.posX = Input.mousePosition.x;
                    return;
                }
            }
        }
    }

    public override void DropItem()
    {
        // Obj_47_1 is released as a falling object with its scale and rotation reset, instead of
        // going through the base drop.
        if (getObj != null && getObj.name == "Obj_47_1")
        {
            getObj.GetComponent<DragToolLevel32>().StartFall();
            getObj.transform.localScale = Vector3.one;
            getObj.transform.localEulerAngles = Vector3.zero;
            getObj = null;
        }
        else
        {
            base.DropItem();
        }
    }

    protected override void RefreshSitPos()
    {
        // Seat height depends on age: 46 for kid, 70 for baby, and 20 for adult or any other
        // value.
        if(modelSpine.age == "kid")
        {
            transform.localPosition = new Vector3(0, 46, 0);
        }
        else if(modelSpine.age == "baby")
        {
            transform.localPosition = new Vector3(0, 70, 0);
        }
        else
        {
            transform.localPosition = new Vector3(0, 20, 0);
        }
    }
}
