/*
 * Keeps a draggable character piece's layout fixed and runs its trigger reactions. Every Update
 * re-applies particle offsets, a 0.9 scale, and collider sizes and offsets. These depend on which
 * spine component is on the "Anim" child and whether each hand holds a child. A "BallRoom" object
 * held in a hand simulates only while this piece's own BoxCollider2D is disabled. Triggers drop
 * the piece to local y -300, or attach an adult piece to a "GameObject_100" parent and play a
 * short bounce.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace MAINAPP
{
    public class DragToolPlayer_Level45 : MonoBehaviour
    {
        /// <summary>
        /// Blocks the bounce in OnTriggerEnter2D from restarting on repeated contacts; Update
        /// clears it only while the parent is named "DragParent".
        /// </summary>
        private bool IsUp;
        private Transform cont;

        void Awake()
        {
            cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        }


        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            //特效layer
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<BabySpine>())
            {

                // These positions are forced every frame, so any other change to them lasts one
                // frame at most.
                transform.Find("particle_logo").localPosition = new Vector3(0, -160, 0);
                transform.Find("particle_eat").localPosition = new Vector3(0, -113, 0);
            }
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>())
            {

                // Kid pieces place particle_eat 33 units higher than baby pieces do (-80 against
                // -113).
                transform.Find("particle_eat").localPosition = new Vector3(0, -80, 0);
            }

            //大小
            if (transform.localScale != new Vector3(0.9f, 0.9f, 0.9f) && transform.parent.name != "Content1") transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);

            if (transform.parent.name == "DragParent") IsUp = false;

            //胳膊碰撞
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<AdultSpine>())
            {
                // A hand that holds something gets its collider centred; an empty hand's collider
                // moves down 107 and inward 15, mirrored between left and right.
                if (transform.Find("HandL").childCount != 0) transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
                if (transform.Find("HandR").childCount != 0) transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);

                if (transform.Find("HandL").childCount == 0) transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(15, -107);
                if (transform.Find("HandR").childCount == 0) transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(-15, -107);
            }
            if (transform.Find("Anim") && transform.Find("Anim").GetComponent<KidSpine>())
            {
                // Kid pieces use the same child names but smaller colliders, with hands forced to
                // x ±50, y -90.
                transform.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(70, 130);
                transform.Find("Head").GetComponent<BoxCollider2D>().offset = new Vector2(0, 30);

                transform.Find("HandL").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                transform.Find("HandR").GetComponent<BoxCollider2D>().size = new Vector2(80, 80);
                transform.Find("HandL").localPosition = new Vector3(-50, -90);
                transform.Find("HandR").localPosition = new Vector3(50, -90);

                // The held-item offset is (20, 5) for both hands; only the empty-hand x is
                // mirrored (-20 and 20).
                if (transform.Find("HandL").childCount != 0) transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(20, 5);
                if (transform.Find("HandR").childCount != 0) transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(20, 5);

                if (transform.Find("HandL").childCount == 0) transform.Find("HandL").GetComponent<BoxCollider2D>().offset = new Vector2(-20, -33);
                if (transform.Find("HandR").childCount == 0) transform.Find("HandR").GetComponent<BoxCollider2D>().offset = new Vector2(20, -33);
            }

            //匹配碰撞体
            if (transform.Find("HandL").childCount != 0 && transform.Find("HandL").GetChild(0).Find("BallRoom") && !GetComponent<BoxCollider2D>().enabled)
            {
                // While this piece's collider is disabled, the held BallRoom object takes part in
                // physics but FreezeAll keeps it from moving.
                transform.Find("HandL").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                transform.Find("HandL").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }
            if (transform.Find("HandR").childCount != 0 && transform.Find("HandR").GetChild(0).Find("BallRoom") && !GetComponent<BoxCollider2D>().enabled)
            {
                transform.Find("HandR").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                transform.Find("HandR").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }

            if (transform.Find("HandL").childCount != 0 && transform.Find("HandL").GetChild(0).Find("BallRoom") && GetComponent<BoxCollider2D>().enabled)
            {
                // Once the piece's collider is enabled, the held object's physics is switched off;
                // constraints stay FreezeAll in both states.
                transform.Find("HandL").GetChild(0).GetComponent<Rigidbody2D>().simulated = false;
                transform.Find("HandL").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }
            if (transform.Find("HandR").childCount != 0 && transform.Find("HandR").GetChild(0).Find("BallRoom") && GetComponent<BoxCollider2D>().enabled)
            {
                transform.Find("HandR").GetChild(0).GetComponent<Rigidbody2D>().simulated = false;
                transform.Find("HandR").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }

        //踩守护堵
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Applies only while the piece is still under "Content".
            if (collision.name == "bgcollider" && transform.parent.name == "Content")
            {
                TransformExpand.Set_LocalPosY(transform, -300);
            }

            //拍手
            if (collision.transform.parent.name == "GameObject_100" && transform.Find("Anim") && transform.Find("Anim").GetComponent<AdultSpine>())
            {
                // Physics is frozen before the piece is reparented under the touched object's
                // parent.
                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                transform.SetParent(collision.transform.parent);
                // Chained relative Y tweens go +45 over 0.2 s, then -45, +15 and -15 over 0.15 s
                // each. They end at the start height after 0.65 s. IsUp stays true, so no new
                // bounce runs until Update clears it.
                if (!IsUp) { IsUp = true; transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(() => { transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(() => { transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(() => { transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() => { IsUp = true; }); }); }); }); }
            }
        }
    }
}
