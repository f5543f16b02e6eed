/*
 * Reacts to 2D trigger entries by handing the other collider to one of fourteen handlers, chosen
 * by the inspector value of type. Most handlers check the other object's name, its parent's name
 * or a child count. They then switch off UGUIDrag, physics or raycasts on one or both objects,
 * reparent and snap this object, and run a DOTween tween or coroutine. The settings come back in
 * the tween's OnComplete callback or after the coroutine's wait. The pot handlers share progress
 * through the Room7Tool flowerState on the first child of a pot's flowerPos. The bed handler sets
 * haveAdult, which FixedUpdate polls so the lamp can be reversed once the bed is empty again.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TriggerToolLevel7 : MonoBehaviour
{
    /// <summary>
    /// Selects the handler in OnTriggerEnter2D; values outside 1–14 match no case, so the trigger
    /// only logs. FixedUpdate also acts only when this is 12.
    /// </summary>
    public int type; //碰撞类型
    /// <summary>
    /// Read only by the type 13 handler; when true, every DragTool or DragToolPlayer that enters is
    /// snapped back, with no layer check.
    /// </summary>
    public bool all; //是否全部归位
    /// <summary>
    /// Set by OnTriggerBed and cleared by FixedUpdate, so the lamp-off sequence plays once per time
    /// the bed is occupied and then emptied.
    /// </summary>
    bool haveAdult;
    /// <summary>
    /// Holds the string that Util.PlayMusic passes to its callback in OnTriggerScissor;
    /// _startScissors uses it with AudioManager.StopMusicByGUID and then clears it.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// The default clip of this object's Animation plays forward from 0 when the bed is filled, and
    /// backward from 2 seconds when it empties.
    /// </summary>
    public GameObject lamp;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Logs both object names on every entry, before the type is checked.
        print("当前物体:" + transform.gameObject.name + "碰撞物体:" + collision.gameObject.name);
        // Exactly one handler runs per entry; each handler checks its own conditions and does
        // nothing when they fail.
        switch (type)
        {
            case 1:
                OnTriggerCup(collision);
                break;
            case 2:
                OnTriggerTrampoline(collision);
                break;
            case 3:
                OnTriggerBucket(collision);
                break;
            case 4:
                OnTriggerShovelShelf(collision);
                break;
            case 5:
                OnTriggerSeedToPot(collision);
                break;
            case 6:
                OnTriggerManureToPot(collision);
                break;
            case 7:
                OnTriggerWateringCan(collision);
                break;
            case 8:
                OnTriggerFlowerToPot(collision);
                break;
            case 9:
                OnTriggerEscalator(collision);
                break;
            case 10:
                OnTriggerFlowerOnTub(collision);
                break;
            case 11:
                OnTriggerMushroom(collision);
                break;
            case 12:
                OnTriggerBed(collision);
                break;
            case 13:
                OnTriggerReset(collision);
                break;
            case 14:
                OnTriggerScissor(collision);
                break;
        }
    }

    void OnTriggerCup(Collider2D collision)
    {
        // Characters 1–2 of the other name must be "21", so names shorter than three characters
        // make Substring throw. The other object must carry a DragTool, and canDrink must still be
        // false, so it is filled only once.
        if (collision.gameObject.name.Substring(1, 2) == "21" && !collision.transform.GetComponent<DragTool>().canDrink)
        {
            // Both objects lose dragging for the 2-second fade; the OnComplete callback turns both
            // back on.
            transform.GetComponent<UGUIDrag>().enabled = false;
            collision.transform.GetComponent<UGUIDrag>().enabled = false;
            transform.GetComponent<DragToolLevel7>().LockThisGameObject(true);
            // This object sits on the other object's teapotPos child while the fade runs.
            transform.SetParent(collision.transform.Find("teapotPos"));
            transform.localPosition = Vector3.zero;

            collision.transform.Find("water").gameObject.SetActive(true);
            // Fades the water image to full alpha over 2 seconds. Only after that does the other
            // object become draggable with canDrink true, and this object return to its cont
            // container with zero rotation.
            collision.transform.Find("water").GetComponent<Image>().DOFade(1, 2).OnComplete(() =>
            {
                collision.transform.GetComponent<UGUIDrag>().enabled = true;
                collision.transform.GetComponent<DragTool>().canDrink = true;
                transform.Find("fluid").gameObject.SetActive(false);

                transform.SetParent(transform.GetComponent<DragToolLevel7>().cont);
                transform.GetComponent<Image>().raycastTarget = true;
                transform.GetComponent<UGUIDrag>().enabled = true;
                transform.localEulerAngles = Vector3.zero;
                transform.GetComponent<DragToolLevel7>().UnLockThisGameObject();
            });
        }
    }

    /// <summary>
    /// 触碰蹦床
    /// </summary>
    /// <param name="collision"></param>

    void OnTriggerTrampoline(Collider2D collision)
    {
        // The parent check keeps a player that is already a child of this trampoline from starting
        // a second jump. The player is not reparented afterwards, so it stays blocked while it
        // remains a child.
        if (collision.transform.GetComponent<DragToolPlayer>() && collision.transform.parent != transform)
        {
            print("触发");
            Transform player = collision.transform;
            // Parenting first makes DOLocalJump work in this trampoline's local space.
            player.SetParent(transform);
            player.GetComponent<DragToolPlayer>().drag.enabled = false;
            // Simulation is off and every axis frozen so the physics engine does not move the body
            // during the tween; the callback turns both back on.
            player.GetComponent<Rigidbody2D>().simulated = false;
            player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            // Jumps to 150 units straight above this trampoline's origin, with jump power 150, two
            // hops and a 1-second duration.
            player.DOLocalJump(Vector3.up * 150, 150, 2, 1).OnComplete(() =>
            {
                player.GetComponent<DragToolPlayer>().drag.enabled = true;
                player.GetComponent<Rigidbody2D>().simulated = true;
                player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            });
        }
    }
    /// <summary>
    /// 铁桶触发
    /// </summary>
    void OnTriggerBucket(Collider2D collision)
    {
        // Needs a collider named shovelPos, and this bucket's sand child must be active. Sand is
        // hidden when the pour ends, so another pour waits until sand is active again.
        if (collision.gameObject.name == "shovelPos" && transform.Find("sand").gameObject.activeSelf)
        {
            // The shovel's parent and this bucket both stop taking UI raycasts until the pour
            // finishes.
            collision.transform.parent.GetComponent<Image>().raycastTarget = false;
            transform.GetComponent<Image>().raycastTarget = false;
            transform.GetComponent<DragToolLevel7>().LockThisGameObject(true);
            transform.SetParent(collision.transform);
            transform.localPosition = Vector3.zero;
            // Keeps the sand's start position, so it can be put back after the 50-unit drop.
            Vector3 defPos = transform.Find("sand").localPosition;
            // The soil child is hidden here and is not shown again by this handler.
            transform.Find("soil").gameObject.SetActive(false);
            transform.Find("sand").transform.DOLocalMoveY(-50, 1).OnComplete(() =>
            {
                transform.Find("sand").gameObject.SetActive(false);
                transform.Find("sand").localPosition = defPos;
                transform.SetParent(transform.GetComponent<DragToolLevel7>().cont);
                transform.GetComponent<DragToolLevel7>().UnLockThisGameObject();
                collision.transform.parent.GetComponent<Image>().raycastTarget = true;
                transform.GetComponent<Image>().raycastTarget = true;
                // The "tu" child of the shovel's parent is shown and faded to full alpha over 2
                // seconds, as the last step.
                collision.transform.parent.Find("tu").gameObject.SetActive(true);
                collision.transform.parent.Find("tu").GetComponent<Image>().DOFade(1, 2);
            });
        }
    }
    /// <summary>
    /// 铁铲放到置物架
    /// </summary>
    void OnTriggerShovelShelf(Collider2D collision)
    {
        // Accepts objects whose name characters 1–2 are "41" or "55".
        if (collision.transform.gameObject.name.Substring(1, 2) == "41" || collision.transform.gameObject.name.Substring(1, 2) == "55")
        {
            // The shelf takes one object at a time; once something is parented here, childCount is
            // no longer zero and later entries are ignored.
            if (transform.childCount == 0)
            {
                collision.transform.GetComponent<DragToolLevel7>().LockThisGameObject(true);
                collision.transform.SetParent(transform);
                collision.transform.localPosition = Vector3.zero;
            }
        }
    }

    void OnTriggerSeedToPot(Collider2D collision)
    {
        // Needs an empty flowerPos whose parent's name characters 1–2 are "69"; an empty flowerPos
        // means nothing is planted yet.
        if (collision.gameObject.name == "flowerPos" && collision.transform.parent.gameObject.name.Substring(1, 2) == "69" && collision.transform.childCount == 0)
        {
            // The pot is frozen for about two seconds, the 1-second tilt plus the 1-second seed
            // move, and freed in the inner callback.
            collision.transform.parent.GetComponent<UGUIDrag>().enabled = false;
            collision.transform.parent.GetComponent<Rigidbody2D>().simulated = false;
            // Moves this object in world space onto flowerPos without reparenting it.
            transform.position = collision.transform.position;
            transform.GetComponent<UGUIDrag>().enabled = false;
            transform.GetComponent<DragToolLevel7>().LockThisGameObject(true);
            Vector3 defPos = transform.Find("seed").localPosition;
            transform.Find("seed").gameObject.SetActive(true);

            // Tilts 45° over 1 second. Then the seed fades out and slides to (-50, -25) at the
            // same time, both over 1 second.
            transform.DOLocalRotate(Vector3.forward * 45, 1).OnComplete(() =>
            {
                transform.Find("seed").GetComponent<Image>().DOFade(0, 1);
                Util.PlaySoundName("Blush powder falls");
                transform.Find("seed").DOLocalMove(new Vector3(-50, -25, 0), 1).OnComplete(() =>
                {
                    Util.PlaySoundName("bling2");
                    collision.transform.parent.Find("star").GetComponent<ParticleSystem>().Play();
                    // Instantiates targetFlower from this object's Room7Tool under flowerPos. This
                    // makes flowerPos non-empty, which blocks another seed and lets the manure,
                    // watering-can and scissors handlers act.
                    Transform flower = Instantiate(GetComponent<Room7Tool>().targetFlower, collision.transform).transform;
                    flower.localPosition = Vector3.zero;
                    flower.localEulerAngles = Vector3.zero;
                    flower.localScale = Vector3.one;

                    transform.localEulerAngles = Vector3.zero;
                    transform.Find("seed").localPosition = defPos;

                    transform.Find("seed").gameObject.SetActive(false);
                    // A zero-duration fade puts the seed's alpha straight back to 1 for the next
                    // use.
                    transform.Find("seed").GetComponent<Image>().DOFade(1, 0);
                    transform.GetComponent<DragToolLevel7>().UnLockThisGameObject();
                    transform.GetComponent<UGUIDrag>().enabled = true;
                    collision.transform.parent.GetComponent<UGUIDrag>().enabled = true;
                    collision.transform.parent.GetComponent<Rigidbody2D>().simulated = true;

                });
            });
        }
    }

    void OnTriggerManureToPot(Collider2D collision)
    {

        // Needs a planted flower with a Room7Tool whose flowerState is below 4.
        if (collision.gameObject.name == "flowerPos" && collision.transform.parent.gameObject.name.Substring(1, 2) == "69" && collision.transform.childCount != 0 && collision.transform.GetChild(0).GetComponent<Room7Tool>() && collision.transform.GetChild(0).GetComponent<Room7Tool>().flowerState < 4)
        {
            collision.transform.parent.GetComponent<UGUIDrag>().enabled = false;
            collision.transform.parent.GetComponent<Rigidbody2D>().simulated = false;
            transform.position = collision.transform.position;
            transform.GetComponent<UGUIDrag>().enabled = false;
            transform.GetComponent<DragToolLevel7>().LockThisGameObject(true);
            // Offsets this object 50 units left and 50 up from flowerPos, in its current parent's
            // local space.
            transform.localPosition -= Vector3.right * 50;
            transform.localPosition += Vector3.up * 50;

            Room7Tool flower = collision.transform.GetChild(0).GetComponent<Room7Tool>();
            ParticleSystem manure = transform.Find("manure").GetComponent<ParticleSystem>();

            // Tilts -45° over 1 second. Then the manure particles play and the 1-second baseImg
            // fade sets when the state change happens.
            transform.DOLocalRotate(Vector3.forward * -45, 1).OnComplete(() =>
            {
                manure.Play();
                Util.PlaySoundName("Pour Cereal");
                transform.Find("baseImg").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                {
                    // `+=` writes the field before the call, so a state of 1 becomes 5 and
                    // SetFlowerState(5) is called. After that the value is no longer below 4 and
                    // manure is refused.
                    flower.SetFlowerState(flower.flowerState += 4);
                    collision.transform.parent.Find("star").GetComponent<ParticleSystem>().Play();
                    Util.PlaySoundName("bling2");
                    transform.localEulerAngles = Vector3.zero;

                    transform.GetComponent<DragToolLevel7>().UnLockThisGameObject();
                    transform.GetComponent<UGUIDrag>().enabled = true;
                    collision.transform.parent.GetComponent<UGUIDrag>().enabled = true;
                    collision.transform.parent.GetComponent<Rigidbody2D>().simulated = true;
                });
            });
        }
    }
    /// <summary>
    /// 洒壶
    /// </summary>
    void OnTriggerWateringCan(Collider2D collision)
    {
        // Needs a planted flower with a Room7Tool; this handler has no flowerState limit.
        if (collision.gameObject.name == "flowerPos" && collision.transform.parent.gameObject.name.Substring(1, 2) == "69" && collision.transform.childCount != 0 && collision.transform.GetChild(0).GetComponent<Room7Tool>())
        {
            // The Trigger child works as a one-use gate: it is hidden a few lines below, and
            // nothing in this class shows it again.
            if (!transform.Find("Trigger").gameObject.activeSelf)
            {
                return;
            }
            collision.transform.parent.GetComponent<UGUIDrag>().enabled = false;
            collision.transform.parent.GetComponent<Rigidbody2D>().simulated = false;
            transform.Find("Trigger").gameObject.SetActive(false);
            transform.position = collision.transform.position;
            transform.GetComponent<UGUIDrag>().enabled = false;
            transform.GetComponent<DragToolLevel7>().LockThisGameObject(true);
            // Offsets this object 50 units right and 50 up from flowerPos, the mirror of the
            // manure offset.
            transform.localPosition += Vector3.right * 50;
            transform.localPosition += Vector3.up * 50;

            Room7Tool flower = collision.transform.GetChild(0).GetComponent<Room7Tool>();
            transform.DOLocalRotate(Vector3.forward * 50, 1).OnComplete(() =>
            {
                Util.PlaySoundName("Pour Cereal");
                transform.Find("baseImg").GetComponent<Image>().DOFade(1, 1).OnComplete(() =>
                {
                    // Adds 1 before the call; for example a state of 3 becomes 4,
                    // SetFlowerState(4) is called, and the golden particles then play.
                    flower.SetFlowerState(flower.flowerState += 1);
                    Util.PlaySoundName("bling2");
                    collision.transform.parent.Find("star").GetComponent<ParticleSystem>().Play();
                    if (flower.flowerState >= 4)
                    {
                        collision.transform.parent.Find("golden").GetComponent<ParticleSystem>().Play();
                    }
                    transform.localEulerAngles = Vector3.zero;

                    transform.GetComponent<DragToolLevel7>().UnLockThisGameObject();
                    transform.GetComponent<UGUIDrag>().enabled = true;
                    collision.transform.parent.GetComponent<UGUIDrag>().enabled = true;
                    collision.transform.parent.GetComponent<Rigidbody2D>().simulated = true;
                });
            });
        }
    }

    void OnTriggerFlowerToPot(Collider2D collision)
    {
        // Parents this object into an empty flowerPos of a pot whose name characters 1–2 are "69",
        // with no animation.
        if (collision.gameObject.name == "flowerPos" && collision.transform.parent.gameObject.name.Substring(1, 2) == "69" && collision.transform.childCount == 0)
        {
            transform.SetParent(collision.transform);
            transform.localPosition = Vector3.zero;
            transform.GetComponent<DragToolLevel7>().LockThisGameObject(false);
        }
    }

    void OnTriggerEscalator(Collider2D collision)
    {
        // Needs a DragToolPlayer and an empty escalator. Parenting the player here keeps others
        // out until the coroutine moves it away.
        if (collision.GetComponent<DragToolPlayer>() && transform.childCount == 0)
        {
            Transform plaer = collision.transform;
            // The escalator's parent holds the Animation that is played.
            Animation anim = transform.parent.GetComponent<Animation>();
            anim.Play();
            plaer.SetParent(transform);
            plaer.localPosition = Vector3.zero;
            plaer.GetComponent<Rigidbody2D>().simulated = false;
            // The player's collider, physics and dragging are all switched off while it rides.
            plaer.GetComponent<BoxCollider2D>().enabled = false;
            plaer.GetComponent<UGUIDrag>().enabled = false;
            Util.PlaySoundName("slide_slow");
            // A local coroutine that keeps plaer and anim. After one second it moves the player to
            // resetPos under the grandparent and gives back dragging. It then stops the animation
            // and rewinds its "huahuati" state to 0, so the next ride starts from the beginning.
            IEnumerator dim()
            {

                yield return new WaitForSeconds(1);
                plaer.SetParent(transform.parent.parent.Find("resetPos"));
                plaer.localPosition = Vector3.zero;
                plaer.localEulerAngles = Vector3.zero;
                plaer.GetComponent<UGUIDrag>().enabled = true;
                plaer.GetComponent<DragToolPlayer>().ChangeHandleAnim(false);
                anim.Stop();
                anim["huahuati"].time = 0;
            }
            StartCoroutine(dim());
        }
    }

    void OnTriggerFlowerOnTub(Collider2D collision)
    {
        // Parents this object into an empty flowerPos of a parent whose name characters 1–2 are
        // "62".
        if (collision.gameObject.name == "flowerPos" && collision.transform.parent.gameObject.name.Substring(1, 2) == "62" && collision.transform.childCount == 0)
        {
            transform.GetComponent<DragToolLevel7>().LockThisGameObject(false);
            transform.SetParent(collision.transform);
            transform.localPosition = Vector3.zero;
        }
    }

    void OnTriggerMushroom(Collider2D collision)
    {
        // Accepts only an empty mushroomPos, so each slot holds one object.
        if (collision.gameObject.name == "mushroomPos" && collision.transform.childCount == 0)
        {
            transform.SetParent(collision.transform);
            transform.localPosition = Vector3.zero;
            transform.GetComponent<DragToolLevel7>().LockThisGameObject(true);

            Util.PlaySoundName("button_pop2");
        }
    }



    /// <summary>
    /// 放到床上去
    /// </summary>
    /// <param name="collision"></param>
    void OnTriggerBed(Collider2D collision)
    {
        
        // Needs a DragToolPlayer and an empty bed; the player becomes this bed's child, which
        // FixedUpdate later watches.
        if (collision.GetComponent<DragToolPlayer>() && transform.childCount == 0)
        {
            // Shows the first child of the sibling named screen; FixedUpdate hides it again.
            transform.parent.Find("screen").GetChild(0).gameObject.SetActive(true);
            collision.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(19, false);
            collision.GetComponent<DragToolPlayer>().ChangeEyes(0);
            collision.GetComponent<BoxCollider2D>().enabled = false;
            // The collider is off and the body frozen while the player lies here.
            collision.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            collision.transform.SetParent(transform);
            collision.transform.localPosition = Vector3.zero;
            Util.PlaySoundName("light switch");
            Util.PlaySoundName("machine1");
            Util.PlaySoundName("Bread fall");
            // Rewinds the lamp's default clip to time 0 at speed 1, so it plays forward from the
            // start.
            lamp.GetComponent<Animation>()[lamp.GetComponent<Animation>().clip.name].time = 0;
            lamp.GetComponent<Animation>()[lamp.GetComponent<Animation>().clip.name].speed = 1;
            lamp.GetComponent<Animation>().Play();
            haveAdult = true;
        }
    }

    private void FixedUpdate()
    {
        // Checked every physics step. It fires once, when a type 12 bed that had a player has no
        // child left, and clearing haveAdult first stops it from repeating.
        if (type == 12 && transform.childCount == 0 && haveAdult)
        {
            haveAdult = false;
            transform.parent.Find("screen").GetChild(0).gameObject.SetActive(false);
            Util.PlaySoundName("13 - light_off（关灯）");
            Util.PlaySoundName("machine1");
            // Starting at 2 seconds with speed -1 plays the clip backward; a 2-second clip runs
            // from its end back to its start.
            lamp.GetComponent<Animation>()[lamp.GetComponent<Animation>().clip.name].time = 2;
            lamp.GetComponent<Animation>()[lamp.GetComponent<Animation>().clip.name].speed = -1;
            lamp.GetComponent<Animation>().Play();
        }
    }

    void OnTriggerReset(Collider2D collision)
    {
        // With all set, the object is parented to Pos and zeroed, which takes Pos's position. It
        // is then reparented to Content, and because SetParent keeps world position, it stays at
        // that spot.
        if (collision.GetComponent<DragTool>() || collision.GetComponent<DragToolPlayer>())
        {
            if (all)
            {
                collision.transform.SetParent(transform.Find("Pos"));
                collision.transform.localPosition = Vector3.zero;
                collision.transform.SetParent(GameObject.Find("Content").transform);
            }
           
        }

        

        // && binds tighter than ||, so this reads (DragTool and not CheckLayerRight("2")) or
        // DragToolPlayer. A player is moved by both blocks when all is true, and both moves end at
        // the same spot.
        if (collision.GetComponent<DragTool>() && !collision.GetComponent<DragTool>().CheckLayerRight("2") || collision.GetComponent<DragToolPlayer>())
        {
            collision.transform.SetParent(transform.Find("Pos"));
            collision.transform.localPosition = Vector3.zero;
            collision.transform.SetParent(GameObject.Find("Content").transform);
        }


        
    }

    void OnTriggerScissor(Collider2D collision)
    {
        // Needs a scissorsPos on a pot whose name characters 1–2 are "69", and a flower with a
        // Room7Tool on that pot's flowerPos.
        if (collision.gameObject.name == "scissorsPos" && collision.transform.parent.gameObject.name.Substring(1, 2) == "69" && collision.transform.parent.Find("flowerPos").childCount != 0 && collision.transform.parent.Find("flowerPos").GetChild(0).GetComponent<Room7Tool>())
        {
            print("剪刀触发");
            // Only flowers with flowerState above 0 can be cut.
            if (collision.transform.parent.Find("flowerPos").GetChild(0).GetComponent<Room7Tool>().flowerState > 0)
            {
                collision.transform.parent.GetComponent<UGUIDrag>().enabled = false;
                transform.GetComponent<UGUIDrag>().enabled = false;
                collision.transform.parent.Find("frog").GetComponent<ParticleSystem>().Play();
                collision.transform.parent.Find("cut").GetComponent<ParticleSystem>().Play();
                // The scissors stay on scissorsPos and animate there until _startScissors releases
                // them.
                transform.SetParent(collision.transform);
                transform.GetComponent<DragToolLevel7>().LockThisGameObject(false);
                transform.GetComponent<Animation>().Play();
                StartCoroutine(_startScissors(transform, collision.transform.parent.Find("flowerPos").GetChild(0)));
                // The callback's string is stored so the coroutine can stop this music when the
                // cut ends.
                Util.PlayMusic("Cutting lipstick1",(str)=> { currentSound = str; });
            }
        }
    }

    /// <summary>
    /// After 2 seconds it frees the pot, destroys the flower and releases the scissors. Destroying
    /// the flower empties flowerPos, so a new seed can be planted.
    /// </summary>
    IEnumerator _startScissors(Transform scissors, Transform flower)
    {

        yield return new WaitForSeconds(2);
        // The flower's parent is flowerPos, and its parent is the pot whose dragging was switched
        // off.
        flower.transform.parent.parent.GetComponent<UGUIDrag>().enabled = true;
        Destroy(flower.gameObject);
        GetComponent<DragToolLevel7>().UnLockThisGameObject();
        // Rewinds the "scissor" state to 0 before stopping, so the next cut plays from the start.
        GetComponent<Animation>()["scissor"].time = 0;
        GetComponent<Animation>().Stop();
        transform.SetParent(GameObject.Find("Content").transform);
        transform.GetComponent<UGUIDrag>().enabled = true;
        // The music is stopped only if an id was received, and clearing the id stops the same
        // music from being stopped twice.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }
}
