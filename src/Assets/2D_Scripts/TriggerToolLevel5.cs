/*
 * Attaches 2D trigger behaviours to tools and targets in the level-5 scene, with the integer type
 * choosing which one runs. OnTriggerEnter2D sends each contact to one handler per type, and
 * OnTriggerExit2D only stops the stethoscope effect. FixedUpdate runs the timed follow-up work for
 * two types: shaking the patient while the vibrator stays attached (type 3), and returning or
 * removing trash ten seconds after it is binned (type 7). Handlers move objects by re-parenting
 * them, zeroing local position and rotation, and switching colliders, Rigidbody2D simulation and
 * raycast targets on or off. Looping sounds are tracked by the id that the playback callback
 * returns, so each one can be stopped later.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class TriggerToolLevel5 : MonoBehaviour
{
    public int type; //选择类型 1.目标物体 2.听音器 3.震动器 4.目标棉签 5.呼吸机 6.机器入口 7.垃圾桶 8.乳头或口罩 9.衣物挂 10.垫纸 11.复位 12.复位2
    /// <summary>
    /// Meaning depends on type: the object to snap onto (1), the indicator shown while on the body
    /// (2), the object holding the "screen" child (3), or, for type 7, overwritten with the
    /// trash-can slot that was hit.
    /// </summary>
    public GameObject[] gameObjects;
    public Sprite[] sprites;
    public DragToolPlayer player;  //所在播放器
    public UpdateToolLevel5 mechineObj; //机器对象
    public Room5Tools.MaterialType materialType;  //材料类型
    public Room5Tools.MaterialColor materialColor;  //材料颜色
    public bool startUpdate;  //垃圾桶是否开始更新
    /// <summary>
    /// Id of the looping sound, stored by the playback callback; null means no sound is tracked,
    /// which blocks a second loop from starting.
    /// </summary>
    private string currentSound;
    private string currentSound2;

    /// <summary>
    /// Shared timer in seconds: the shake cycle for type 3, and the delay after binning for type 7.
    /// </summary>
    public float timer;

    /// <summary>
    /// Two-character code compared against characters 1 and 2 of an incoming object's name; for
    /// "a12b" that substring is "12".
    /// </summary>
    public string targetStr;
    /// <summary>
    /// Each object reacts only through the single handler picked by type; other values, including
    /// 0, do nothing.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (type)
        {
            case 1:
                //目标物体
                OnTriggerTargetObj(collision);
                break;
            case 2:
                //听音器
                OnTriggerHandle(collision);
                break;
            case 3:
                //震动器
                OnTriggerTremulator(collision);
                break;
            case 4:
                //目标棉签
                OnTriggerTargerStr(collision);
                break;
            case 5:
                //呼吸机
                OnTriggerRespirator(collision);
                break;
            case 6:
                //机器入口
                TriggerOnMechineEntrance(collision);
                break;
            case 7:
                //垃圾桶
                TriggerOnTrashCan(collision);
                break;
            case 8:
                //乳头或口罩
                TriggerNippleOrMask(collision);
                break;
            case 9:
                //衣物挂
                TriggerClothToHanger(collision);
                break;
            case 10:
                //垫纸
                TriggerPaper(collision);
                break;
            case 11:
                //复位
                TriggerReset(collision);
                break;
            case 12:
                //复位2
                TriggerReset1(collision);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only type 2 reacts to leaving a collider, so the stethoscope indicator and heartbeat loop
    /// end when it moves off the body.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {

        if (type == 2)
        {
            //听音器
            OnTriggerHandleExit(collision);
        }
    }

    void pricessworld()
    {
        int value = 111;
        if (value == 1 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2 || value == 2)
        {

        }
    }

    /// <summary>
    /// Both update paths rely on timing at fixed steps; inside FixedUpdate Unity's Time.deltaTime
    /// returns the fixed step, so both timers advance at the same rate.
    /// </summary>
    private void FixedUpdate()
    {
        if (type == 7)
        {
            OnUpdateOnTrashCan();
        }
        else if (type == 3)
        {
            OnUpdateTremulator();
        }
    }

    /// <summary>
    /// 目标物体
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerTargetObj(Collider2D collision)
    {
        // Only the single object in slot 0 is accepted; anything else passes through with no
        // effect.
        if (collision.gameObject == gameObjects[0])
        {
            // The object becomes a child of the target and sits on its origin, so it follows the
            // target from then on.
            transform.SetParent(collision.transform);
            transform.GetComponent<DragToolLevel5>().LockThisGameObject(true);
            transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 听音器
    /// </summary>
    private void OnTriggerHandle(Collider2D collision)
    {
        // Matching is by the collider's name "body", not by component.
        if (collision.gameObject.name == "body")
        {
            gameObjects[0].SetActive(true);
            // The null check stops repeated enters from stacking heartbeat loops; the id only
            // comes back through the callback.
            if (currentSound == null)
            {
                Util.PlayMusic("heart", delegate (string str) { currentSound = str; }, 1, true);
            }
        }

    }

    /// <summary>
    /// 听音器（离开播放）
    /// </summary>
    /// <param name="collision"></param>
    void OnTriggerHandleExit(Collider2D collision)
    {
        if (collision.gameObject.name == "body")
        {
            gameObjects[0].SetActive(false);
            // The id is cleared after stopping, so the next enter can start a fresh loop.
            if (!string.IsNullOrEmpty(currentSound))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound);
                currentSound = null;
            }
        }
    }

    /// <summary>
    /// 震动器
    /// </summary>
    void OnTriggerTremulator(Collider2D collision)
    {
        // This trigger sits on a child of the vibrator, so transform.parent is the draggable tool.
        // It attaches only to a "body" whose parent is the player, only while no player is already
        // held, and only while the tool's own collider is enabled.
        if (collision.gameObject.name == "body" && collision.transform.parent.gameObject.GetComponent<DragToolPlayer>() && player == null && transform.parent.GetComponent<BoxCollider2D>().enabled)
        {
            // The tool itself, not this trigger child, moves onto the body at a fixed offset of
            // (23, -30).
            transform.parent.SetParent(collision.transform);
            transform.parent.GetComponent<DragToolLevel5>().LockThisGameObject(false);
            transform.parent.localPosition = new Vector3(23, -30, 0);
            transform.parent.localEulerAngles = Vector3.zero;
            if (currentSound == null)
            {
                Util.PlayMusic("electric shock", delegate (string str) { currentSound = str; }, 1, true);
            }
            if (currentSound2 == null)
            {
                Util.PlayMusic(" heartbeattest3", delegate (string str) { currentSound2 = str; }, 1, true);
            }
            // Starting at 1 means the shake branch in OnUpdateTremulator begins on the next fixed
            // step and not after a one-second wait.
            gameObjects[0].transform.Find("screen").gameObject.SetActive(true);
            timer = 1;
            // Storing the player marks the vibrator as attached; both the guard above and the
            // update loop depend on it.
            player = collision.transform.parent.GetComponent<DragToolPlayer>();
        }
    }
    /// <summary>
    /// 震动器裁决
    /// </summary>
    void OnUpdateTremulator()
    {
        // Detach test: once the tool's parent is no longer the "body" it was attached to, the
        // shake stops, both loops end, the screen hides and rotations reset.
        if (transform.parent.parent.gameObject.name != "body" && player != null)
        {
            // Pausing the rotation tween first stops any running tween from overwriting the reset
            // angle.
            player.transform.DOPause();
            player.transform.localEulerAngles = Vector3.zero;
            player = null;
            if (!string.IsNullOrEmpty(currentSound))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound);
                currentSound = null;
            }
            if (!string.IsNullOrEmpty(currentSound2))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound2);
                currentSound2 = null;
            }
            gameObjects[0].transform.Find("screen").gameObject.SetActive(false);
            transform.parent.localEulerAngles = Vector3.zero;
            timer = 0;
        }
        else if (transform.parent.GetComponent<UGUIDrag>().canDrag && player != null)
        {
            // Cycle with timer starting at 1: from 1 to 2.5 seconds the player shakes on every
            // step, past 2.5 it stops and goes back to 0, and from 0 to 1 it rests. In total that
            // is 1.5 s of shaking followed by 1 s of rest, repeating while the tool can be
            // dragged.
            timer += Time.fixedDeltaTime;
            if (timer > 2.5)
            {
                player.transform.DOPause();
                player.transform.localEulerAngles = Vector3.zero;
                timer = 0;
            }
            else if (timer > 1)
            {
                // Each step snaps to -10 degrees and then tweens over 0.1 s to a whole-degree
                // angle from -10 to 9, since the integer Random.Range leaves out its upper bound.
                player.transform.localEulerAngles = Vector3.forward * -10;
                player.transform.DOLocalRotate(new Vector3(0, 0, UnityEngine.Random.Range(-10, 10)), 0.1f);
            }
        }
    }
    /// <summary>
    /// 棉签
    /// </summary>
    void OnTriggerTargerStr(Collider2D collision)
    {
        // Names need at least three characters for Substring(1, 2). The swab must carry both drag
        // components, because both are used below.
        if (collision.transform.gameObject.name.Substring(1, 2) == targetStr && collision.GetComponent<DragTool>() && collision.transform.GetComponent<DragToolLevel5>())
        {
            // The holder takes one swab at a time; once it has a child it ignores other swabs.
            if (transform.childCount != 0)
                return;
            // notCanCollider is set before re-parenting so the swab stops reacting to further
            // contacts as soon as it is held.
            collision.transform.GetComponent<DragToolLevel5>().notCanCollider = true;
            collision.transform.SetParent(transform);
            collision.transform.localPosition = Vector3.zero;
            collision.transform.localEulerAngles = Vector3.zero;
            collision.transform.GetComponent<DragToolLevel5>().LockThisGameObject(false);
        }
    }

    /// <summary>
    /// 呼吸机
    /// </summary>
    void OnTriggerRespirator(Collider2D collision)
    {
        // The respirator attaches to a "Head" whose parent has the player component, at 10 units
        // below the head's origin.
        if (collision.gameObject.name == "Head" && collision.transform.parent.gameObject.GetComponent<DragToolPlayer>())
        {
            transform.parent.SetParent(collision.transform);
            transform.parent.GetComponent<DragToolLevel5>().LockThisGameObject(false);
            transform.parent.localPosition = new Vector3(0, -10, 0);
            transform.parent.localEulerAngles = Vector3.zero;

        }
    }

    /// <summary>
    /// 机器入口
    /// </summary>
    void TriggerOnMechineEntrance(Collider2D collision)
    {
        // Objects with no Room5Tools, or with the MaterialNull type, are ignored.
        if (collision.GetComponent<Room5Tools>() && collision.GetComponent<Room5Tools>().materialType != Room5Tools.MaterialType.MaterialNull)
        {
            // The machine has two slots and fills the first empty one; with both full, the
            // material is not taken and no sound plays.
            if (mechineObj.material1.materialType == Room5Tools.MaterialType.MaterialNull || mechineObj.material2.materialType == Room5Tools.MaterialType.MaterialNull)
            {
                if (mechineObj.material1.materialType == Room5Tools.MaterialType.MaterialNull)
                {
                    mechineObj.material1.materialType = collision.GetComponent<Room5Tools>().materialType;
                    mechineObj.material1.materialColor = collision.GetComponent<Room5Tools>().materialColor;
                    mechineObj.material1Obj = collision.gameObject;
                    print(mechineObj.material1Obj.transform.gameObject.name + "zzz");
                    print(mechineObj.material1Obj.transform.Find("baseImage") + "zzz");
                    // A loaded material stays in the scene but its image is hidden and its physics
                    // and collider are turned off, so it cannot be picked up again.
                    mechineObj.material1Obj.transform.Find("baseImage").GetComponent<Image>().enabled = false;
                    mechineObj.material1Obj.GetComponent<Rigidbody2D>().simulated = false;
                    mechineObj.material1Obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                    mechineObj.material1Obj.GetComponent<BoxCollider2D>().enabled = false;
                }
                else if (mechineObj.material2.materialType == Room5Tools.MaterialType.MaterialNull)
                {
                    mechineObj.material2.materialType = collision.GetComponent<Room5Tools>().materialType;
                    mechineObj.material2.materialColor = collision.GetComponent<Room5Tools>().materialColor;
                    mechineObj.material2Obj = collision.gameObject;
                    mechineObj.material2Obj.transform.Find("baseImage").GetComponent<Image>().enabled = false;
                    mechineObj.material2Obj.GetComponent<Rigidbody2D>().simulated = false;
                    mechineObj.material2Obj.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                    mechineObj.material2Obj.GetComponent<BoxCollider2D>().enabled = false;
                }
                // The pop sound plays only when a slot was actually filled.
                Util.PlaySoundName("button_pop2");
            }
        }
    }

    /// <summary>
    /// 垃圾桶
    /// </summary>
    void TriggerOnTrashCan(Collider2D collision)
    {
        // This object is the trash item; it reacts only to the can slot named "trashCanPos" and
        // only when its trash type is set.
        if (collision.name == "trashCanPos" && GetComponent<Room5Tools>() && GetComponent<Room5Tools>().trashType != Room5Tools.TrashType.TrashNull)
        {
            // Collider, simulation and raycast are turned off first so the item cannot be hit or
            // dragged while it is being binned.
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<Image>().raycastTarget = false;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            transform.DOPause();
            transform.SetParent(collision.transform);
            // The can's "down" image stays hidden during the 1-second shrink and is restored in
            // the tween's completion callback.
            collision.transform.parent.Find("down").GetComponent<Image>().enabled = false;
            transform.localPosition = Vector3.zero;

            transform.DOScale(0, 1).OnComplete(delegate ()
           {
               collision.transform.parent.Find("down").GetComponent<Image>().enabled = true;
           });
            if (transform.Find("Purple"))
            {
                transform.Find("Purple").GetComponent<ParticleSystem>().Stop();
            }
            // startUpdate and the reset timer let OnUpdateOnTrashCan run the delayed outcome; slot
            // 0 is overwritten with the can slot.
            startUpdate = true;
            gameObjects[0] = collision.gameObject;
            Util.PlaySoundName("Rubbish");
        }
    }

    /// <summary>
    /// Ten seconds after binning, the outcome is chosen by trash type. Capsule is destroyed; Germ
    /// and Tube go back to their default parent and position and grow back over 1 s before physics
    /// and raycast return.
    /// </summary>
    void OnUpdateOnTrashCan()
    {
        if (startUpdate)
        {
            timer += Time.deltaTime;
            if (timer > 10)
            {
                switch (GetComponent<Room5Tools>().trashType)
                {
                    // With any other trash type the item stays shrunk inside the can; only the
                    // flag and timer are reset.
                    case Room5Tools.TrashType.Capsule:
                        Destroy(gameObject);
                        break;
                    case Room5Tools.TrashType.Germ:
                        transform.SetParent(GetComponent<Room5Tools>().defPatent);
                        transform.localPosition = GetComponent<Room5Tools>().defLocalPos;
                        // ResetPosition and then LoadPosition are called on the drag component
                        // after the default parent and local position have been set.
                        GetComponent<DragTool>().ResetPosition();
                        GetComponent<DragTool>().LoadPosition();
                        transform.DOScale(1, 1).OnComplete(delegate ()
                        {
                            GetComponent<BoxCollider2D>().enabled = true;
                            GetComponent<Rigidbody2D>().simulated = true;
                            transform.Find("baseImage").GetComponent<Image>().raycastTarget = true;
                            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        });
                        break;
                    // The tube also gets its default sprite back, and once it has grown back its
                    // "Purple" particles, stopped at binning, play again.
                    case Room5Tools.TrashType.Tube:
                        //清空试管
                        transform.Find("baseImage").GetComponent<Image>().sprite = GetComponent<Room5Tools>().defSprite;
                        transform.SetParent(GetComponent<Room5Tools>().defPatent);
                        transform.localPosition = GetComponent<Room5Tools>().defLocalPos;
                        GetComponent<DragTool>().ResetPosition();
                        GetComponent<DragTool>().LoadPosition();
                        // The UpdateToolLevel5 flag is changed only on an object named exactly
                        // "tube".
                        if (transform.gameObject.name == "tube")
                        {
                            transform.GetComponent<UpdateToolLevel5>().isNull = false;
                        }
                        transform.DOScale(1, 1).OnComplete(delegate ()
                        {
                            GetComponent<BoxCollider2D>().enabled = true;
                            GetComponent<Rigidbody2D>().simulated = true;
                            transform.Find("baseImage").GetComponent<Image>().raycastTarget = true;
                            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                            transform.Find("Purple").GetComponent<ParticleSystem>().Play();
                        });
                        break;
                }
                // Clearing the flag keeps the outcome from running more than once per binning.
                startUpdate = false;
                timer = 0;
            }
        }
    }

    /// <summary>
    /// 拼接口罩和乳头
    /// </summary>
    void TriggerNippleOrMask(Collider2D collision)
    {
        // The item needs its own collider enabled, so one already worn, whose collider was turned
        // off, does not react again. An empty head simply takes it.
        if (collision.gameObject.name == "Head" && collision.transform.childCount == 0 && transform.GetComponent<BoxCollider2D>().enabled)
        {
            transform.SetParent(collision.transform);
            GetComponent<Rigidbody2D>().simulated = false;
            GetComponent<BoxCollider2D>().enabled = false;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            // Default worn position is 33 units above the head's origin; items whose name has "55"
            // at index 1–2 get a resized image and the offset (-3, 13) instead.
            transform.localPosition = Vector3.up * 33;
            if (transform.gameObject.name.Substring(1, 2) == "55")
            {
                transform.Find("baseImg").GetComponent<RectTransform>().sizeDelta = new Vector2(169, 84);
                transform.localPosition = new Vector3(-3, 13, 0);
            }

        }
        else if (collision.gameObject.name == "Head" && collision.transform.childCount != 0 && transform.GetComponent<BoxCollider2D>().enabled)
        {
            //脱掉下面那个0位置的对象
            Transform mask = collision.transform.GetChild(0);
            // The item already worn is child 0. It is released under "Content" with full physics,
            // on the drag layer, and with its "Trigger" collider turned off.
            mask.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            mask.GetComponent<Rigidbody2D>().simulated = true;
            mask.GetComponent<BoxCollider2D>().enabled = true;
            mask.SetParent(GameObject.Find("Content").transform);
            mask.gameObject.layer = LayerMask.NameToLayer("DragLayer");
            mask.Find("Trigger").GetComponent<BoxCollider2D>().enabled = false;
            // Making it the last sibling draws it on top of the other UI children of Content.
            mask.transform.SetAsLastSibling();
            //戴上自身
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            GetComponent<Rigidbody2D>().simulated = false;
            GetComponent<BoxCollider2D>().enabled = false;
            transform.SetParent(collision.transform);
            transform.localPosition = Vector3.up * 33;
            if (transform.gameObject.name.Substring(1, 2) == "55")
            {
                transform.Find("baseImg").GetComponent<RectTransform>().sizeDelta = new Vector2(169, 84);
                transform.localPosition = new Vector3(-3, 13, 0);
            }

        }
    }

    /// <summary>
    /// 衣物挂
    /// </summary>
    void TriggerClothToHanger(Collider2D collision)
    {
        // The hanger holds one item; only names with "30" at index 1–2 are accepted, and they
        // switch from folded to unfolded art.
        if (collision.gameObject.name.Substring(1, 2) == "30" && transform.childCount == 0)
        {
            collision.transform.GetComponent<DragToolLevel5>().notCanCollider = true;
            collision.transform.SetParent(transform);
            collision.transform.localPosition = Vector3.zero;
            collision.transform.localEulerAngles = Vector3.zero;
            collision.transform.GetComponent<DragToolLevel5>().LockThisGameObject(false);
            collision.transform.Find("foldImg").gameObject.SetActive(false);
            collision.transform.Find("unfoldImg").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 垫纸
    /// </summary>
    void TriggerPaper(Collider2D collision)
    {
        // Items with "19" at index 1–2 are absorbed: dragging is turned off, they slide to the
        // origin over 1.5 s while shrinking over 2 s, and they are destroyed when the shrink ends.
        if (collision.gameObject.name.Substring(1, 2) == "19")
        {
            collision.transform.SetParent(transform);
            collision.GetComponent<DragToolLevel5>().notCanCollider = true;
            collision.transform.Find("baseImg").gameObject.SetActive(false);
            collision.transform.Find("qiu").gameObject.SetActive(true);
            collision.transform.DOScale(0, 2).OnComplete(delegate ()
            {
                Destroy(collision.gameObject);
            });
            collision.GetComponent<UGUIDrag>().enabled = false;
            collision.GetComponent<DragToolLevel5>().LockThisGameObject(false);
            collision.transform.DOLocalMove(Vector3.zero, 1.5f);
        }
    }

    /// <summary>
    /// 复位
    /// </summary>
    void TriggerReset(Collider2D collision)
    {
        // Anything with either drag component is sent back under "Content", keeping its x and z.
        if (collision.gameObject.GetComponent<DragTool>() || collision.gameObject.GetComponent<DragToolPlayer>())
        {
            if (collision.gameObject.GetComponent<DragToolPlayer>())
            {
                // The new y is this trigger's local y plus 100 for the player, and exactly that y
                // for other tools. It is set in the object's current parent space, and SetParent
                // then keeps the world position.
                collision.transform.localPosition = new Vector3(collision.transform.localPosition.x, transform.localPosition.y + 100, collision.transform.localPosition.z);
                collision.transform.SetParent(GameObject.Find("Content").transform);
            }
            else
            {
                collision.transform.localPosition = new Vector3(collision.transform.localPosition.x, transform.localPosition.y, collision.transform.localPosition.z);
                collision.transform.SetParent(GameObject.Find("Content").transform);
            }
        }
    }

    void TriggerReset1(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<DragTool>() || collision.gameObject.GetComponent<DragToolPlayer>())
        {
            // Unlike TriggerReset, all three coordinates are copied from this trigger before the
            // object is re-parented under "Content".
            collision.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
            collision.transform.SetParent(GameObject.Find("Content").transform);

        }
    }
}
