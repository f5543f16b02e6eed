/*
 * Controls a draggable character in level 31: it restores the character's saved placement, reacts
 * when the character is dropped on named scene targets such as water, seats, beds, pools, a
 * fountain or the people sidebar, and then parents, positions and locks it. OnDropColliderAction
 * runs first; it picks a target and sets nowCollider and state. OnEndDragAction then reads them:
 * with a target it reparents the character, offsets it by model age, freezes its physics and
 * saves; with no target it returns the character to cont and clamps it between checkL and checkR.
 * Held rope items are released through DropItem.
 */
using System.Globalization;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DragToolPlayerLevel31 : DragToolPlayer
{
    /// <summary>
    /// Optional linked transform; here it is only stored and returned.
    /// </summary>
    protected Transform mConnectObj;
    public void SetConnectObj(Transform source)
    {
        mConnectObj = source;
    }

    public Transform GetConnectObj()
    {
        return mConnectObj;
    }
    /// <summary>
    /// Rebuilds a saved placement from msg: reparent to nowParent, restore local position and
    /// sibling order, then replay the pose that matches the parent's name.
    /// </summary>
    protected override void LoadPosition()
    {
        MyDebug.Print("LoadPosition()", PrintStackType.OnlyLastFun);
        if (nowParent == null) return;

        SetParentAction(nowParent);

        // "localPosition" holds three comma-separated floats. Invariant culture makes "1.5" parse
        // the same way on devices whose locale uses a decimal comma.
        string[] nodes = msg["localPosition"].ToString().Split(",".ToCharArray());
        transform.localPosition = new Vector3(float.Parse(nodes[0], CultureInfo.InvariantCulture),
            float.Parse(nodes[1], CultureInfo.InvariantCulture), float.Parse(nodes[2], CultureInfo.InvariantCulture));

        transform.SetSiblingIndex(int.Parse(msg["siblingIndex"].ToString()));

        // "sitroom" must match exactly, while the two sleeproom names sleep without rotation. For
        // "SleepNodeWithAngle_kid", the suffix "kid" must equal modelSpine.age, or the suffix must
        // be "all", before the character sleeps with the node's rotation.
        string name = transform.parent.name;
        if (name == "sitroom")
        {
            modelSpine.PlayAnim(DragToolModelSpine.SitAnim, false);
        }
        else if (name == "sleeproom" || name == "sleeproom2")
        {
            DoSleep(transform.parent, false);
        }
        else if (name.StartsWith("SleepNodeWithAngle"))
        {
            string angle = name.Substring("SleepNodeWithAngle_".Length);
            if (angle == modelSpine.age || angle == "all")
            {
                DoSleep(transform.parent, true);
            }
        }
    }

    /// <summary>
    /// Touching a "BlockBox" pushes the character out over 0.3 s to the box's Left or Right child,
    /// whichever side of the box centre it is on, and skips the base handling.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (tran.name == "BlockBox")
        {
            var box = tran.GetComponent<BoxCollider2D>();
            float checkX = tran.position.x;
            if (transform.position.x < checkX)
            {
                checkX = tran.Find("Left").position.x;
            }
            else
            {
                checkX = tran.Find("Right").position.x;
            }
            MyTween.DoMoveToX(transform, checkX, 0.3f);
            return;
        }
        base.TriggerEnter(tran, colLayer);
    }

    /// <summary>
    /// Stops any playing drag sound, then scans the colliders in order. The first one that matches
    /// a rule below sets nowCollider and state and returns, so the order of the checks decides
    /// priority. A childCount of 0 means the slot is free; occupied slots are passed over.
    /// </summary>
    protected override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        string name = null;
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                name = colls[i].transform.name;
                if (name == "waterroom" && colls[i].transform.childCount == 0)
                {
                    nowCollider = colls[i].transform;

                    modelSpine.PlayAnim(DragToolModelSpine.WaterAnim, false);

                    Util.PlaySoundName("Fall into water");

                    // state records the resulting pose. OnEndDragAction reads only the "huahuati"
                    // value.
                    state = null;
                    return;
                }

                // StartsWith accepts every sitroom variant. Running tweens are killed and the
                // scale goes back to 0.72 so the seated pose is not disturbed.
                if (name.StartsWith("sitroom") && colls[i].transform.childCount == 0)
                {
                    nowCollider = colls[i].transform;

                    ChangeHandleAnim(true);

                    Util.PlaySoundName("Bread fall");

                    state = "sit";

                    transform.DOKill();
                    ResetScale();
                    return;
                }

                if (colls[i].transform.childCount == 0)
                {
                    if (name == "sleeproom" || name == "sleeproom2")
                    {

                        DoSleep(colls[i].transform, false);
                        return;

                    }

                    if (name.StartsWith("SleepNodeWithAngle"))
                    {
                        string angle = name.Substring("SleepNodeWithAngle_".Length);
                        if (angle == modelSpine.age || angle == "all")
                        {

                            DoSleep(colls[i].transform, true);
                            return;

                        }

                    }
                }

                // Whether the pool is occupied is checked on its "SitPosition" child, not on the
                // pool itself. When it is free, the character targets the "Pos" child and starts
                // its Shooter, adding InitShooter.SprayFun first if it has no bullet callback.
                // When it is occupied, the character takes the sit pose and nowCollider is left
                // unchanged.
                if (name == "SwimmingPool")
                {
                    if (colls[i].transform.Find("SitPosition").childCount == 0)
                    {
                        nowCollider = colls[i].transform.Find("Pos");
                        Shooter script = nowCollider.GetComponent<Shooter>();
                        if (script != null)
                        {
                            if (!script.HaveBulletFun())
                            {
                                script.InitBulltCallback(InitShooter.SprayFun);
                            }

                            script.DoStart();
                        }

                        // The water animation plays only when the character holds no item
                        // (getObj).
                        if (getObj == null)
                        {
                            modelSpine.PlayAnim(DragToolModelSpine.WaterAnim, false);
                        }

                        Util.PlaySoundName("Fall into water ");

                        state = null;
                    }
                    else
                    {
                        ChangeHandleAnim(true);
                        Util.PlaySoundName("Bread fall", 1, 0);
                        state = "sit";
                        transform.DOKill();
                        ResetScale();
                    }
                    return;
                }

                // The fountain target also needs its sibling "sw" to be active.
                if (name == "yongquanroom" && colls[i].transform.childCount == 0 && colls[i].transform.parent.Find("sw").gameObject.activeSelf)
                {
                    nowCollider = colls[i].transform;
                    if (getObj == null)
                    {
                        modelSpine.PlayAnim(DragToolModelSpine.WaterAnim, false);
                    }
                    Util.PlaySoundName("Fall into water");

                    state = null;
                    return;
                }

                // A collider under swimmingpos1 or swimmingpos2 sends the character to cont and
                // glides it to that marker's local position over 1.5 s. nowCollider stays unset,
                // so OnEndDragAction takes its no-target branch. The "huahuati" state keeps
                // physics off there until this tween completes.
                if (colls[i].transform.parent.name == "swimmingpos1" || colls[i].transform.parent.name == "swimmingpos2")
                {
                    modelSpine.PlayAnim(DragToolModelSpine.WashAnim, false);

                    state = "huahuati";
                    SetParentAction(cont);
                    transform.DOLocalMove(colls[i].transform.parent.localPosition, 1.5f).SetEase(Ease.OutCubic).OnComplete(() =>
                    {
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;

                        col.enabled = true;
                        image.enabled = true;

                        modelSpine.PlayAnim(DragToolModelSpine.WaterAnim, false);
                    });
                    return;
                }

                // This case does not return, so a later collider in the array can still override
                // it. posX records the pointer x at the drop.
                if (name == "Content1" && uiController.isShowPlayer)
                {
                    nowCollider = colls[i].transform;

                    modelSpine.PlayAnim(DragToolModelSpine.WaterAnim, false);

                    state = "home";

                    posX = Input.mousePosition.x;
                }
            }
        }
    }

    /// <summary>
    /// Finishes a drag. It reports the character's name, runs the rate check and resets the hello
    /// timer, then settles the character into nowCollider or frees it into cont.
    /// </summary>
    protected override void OnEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        string name = transform.name;
        uiController.SendEvt(name);

        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        helloTime = 0;
        if (nowCollider != null)
        {
            string check = nowCollider.name;
            transform.DOKill();
            // When the character enters the sidebar it drops any held item. In level 31 it also
            // sends its head item back to that item's preParent and saves it, checking
            // "Head/Obj_108_1" first and then "Head/Obj_21_1".
            if (check == "Content1")
            {
                if (getObj)
                {
                    DropItem();

                    getObj = null;

                }
                if (uiController.nowLevel == 31)
                {
                    DragToolLevel31 mutexObj = null;
                    if (transform.Find("Head/Obj_108_1") != null)
                    {
                        mutexObj = transform.Find("Head/Obj_108_1").GetComponent<DragToolLevel31>();
                    }
                    else if (transform.Find("Head/Obj_21_1") != null)
                    {
                        mutexObj = transform.Find("Head/Obj_21_1").GetComponent<DragToolLevel31>();
                    }

                    if (mutexObj != null)
                    {
                        mutexObj.transform.SetParent(mutexObj.preParent);
                        mutexObj.nowCollider = mutexObj.preParent;
                        mutexObj.state = null;
                        mutexObj.transform.localPosition = Vector3.zero;
                        mutexObj.SavePosition();
                    }

                }

                OpenCols(false);
            }
            else
            {
                OpenCols(true);
            }


            // nowPosX is read after reparenting and before zeroing, and the sidebar uses it below
            // to choose an insertion slot.
            SetParentAction(nowCollider);
            float nowPosX = transform.localPosition.x;
            transform.localPosition = Vector3.zero;

            gameObject.layer = LayerMask.NameToLayer("UI");

            rb.simulated = true;

            // Per-target vertical offsets depend on modelSpine.age. For example, a kid on a
            // sitroom sits at y=70, a baby at 80, and any other age at 20.
            if (check == "yongquanroom")
            {
                rb.simulated = false;
            }
            else if (check.StartsWith("sitroom"))
            {
                if (modelSpine.age == "kid")
                {
                    transform.localPosition = new Vector3(0, 70, 0);
                }
                else if (modelSpine.age == "baby")
                {
                    transform.localPosition = new Vector3(0, 80, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(0, 20, 0);
                }
            }
            else if (check.StartsWith("sleeproom"))
            {
                if (modelSpine.age == "kid")
                {
                    transform.localPosition = new Vector3(0, 70, 0);
                }
                else if (modelSpine.age == "baby")
                {
                    transform.localPosition = new Vector3(0, 100, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(0, 20, 0);
                }
            }
            else if (check.StartsWith("SleepNodeWithAngle_all"))
            {
                if (modelSpine.age == "kid")
                {
                    transform.localPosition = new Vector3(0, 100, 0);
                }
                else if (modelSpine.age == "baby")
                {
                    transform.localPosition = new Vector3(0, 130, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(0, 20, 0);
                }
            }
            else if (check == "Pos" && nowCollider.parent != null && nowCollider.parent.name == "SwimmingPool")
            {
                Vector3 localPos = Vector3.zero;
                if (modelSpine.age == "baby")
                {
                    if (nowCollider.parent.parent.name == "Obj_89")
                    {
                        localPos.y = 0;
                    }
                    else
                    {
                        localPos.y = 100;
                    }
                }
                else if (modelSpine.age == "kid")
                {
                    if (nowCollider.parent.parent.name == "Obj_89")
                    {
                        localPos.y = 0;
                    }
                    else
                    {
                        localPos.y = 88;
                    }
                }
                transform.localPosition = localPos;
            }

            // All axes are frozen and the collider is disabled, so physics cannot move the
            // character out of its slot.
            rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
            col.enabled = false;

            // The character goes before the first sidebar child whose x is greater than nowPosX.
            // For children at x 0, 200 and 400 and nowPosX = 250, the index is 2. If no child is
            // further right, the sibling index stays as it is.
            if (nowCollider.name == "Content1")
            {
                for (int i = 0; i < uiController.peopleContent.childCount; i++)
                {
                    if (nowPosX < uiController.peopleContent.GetChild(i).localPosition.x)
                    {
                        transform.SetSiblingIndex(i);
                        break;
                    }
                }

                uiController.RefreshPeopleSidebar();

                PlayEmoji(0, true);
            }

            SavePosition();
        }
        else
        {
            SetParentAction(cont);

            transform.SetSiblingIndex(-1);

            // During "huahuati" the character stays frozen and its image is hidden. The
            // swimmingpos tween's OnComplete turns both back on.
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

            // x is clamped between checkL and checkR. y is kept at or above checkL.y + 0.5, or +
            // 0.85 for a baby, so the character cannot fall below the floor line.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            else if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }

            float offsetY = 0.5f;
            if (modelSpine.age == "baby")
            {
                offsetY = offsetY + 0.35f;
            }

            if (transform.position.y < uiController.checkL.position.y + offsetY)
            {
                transform.position = new Vector3(transform.position.x, uiController.checkL.position.y + offsetY, transform.position.z);
            }

            OpenCols(true);
            uiController.RefreshPeopleSidebar();
        }
        // Clearing nowCollider means the next drop must pick a target again.
        nowCollider = null;
    }

    /// <summary>
    /// One scale value, 0.72, is shared by the sleep and sit poses and by StopMove.
    /// </summary>
    private static Vector3 StdScale = Vector3.one * 0.72f;
    /// <summary>
    /// Puts the character to sleep on source and records it as nowCollider with state "sleep". When
    /// the flag is true, the character copies the source's world euler angles.
    /// </summary>
    public void DoSleep(Transform source, bool zeroLocalAngle)
    {
        nowCollider = source;

        PlayEmoji(0, true);

        ChangeEyes(0);
        modelSpine.PlayAnim(DragToolModelSpine.WaterAnim, false);

        Util.PlaySoundName("Bread fall");

        state = "sleep";

        // 睡眠 scale=0.72
        transform.localScale = StdScale;

        if (zeroLocalAngle)
        {
            transform.eulerAngles = source.eulerAngles;
        }
    }

    /// <summary>
    /// Frees the body, collider and image and plays the water animation, the same steps as the
    /// swimmingpos tween's completion.
    /// </summary>
    private void ResumePhysics()
    {
        rb.constraints = RigidbodyConstraints2D.None;
        rb.simulated = true;
        col.enabled = true;
        image.enabled = true;

        modelSpine.PlayAnim(DragToolModelSpine.WaterAnim, false);
    }
    protected void ResetScale()
    {
        transform.localScale = StdScale;
    }

    /// <summary>
    /// Reapplies the 0.72 scale after the base stop.
    /// </summary>
    public override void StopMove()
    {
        base.StopMove();
        transform.localScale = StdScale;
    }

    /// <summary>
    /// A held "RopeStartParent" is released by letting it fall and resetting its scale and
    /// rotation. Any other item goes through the base drop.
    /// </summary>
    public override void DropItem()
    {
        if (getObj != null && getObj.name == "RopeStartParent")
        {
            getObj.GetComponent<DragToolLevel31>().StartFall();
            getObj.transform.localScale = Vector3.one;
            getObj.transform.localEulerAngles = Vector3.zero;
            getObj = null;
        }
        else
        {
            base.DropItem();
        }
    }
}
