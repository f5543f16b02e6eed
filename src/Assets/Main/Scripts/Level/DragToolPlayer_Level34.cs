/*
 * Every frame, this keeps a draggable character's marker children, hand and head colliders and
 * scale aligned to whichever spine component sits on its Anim child, and resets the machine
 * display while the character is being dragged. On entering the MachineRoom trigger it seats the
 * character in that room, stops its physics, blinks a light, slides a marker across and fades in
 * an image. IsTri gates that sequence: entering the room sets it, and Update clears it only while
 * the parent is named DragParent. The code needs DragToolPlayer and Rigidbody2D on the same
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DragToolPlayer_Level34 : MonoBehaviour
{
    public string currentSound;
    /// <summary>
    /// Stays true after the first machine-room entry, so the scan runs once per drag; being
    /// reparented under DragParent re-arms it.
    /// </summary>
    bool IsTri = new bool();
    Transform machine;
    void Awake()
    {
        // The full scene path must exist at Awake, because Update uses machine whenever the parent
        // is DragParent.
        machine = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part5/140").transform;
    }
    private void Update()
    {
        if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>())
        {
            transform.Find("particle_logo").localPosition = new Vector3(0, -160, 0);
            transform.Find("particle_eat").localPosition = new Vector3(0, -113, 0);
            transform.Find("Bubble").localPosition = new Vector3(0, -158, 0);
        }
        if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>())
        {
            transform.Find("particle_eat").localPosition = new Vector3(0, -80, 0);
            transform.Find("Bubble").localPosition = new Vector3(0, -129, 0);
        }

        // Scale is forced to 0.9 on every frame, except under Content1, where it is left alone.
        if (transform.localScale != new Vector3(0.9f, 0.9f, 0.9f) && transform.parent.name != "Content1")
        {
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }

        // While the character is dragged, the green marker returns to x -216 and the tooth image
        // is hidden with its alpha faded to 0, so the next scan starts from the left and the later
        // 2 s fade-in starts from transparent.
        if (transform.parent.name == "DragParent")
        {
            machine.Find("room").Find("green").localPosition = new Vector3(-216, -55, 0);
            machine.Find("room").Find("tooth").gameObject.SetActive(false);
            machine.Find("room").Find("tooth").GetComponent<Image>().DOFade(0, 0.01f);
            IsTri = false;
        }
        if (transform.parent.name == "sitroom" && transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>())
        {
            transform.localPosition = new Vector3(0, 80, 0);
        }


        if (transform.Find("Anim") && transform.Find("Anim").GetComponent<AdultSpine>())
        {
            transform.Find("HandL").localPosition = new Vector3(-105, 17);
            transform.Find("HandR").localPosition = new Vector3(107, 17);
            // Adult hand colliders depend on whether the hand holds something: the offset is zero
            // with a child and shifted down to (15,-107) or (-15,-107) when empty.
            if (transform.Find("HandL").childCount != 0)
            {
                transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
            }

            if (transform.Find("HandR").childCount != 0)
            {
                transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
            }

            if (transform.Find("HandL").childCount == 0)
            {
                transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(15, -107);
            }

            if (transform.Find("HandR").childCount == 0)
            {
                transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(-15, -107);
            }
        }

        // Kid characters get smaller 80x80 hand boxes and a taller head box; held items use offset
        // (20,5) on both hands, and empty hands use (-20,-33) and (20,-33).
        if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>())
        {         
                transform.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(70, 130);
                transform.Find("Head").GetComponent<BoxCollider2D>().offset = new Vector2(0, 30);


                transform.Find("HandL").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                transform.Find("HandR").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);


                transform.Find("HandL").localPosition = new Vector3(-45, -90);
                transform.Find("HandR").localPosition = new Vector3(45, -90);
                if (transform.Find("HandL").childCount != 0)
                {
                    transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(20, 5);
                }

                if (transform.Find("HandR").childCount != 0)
                {
                    transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(20, 5);
                }

                if (transform.Find("HandL").childCount == 0)
                {
                    transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(-20, -33);
                }

                if (transform.Find("HandR").childCount == 0)
                {
                    transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(20, -33);
                }
            
        }







    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Touching either background collider while the parent is Content drops the character to
        // local y -300.
        if (collision.name == "bgcollider_1" || collision.name == "bgcollider_2")
        {
            if (transform.parent.name == "Content")
            {
                transform.SetLocalPosY(-300);
            }
        }
        // IsTri is set before the occupancy check, so an entry into an already occupied room still
        // plays the switch sound and uses up this drag's trigger.
        if (collision.name == "MachineRoom" && !IsTri)
        {
            IsTri = true;
            Util.PlaySoundName("switch");
            if (collision.transform.childCount != 0) return;
            GetComponent<DragToolPlayer>().DropItem();
            GetComponent<DragToolPlayer>().modelSpine.PlayAnim(19);
            // Simulation is turned off and all motion frozen so the character stays at the room's
            // origin after reparenting.
            GetComponent<Rigidbody2D>().simulated = false;
            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            transform.SetParent(collision.transform);
            transform.localPosition = new Vector3(0, 0, 0);
            StartCoroutine(civ());
            // Timeline: light on, 0.3 s, off, 0.3 s, on, 0.3 s, off, which is about 0.9 s of
            // blinking. Then green moves from -216 to 172 over 5 s, and when that ends the tooth
            // fades in over 2 s. The light is found on the collider's grandparent, and 140 is
            // found under its great-grandparent.
            IEnumerator civ()
            {
              
                collision.transform.parent.parent.Find("light").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                Util.PlaySoundName("17 - x_ray_revel（X光定位）");
                collision.transform.parent.parent.Find("light").gameObject.SetActive(false);
                yield return new WaitForSeconds(0.3f);
                collision.transform.parent.parent.Find("light").gameObject.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                collision.transform.parent.parent.Find("light").gameObject.SetActive(false);
                Util.PlaySoundName("xray_use");
                collision.transform.parent.parent.parent.Find("140").Find("room").Find("green").DOLocalMove(new Vector3(172, -55, 0), 5).OnComplete(() =>
                {
                    Util.PlaySoundName("X-ray提示");
                    collision.transform.parent.parent.parent.Find("140").Find("room").Find("tooth").gameObject.SetActive(true);
                    collision.transform.parent.parent.parent.Find("140").Find("room").Find("tooth").GetComponent<Image>().DOFade(1, 2);
                });



            }
        }
    }
}
