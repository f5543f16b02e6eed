/*
 * Reacts to this character entering named trigger zones in a level scene. For most zones it first
 * inspects the child "Anim" for a spine component type to decide whether the character may enter.
 * If it may, the character drops what it holds, stops physics simulation, is reparented onto the
 * zone at a fixed local offset and plays a numbered animation. Some zones also play a sound, run a
 * chained DOTween bounce, switch scene objects on, or start New, which runs a timed reveal of
 * "Show" children and then picks one of two looping dance animations. Each zone is tested with its
 * own if, so the collider name alone selects the behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DragToolPlayer_Level4 : MonoBehaviour
{
    public string currentSound = null;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // A character with no "Anim" child passes this guard; only one whose "Anim" carries
        // BabySpine is turned away.
        if (collision.name == "JumpRoom")
        {
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>())
            {
                return;
            }
            // The held item is dropped before the character is reparented, so the item is not
            // carried into the zone.
            transform.GetComponent<DragToolPlayer>().DropItem();
            Util.PlaySoundName("50 Spring");
            // With simulation off, physics no longer moves the body, so the tweens below fully
            // control its position; X and rotation are also frozen in the constraints.
            transform.GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            // The character is reparented first and then set to local zero, so it sits exactly at
            // the zone's origin.
            transform.SetParent(collision.transform);
            transform.localPosition = new Vector3(0, 0, 0);
            transform.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(19);
            // The bounce is six relative moves, each started when the previous one completes:
            // +200, -200, +150, -150, +50, -50. They sum to zero, so the character ends at local Y
            // 0 after 0.8+0.6+0.5+0.3+0.2+0.1 = 2.5 s.
            transform.DOLocalMoveY(200, 0.8f).SetRelative().OnComplete(() =>
            {
                transform.DOLocalMoveY(-200, 0.6f).SetRelative().OnComplete(() =>
                {
                    transform.DOLocalMoveY(150, 0.5f).SetRelative().OnComplete(() =>
                    {
                        transform.DOLocalMoveY(-150, 0.3f).SetRelative().OnComplete(() =>
                        {
                            transform.DOLocalMoveY(50, 0.2f).SetRelative().OnComplete(() =>
                            {
                                transform.DOLocalMoveY(-50, 0.1f).SetRelative().OnComplete(() =>
                                {

                                });
                            });
                        });
                    });
                });
            });
        }
        // This zone has no guard and does not capture the character. It rocks the collider's
        // parent to the absolute angles -15, 15 and then 0 degrees over 0.3+0.6+0.3 = 1.2 s.
        if (collision.name == "bgcollider_110")
        {
            collision.transform.parent.DOLocalRotate(new Vector3(0, 0, -15), 0.3f).OnComplete(delegate ()
             {
                 collision.transform.parent.DOLocalRotate(new Vector3(0, 0, 15), 0.6f).OnComplete(() =>
                 {
                     collision.transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).OnComplete(() =>
                     {

                     });
                 });
             });
        }
        if (collision.name == "LaShenRoom")
        {
            // This guard is inverted: entry needs AdultSpine on "Anim", or no "Anim" child at all.
            if (transform.Find("Anim") && !transform.Find("Anim").GetComponent<AdultSpine>())
            {
                return;
            }
            transform.GetComponent<DragToolPlayer>().DropItem();
            transform.GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            transform.SetParent(collision.transform);
            // Unlike the other zones, the character is placed 170 units below the zone origin, and
            // animation 29 loops.
            transform.localPosition = new Vector3(0, -170, 0);
            transform.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(29, true);
        }
        if (collision.name == "BikeRoom")
        {
            if (transform.Find("Anim"))
            {
                // Both BabySpine and KidSpine characters are refused here, so only other "Anim"
                // types, or none, can ride.
                if (transform.Find("Anim").GetComponent<BabySpine>() || transform.Find("Anim").GetComponent<KidSpine>())
                {
                    return;
                }
            }
            transform.GetComponent<DragToolPlayer>().DropItem();
            Util.PlaySoundName("Riding bike");
            transform.GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            transform.SetParent(collision.transform);
            transform.localPosition = new Vector3(0, 0, 0);
            transform.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(27, true);
        }
        if (collision.name == "YuJiaRoom")
        {
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>())
            {
                return;
            }
            transform.GetComponent<DragToolPlayer>().DropItem();
            transform.GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            transform.SetParent(collision.transform);
            transform.localPosition = new Vector3(0, 0, 0);
            // The animation depends on which sibling is active, checked in order. If "1_2" is
            // active it wins, even when "1_3" is also active. If neither is, the code falls back
            // to looping 19.
            if (collision.transform.parent.Find("1_2").gameObject.activeSelf)
            {
                transform.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(26, true);
            }
            else if (collision.transform.parent.Find("1_3").gameObject.activeSelf)
            {
                transform.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(25, true);
            }
            else
            {
                transform.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(19, true);
            }
        }
        if (collision.name == "DanceRoom")
        {
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>())
            {
                return;
            }
            transform.GetComponent<DragToolPlayer>().DropItem();
            transform.GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            transform.SetParent(collision.transform);
            transform.localPosition = new Vector3(0, 0, 0);
            // Animation 19 is played without the loop flag. The coroutine later replaces it with a
            // looping dance.
            transform.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(19);
            collision.transform.parent.Find("Light").gameObject.SetActive(true);
            // The coroutine runs on this component, so it stops if this object is deactivated or
            // destroyed.
            StartCoroutine(New(collision));
        }
        if (collision.name == "RunRoom")
        {
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>())
            {
                return;
            }
            transform.GetComponent<DragToolPlayer>().DropItem();
            Util.PlaySoundName("Walk 2 Loop");
            transform.GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            transform.SetParent(collision.transform);
            transform.localPosition = new Vector3(0, 0, 0);
            transform.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(4, true);
            // While the character runs here, "Mask/1" is switched on.
            collision.transform.parent.Find("Mask").Find("1").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows "Show" child 0 with a sound after 0.5 s, child 1 one second later, then child 2 and
    /// "Music" after another second, 2.5 s in all. Earlier children are hidden as each new one
    /// appears.
    /// </summary>
    IEnumerator New(Collider2D collision)
    {
        yield return new WaitForSeconds(0.5f);
        collision.transform.parent.Find("Show").gameObject.SetActive(true);
        collision.transform.parent.Find("Show").GetChild(0).gameObject.SetActive(true);
        Util.PlaySoundName("ready");
        yield return new WaitForSeconds(1);
        collision.transform.parent.Find("Show").GetChild(0).gameObject.SetActive(false);
        collision.transform.parent.Find("Show").GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        collision.transform.parent.Find("Show").GetChild(1).gameObject.SetActive(false);
        collision.transform.parent.Find("Show").GetChild(2).gameObject.SetActive(true);
        collision.transform.parent.Find("Music").gameObject.SetActive(true);
        // The dancer is whichever object is now the first child of "DanceRoom", not necessarily
        // this one. If the room has emptied by then, no dance is started.
        if (collision.transform.parent.Find("DanceRoom").childCount != 0)
        {
            // The integer overload of Random.Range excludes its maximum, so this returns 1 or 2,
            // choosing between animations 7 and 8.
            if (UnityEngine.Random.Range(1, 3) == 1)
            {
                collision.transform.parent.Find("DanceRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(7, true);
            }
            else
            {
                collision.transform.parent.Find("DanceRoom").GetChild(0).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(8, true);
            }
        }
    }
}
