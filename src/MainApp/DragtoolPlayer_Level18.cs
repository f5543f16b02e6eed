/*
 * Drives a draggable character in one level: trigger entries snap it to fixed spots or seat it in
 * slots, and Update keeps its parts laid out each frame. On "bgcollider" under "Content", the
 * character drops to local y -300 and, inside listed x bands, jumps to a fixed x. On an empty
 * "lieroom" or "BikeRoom", it lets go of its item, stops physics, becomes that slot's child and
 * plays an animation. Update places particle and other children, fixes the scale, turns the hands
 * back on under "DragParent", and sets hand positions and collider offsets from which hands hold
 * something.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class DragtoolPlayer_Level18 : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        /// <summary>
        /// The checks run in order and are not exclusive, so one contact can both set y and move x.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.name == "bgcollider" && transform.parent.name == "Content")
            {
                transform.SetLocalPosY(-300);
            }

            // Each x test reads the position after the earlier blocks have run, but no snapped
            // value falls in a later band, so at most one x move happens. Example: x -300 lies in
            // (-461,-52) and becomes -567.
            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x < (-2854))
            {
                transform.SetLocalPosX(-2643);
            }

            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > (-1236) && transform.localPosition.x < (-999))
            {
                transform.SetLocalPosX(-1380);
            }

            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > (-836) && transform.localPosition.x < (-713))
            {
                transform.SetLocalPosX(-587);
            }

            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > (-461) && transform.localPosition.x < (-52))
            {
                transform.SetLocalPosX(-567);
            }

            // The bounds are exclusive: an x of exactly 177 or 478 is left as it is.
            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > (177) && transform.localPosition.x < 478)
            {
                transform.SetLocalPosX(637);
            }

            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > (2165))
            {
                transform.SetLocalPosX(2069);
            }

            // Seats the character only in an empty slot: the held item is dropped, physics stops,
            // rotation and y are frozen, and the character becomes the slot's child at its origin
            // before the animation plays and the position is saved.
            if (collision.name == "lieroom" && collision.transform.childCount == 0)
            {
                GetComponent<DragToolPlayer>().DropItem();
                GetComponent<Rigidbody2D>().simulated = false;
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
                transform.SetParent(collision.transform);
                transform.localPosition = new Vector3(0, 0, 0);
                GetComponent<DragToolPlayer>().modelSpine.PlayAnim(18);
                GetComponent<DragToolPlayer>().SavePosition();
            }

            // Unlike "lieroom", an occupied slot or a BabySpine character ends the handler early;
            // this is the last block, so nothing else is skipped.
            if (collision.name == "BikeRoom")
            {
                if (collision.transform.childCount != 0)
                {
                    return;
                }

                if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>() != null)
                {
                    return;
                }

                GetComponent<DragToolPlayer>().DropItem();
                Util.PlaySoundName("Riding bike");
                GetComponent<Rigidbody2D>().simulated = false;
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
                transform.SetParent(collision.transform);
                transform.localPosition = new Vector3(0, 0, 0);
                GetComponent<DragToolPlayer>().modelSpine.PlayAnim(27, true);
                // SavePosition is called last, after the new parent and local origin are set.
                GetComponent<DragToolPlayer>().SavePosition();
            }
        }

        // Update is called once per frame
        private void Update()
        {
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>() != null)
            {
                transform.Find("particle_logo").localPosition = new Vector3(0, -160);
                transform.Find("particle_eat").localPosition = new Vector3(0, -113);
                transform.Find("paopao").localPosition = new Vector3(0, -40);
            }

            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>() != null)
            {
                transform.Find("particle_logo").localPosition = new Vector3(0, -120);
                transform.Find("particle_eat").localPosition = new Vector3(0, -80);
                transform.Find("paopao").localPosition = new Vector3(0, -40);
                transform.Find("Tuo").localPosition = new Vector3(0, -85);
                // Under "BikeRoom", a kid is lifted to local y 46 each frame, overriding the
                // (0,0,0) set when it was seated.
                if (transform.parent.name == "BikeRoom")
                {
                    transform.localPosition = new Vector3(0, 46);
                }
            }

            if (transform.localScale != new Vector3(0.9f, 0.9f, 0.9f))
            {
                transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }

            // YuGang deactivates the hands of KidSpine and AdultSpine characters placed under it;
            // they are turned back on here once the character's parent is "DragParent".
            if (transform.parent.name == "DragParent" && transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<KidSpine>() != null || transform.Find("Anim").GetComponent<AdultSpine>() != null)
                {
                    transform.Find("HandL").gameObject.SetActive(true);
                    transform.Find("HandR").gameObject.SetActive(true);
                }
            }

            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<AdultSpine>() != null)
            {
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

                // Only a hand that holds something while the other is empty moves inward, to
                // (-100,26) or (100,26), and the empty hand is not moved. Otherwise both go to
                // (-112,26) and (114,26). Example: holding items in both hands takes the else
                // branch.
                if (transform.Find("HandL").childCount != 0 && transform.Find("HandR").childCount == 0)
                {
                    transform.Find("HandL").localPosition = new Vector3(-100, 26);
                }
                else if (transform.Find("HandR").childCount != 0 && transform.Find("HandL").childCount == 0)
                {
                    transform.Find("HandR").localPosition = new Vector3(100, 26);
                }
                else
                {
                    transform.Find("HandL").localPosition = new Vector3(-112, 26);
                    transform.Find("HandR").localPosition = new Vector3(114, 26);
                }
            }

            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>() != null)
            {
                // Collider sizes are rewritten each frame: the head is 70x130, raised by 30, and
                // each hand is 80x80.
                transform.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(70, 130);
                transform.Find("Head").GetComponent<BoxCollider2D>().offset = new Vector2(0, 30);
                transform.Find("HandL").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                transform.Find("HandR").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                // Same one-hand rule as the adult case: a lone holding hand moves in to x -40 or
                // 40, otherwise both sit at ±50, all at y -90.
                if (transform.Find("HandL").childCount != 0 && transform.Find("HandR").childCount == 0)
                {
                    transform.Find("HandL").localPosition = new Vector3(-40, -90, 0);
                }
                else if (transform.Find("HandR").childCount != 0 && transform.Find("HandL").childCount == 0)
                {
                    transform.Find("HandR").localPosition = new Vector3(40, -90, 0);
                }
                else
                {
                    transform.Find("HandL").localPosition = new Vector3(-50, -90, 0);
                    transform.Find("HandR").localPosition = new Vector3(50, -90, 0);
                }

                // Offsets are set after positions: a holding hand gets (20,5), an empty left hand
                // (-20,-33) and an empty right hand (20,-33).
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
    }
}
