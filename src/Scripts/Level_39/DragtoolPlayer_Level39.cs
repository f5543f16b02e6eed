/*
 * Holds the Level 39 layout rules for a draggable character. OnTriggerEnter2D clamps the character
 * against "bgcollider" while it sits under "Content", pushing it to y=-300 and out of two
 * horizontal bands. Every frame, Update forces scale and particle positions by Spine type (baby,
 * kid or adult). It also handles the sleep rooms, where the character drops items, hides its hands
 * and is placed at a fixed height, and it shows the hands again under "DragParent". Hand positions
 * and hand collider sizes and offsets are rewritten from whether each hand currently holds a
 * child.
 */
using UnityEngine;


namespace MAINAPP
{
    /// <summary>
    /// 调整protagonist的位置
    /// </summary>
    public class DragtoolPlayer_Level39 : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Any contact with "bgcollider" under "Content" sets y to -300 first. The checks below
            // then test the unchanged x.
            if (collision.name == "bgcollider" && transform.parent.name == "Content")//起到拉拽边界-影响不大
            {
                transform.SetLocalPosY(-300);
            }
            // The left band runs from -1636 to -1320 and is split at -1450. For example, x=-1500
            // moves to -1636 and x=-1400 moves to -1320, while x=-1450 itself goes to -1320.
            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > -1636 && transform.localPosition.x < -1450)
            {
                transform.SetLocalPosX(-1636);
            }
            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x >= -1450 && transform.localPosition.x < -1320)
            {
                transform.SetLocalPosX(-1320);
            }
            // The right band is split the same way: (1450,1640) moves to 1640 and (1300,1450]
            // moves to 1300. For example, x=1500 becomes 1640 and x=1450 becomes 1300.
            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > 1450 && transform.localPosition.x < 1640)
            {
                transform.SetLocalPosX(1640);
            }
            if (collision.name == "bgcollider" && transform.parent.name == "Content" && transform.localPosition.x > 1300 && transform.localPosition.x <= 1450)
            {
                transform.SetLocalPosX(1300);
            }
        }
        // Update is called once per frame
        void Update()
        {
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<BabySpine>())
                {
                    transform.Find("particle_logo").localPosition = new Vector3(0, -160, 0);
                    transform.Find("particle_eat").localPosition = new Vector3(0, -113, 0);
                }
            }
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<KidSpine>())
                {
                    transform.Find("particle_logo").localPosition = new Vector3(0, -120, 0);
                    transform.Find("particle_eat").localPosition = new Vector3(0, -80, 0);
                }
            }
            // Scale is forced to 0.9 each frame, overriding any scale set elsewhere.
            if (transform.localScale != new Vector3(0.9f, 0.9f, 0.9f))
            {
                transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }

            // In either sleep room, the character drops its item, is marked "sleep" and hides both
            // hands every frame. It is then pinned at y=124 for a kid or y=150 for a baby, while
            // an adult keeps its position.
            if (transform.parent.name == "sleeproom" || transform.parent.name == "sleeproom2")
            {
                if (transform.GetComponent<DragToolPlayer>())
                {
                    transform.GetComponent<DragToolPlayer>().DropItem();
                }
                transform.GetComponent<DragToolPlayer>().state = "sleep";
                transform.Find("HandL").gameObject.SetActive(false);
                transform.Find("HandR").gameObject.SetActive(false);
                if (transform.Find("Anim"))
                {
                    if (transform.Find("Anim").GetComponent<KidSpine>())
                    {
                        transform.localPosition = new Vector3(0, 124, 0);
                    }
                    if (transform.Find("Anim").GetComponent<BabySpine>())
                    {
                        transform.localPosition = new Vector3(0, 150, 0);
                    }

                }
            }
            // The hands hidden in a sleep room become visible again only once the character is
            // under "DragParent", which means it is being dragged out.
            if (transform.parent.name == "DragParent")
            {
                transform.Find("HandL").gameObject.SetActive(true);
                transform.Find("HandR").gameObject.SetActive(true);
            }
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<AdultSpine>())
                {

                    // Each adult hand gets exactly one collider offset per frame: centred when it
                    // holds something, and shifted to (±15,-107) when it is empty.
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

                    // A single holding hand moves slightly inward (x=∓100), while the other hand
                    // keeps its last position. When both or neither hand hold something, the hands
                    // go to -112 and 114.
                    if (transform.Find("HandL").childCount != 0 && transform.Find("HandR").childCount == 0)
                    {
                        transform.Find("HandL").localPosition = new Vector3(-100, 26, 0);
                    }
                    else if (transform.Find("HandR").childCount != 0 && transform.Find("HandL").childCount == 0)
                    {
                        transform.Find("HandR").localPosition = new Vector3(100, 26, 0);
                    }
                    else
                    {
                        transform.Find("HandL").localPosition = new Vector3(-112, 26, 0);
                        transform.Find("HandR").localPosition = new Vector3(114, 26, 0);
                    }
                }
            }
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<KidSpine>())
                {
                    transform.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(70, 130);
                    transform.Find("Head").GetComponent<BoxCollider2D>().offset = new Vector2(0, 30);
                    transform.Find("HandL").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                    transform.Find("HandR").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);

                    // A kid's hand positions follow the same pattern as the adult's, with smaller
                    // values. A single holding hand moves to x=∓40, and otherwise both hands sit
                    // at ±50, all at y=-90.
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
                    // Both holding hands get the same offset (20,5). Empty hands get (-20,-33) on
                    // the left and (20,-33) on the right.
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
}
