/*
 * Every frame, this forces the character's scale, particle positions, hand positions and hand
 * collider shapes. The values depend on which Spine component sits on the "Anim" child (baby, kid
 * or adult) and on whether each hand currently holds something. Update also reacts to the parent's
 * name: in "waterroom" it places an adult, and under "DragParent" it hides the wave.
 * OnTriggerEnter2D keeps the dragged character inside background and pool bounds, turns the wave
 * on in the pool, and runs a one-second slide when the character touches an empty "HuaCol". The
 * slide ends with the character parked under the sibling "resetPos".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MainApp;

namespace MAINAPP
{
    /// <summary>
    /// 调整protagonist的位置
    /// </summary>
    public class DragtoolPlayer_Level38 : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // An adult dropped into the "waterroom" is pinned to (0,-59) and releases whatever it
            // holds. Because this runs every frame, the adult cannot be moved while it stays
            // there.
            if (transform.parent.name == "waterroom")
            {
                if (transform.Find("Anim"))
                {
                    if (transform.Find("Anim").GetComponent<AdultSpine>())
                    {
                        transform.localPosition = new Vector3(0, -59, 0);
                        transform.GetComponent<DragToolPlayer>().DropItem();
                    }
                }
            }
            // The wave is switched on by the pool trigger below, and switched off here once the
            // character is being dragged again.
            if (transform.parent.name == "DragParent")
            {
                transform.Find("wave").gameObject.SetActive(false);
            }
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
                    transform.Find("particle_eat").localPosition = new Vector3(0, -80, 0);
                }
            }
            // Scale is reset to 0.9 on every frame it differs, so any other code that changes this
            // transform's scale is overridden.
            if (transform.localScale != new Vector3(0.9f, 0.9f, 0.9f))
            {
                transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }

            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<AdultSpine>())
                {

                    // For each hand, the two opposite childCount tests mean exactly one offset is
                    // applied per frame. A hand holding something gets a centred collider, and an
                    // empty hand gets a collider shifted to (±15,-107).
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

                    // If only the left hand holds an item, it moves to x=-100 and the right hand
                    // keeps its last position, and the same applies mirrored for the right hand at
                    // x=100. If both hands or neither hand hold something, they return to -112 and
                    // 114.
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
                // For a kid, the head and hand collider sizes and the hand positions (±50,-90) are
                // rewritten every frame. Only the hand collider offsets depend on whether each
                // hand is holding something.
                if (transform.Find("Anim").GetComponent<KidSpine>())
                {
                    transform.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(70, 130);
                    transform.Find("Head").GetComponent<BoxCollider2D>().offset = new Vector2(0, 30);
                    transform.Find("HandL").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                    transform.Find("HandR").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                    transform.Find("HandL").localPosition = new Vector3(-50, -90, 0);
                    transform.Find("HandR").localPosition = new Vector3(50, -90, 0);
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
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Touching these background edges while the character sits under "Content" forces it
            // to y=-300. For example, a drop at (200,-500) becomes (200,-300).
            if (collision.name == "bgcollider" || collision.name == "bgcollider_1")//起到拉拽边界-影响不大
            {
                if (transform.parent.name == "Content")
                {
                    transform.SetLocalPosY(-300);
                }
            }
            if (collision.name == "bgcollider_2")//起到拉拽边界-影响不大
            {
                if (transform.parent.name == "Content")
                {
                    // "bgcollider_2" also forces x to 1700, placing the character at the fixed
                    // point (1700,-300).
                    transform.SetLocalPosY(-300);
                    transform.SetLocalPosX(1700);
                }
            }
            if (collision.name == "bgcollider_pool")//起到拉拽边界-影响不大
            {
                // The pool edge only lifts the character when it is below y=-300, and it applies
                // regardless of the parent. A character at y=-250 is left untouched.
                if (transform.localPosition.y < -300)
                {
                    transform.SetLocalPosY(-300);
                }
            }
            if (collision.name == "bgcollider_pool")
            {
                transform.Find("wave").gameObject.SetActive(true);
            }

            // Requiring the slide collider to have no children means only one character can slide
            // on it at a time, because the character becomes its child for the duration.
            if (collision.name == "HuaCol" && collision.transform.childCount == 0)
            {
                Util.PlaySoundName("Slide", 1);
                Transform player = transform;
                player.SetParent(collision.transform);
                player.localPosition=Vector3.zero;
                // Physics, the collider and dragging are turned off so the character cannot be
                // grabbed or trigger other colliders during the descent.
                player.GetComponent<Rigidbody2D>().simulated = false;
                player.GetComponent<BoxCollider2D>().enabled = false;
                player.GetComponent<UGUIDrag>().enabled = false;

                StartCoroutine(evl());

                // The local coroutine moves the character down 350 units over one second, then
                // waits that same second. Only after that does it reparent to "resetPos", clear
                // position and rotation, restore dragging and switch the hold animation off.
                IEnumerator evl()
                {
                    player.DOLocalMoveY(-350, 1);
                    yield return new WaitForSeconds(1);
                    player.SetParent(collision.transform.parent.Find("resetPos"));
                    player.localPosition = Vector3.zero;
                    player.localEulerAngles = Vector3.zero;
                    player.GetComponent<UGUIDrag>().enabled = true;
                    player.GetComponent<DragToolPlayer>().ChangeHandleAnim(false);
                }
            }
        }
    }
}
