/*
 * Handles a draggable clothing item whose destination is chosen by the name of the collider it
 * lands on. OnBeginDragAction releases the item from a player's hand: it plays that player's pose
 * animation and clears state and NowCollider. OnDropColliderAction takes the first matching
 * collider and either gives the item to a player, parks it in an empty room slot, stores it
 * folded, passes it to TouchBody, or discards it. OnEndDragAction then saves the position when
 * nowCollider is set. isFolder links the steps: storage sets it, room slots clear it, and only a
 * folded item can be handed to a player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.EventSystems;

namespace MAINAPP.ElsaDex.Level13.Common.Common
{
    public class DragToolClothSimple : DragToolCloth
    {
        /// <summary>
        /// Empty body: this subclass adds no work at the pre-drag hook.
        /// </summary>
        protected override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
        {
        }

        

        protected override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
        {
            // Raised for the whole drag; OnEndDragAction lowers it again.
            uiController.isDraging = true;
                        isJump = false;
            // Stops any DOTween tween still running on this transform, so it cannot keep moving or
            // scaling the item during the drag.
            transform.DOKill();
            // state "get" means a player holds the item (set in OnDropColliderAction). The owner's
            // animation depends on posture and on which hands hold a child: 14, 15 and 16 when
            // sitting, and 19, 11 and 12 when standing. Each condition that holds makes its own
            // PlayAnim call, in order.
            if (state == "get")
            {
                if (owner.state == "sit")
                {
                    if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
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

            // Cleared only after the animation choice, so the block above reads the held state
            // once per pickup.
            state = null;
            // The s and sw children are optional, so each is looked up before it is hidden.
            if (transform.Find("s"))
            {
                transform.Find("s").gameObject.SetActive(false);
            }

            if (transform.Find("sw"))
            {
                transform.Find("sw").gameObject.SetActive(false);
            }

            // Drops the previous target; only OnDropColliderAction or dojiju assign a new one.
            NowCollider = null;
            Util.PlaySoundName("Drag corn", 1, 0, null);
        }

        /// <summary>
        /// Lowers the dragging flag, runs CheckTriggerEvent with no collider and marks the item for
        /// saving. The position is written only when nowCollider is set.
        /// </summary>
        protected override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
        {
            MainAppUtil.Instance.CheckRateUs();
            Util.PlaySoundName("Bread fall", 1, 0);
            uiController.isDraging = false;

            CheckTriggerEvent(null);

            isMiddle = true;
            isNeedSave = true;
            if (nowCollider != null)
            {
                SavePosition();
            }
        }

        /// <summary>
        /// Checks the colliders under the drop in array order. Every matching branch returns, so
        /// the first match wins and later colliders are ignored.
        /// </summary>
        protected override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
        {
            // Stops the sound started earlier by its GUID and clears it, so it is not stopped a
            // second time.
            if (!string.IsNullOrEmpty(currentSound))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound);
                currentSound = null;
            }

            for (var i = 0; i < colls.Length; i++)
            {
                // A collider named mask ends the scan, so only colliders earlier in the array can
                // take the item.
                if (colls[i].name == "mask")
                {
                    return;
                }

                // Hands accept the item only while it is folded. When isFolder is false, hand
                // colliders match none of the later name rules and are skipped.
                if (isFolder)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        // The hand must be a direct child of an object that has DragToolPlayer,
                        // because p is used below without a null check.
                        var p = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        // A hand that already holds one object gives it up. That object is moved
                        // to cont, and its physics, collider, state, owner and target are reset
                        // whether it is a DragTool or a DragToolCloth.
                        if (colls[i].transform.childCount == 1)
                        {
                            var t = colls[i].transform.GetChild(0);
                            t.SetParent(cont);
                            Debug.LogError(t.name);
                            if (t.GetComponent<DragTool>())
                            {
                                var dd = t.GetComponent<DragTool>();
                                dd.rb.constraints = RigidbodyConstraints2D.None;
                                dd.col.enabled = true;
                                dd.rb.simulated = true;
                                dd.state = null;
                                dd.owner = null;
                                dd.nowCollider = null;
                            }
                            else if (t.GetComponent<DragToolCloth>())
                            {
                                var dd = t.GetComponent<DragToolCloth>();
                                dd.rb.constraints = RigidbodyConstraints2D.None;
                                dd.col.enabled = true;
                                dd.rb.simulated = true;
                                dd.state = null;
                                dd.owner = null;
                                dd.NowCollider = null;
                            }
                        }
                        // Records player p as holder through the hand; OnBeginDragAction reads
                        // this back through state and owner.
                        NowCollider = colls[i].transform;
                        state = "get";
                        p.getObj = transform;
                        owner = p;
                        // A lone hand plays 15 or 16 when sitting, and 11 or 12 when standing. If
                        // the other hand also holds something, 17 or 13 plays instead. Example: a
                        // sitting player dropped on at HandL while HandR holds a toy plays 17.
                        if (p.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (p.handR.childCount == 0)
                                {
                                    p.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    p.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (p.handL.childCount == 0)
                                {
                                    p.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    p.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (p.handR.childCount == 0)
                                {
                                    p.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    p.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (p.handL.childCount == 0)
                                {
                                    p.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    p.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }
                        return;
                    }
                }

                // A room slot accepts the item only when empty. The item is shown unfolded (imgA)
                // at a fixed 150 by 300 size, and isFolder is cleared.
                if (colls[i].name == "yujingRoom" && colls[i].transform.childCount == 0)
                {
                    Util.PlaySoundName("eye wink", 1, 0);
                    NowCollider = colls[i].transform;
                    imgA.gameObject.SetActive(true);
                    imgB.gameObject.SetActive(false);
                    isFolder = false;
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 300);
                    return;
                }

                if (colls[i].name == "yijiaRoom" || colls[i].name == "yifuroom")
                {
                    if (colls[i].transform.childCount == 0)
                    {
                        Util.PlaySoundName("eye wink", 1, 0);
                        NowCollider = colls[i].transform;
                        imgA.gameObject.SetActive(true);
                        imgB.gameObject.SetActive(false);
                        isFolder = false;
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 300);
                        return;
                    }
                }

                // Storage accepts a drop while it has fewer than five children. The item switches
                // to imgB and is sized to 0.7 of imgB's rect; for example, a 200 by 100 imgB gives
                // 140 by 70.
                if (colls[i].name == "shounaRoom" && colls[i].transform.childCount < 5)
                {
                    Util.PlaySoundName("eye wink", 1, 0);
                    NowCollider = colls[i].transform;
                    imgA.gameObject.SetActive(false);
                    imgB.gameObject.SetActive(true);
                    isFolder = true;
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector2(imgB.GetComponent<RectTransform>().rect.width, imgB.GetComponent<RectTransform>().rect.height) * 0.7f;
                    return;
                }

                // A body accepts the item unless that body's grandparent is named Content1.
                if (colls[i].name == "body" &&  colls[i].transform.parent.parent.name != "Content1")
                {
                    TouchBody(colls[i]);
                    return;
                }
            
            
                if (colls[i].transform.name == "lajiroom")
                {
                    StartCoroutine(dojiju(colls, i));
                    return;
                }
            }
        }

        /// <summary>
        /// Discards the item after a drop on lajiroom. It first turns off raycasts, the saving
        /// flags, physics, the collider and dragging so nothing can grab it. It then scales to zero
        /// over 0.3 seconds, and the equal 0.3 second wait lets the shrink finish before the object
        /// is deactivated.
        /// </summary>
        IEnumerator dojiju(Collider2D[] colls, int i)
        {
            image.raycastTarget = false;
            nowCollider = colls[i].transform;
            isMiddle = false;
            isNeedSave = false;
            rb.simulated = false;
            col.enabled = false;
            drag.enabled = false;
            transform.DOScale(0, 0.3f);
            yield return new WaitForSeconds(0.3f);
            gameObject.SetActive(false);
            Util.PlaySoundName("Drag2", 1, 0);
        }

        

        /// <summary>
        /// Empty override: within this class, sizeDelta is set only by the explicit assignments in
        /// OnDropColliderAction.
        /// </summary>
        protected override void RefreshSizeDelta()
        {
            
        }
    }
}
