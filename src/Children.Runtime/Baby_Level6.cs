/*
 * Seats a character whose "Anim" child carries a KidSpine or BabySpine into an empty "babyroom".
 * Each frame it hides the body_1 child and moves particle_eat to a fixed offset. On trigger
 * contact it stops physics, reparents itself to the room at its local origin and turns off its box
 * collider.
 */
using UnityEngine;
using MainApp.Script.Drag2D;


namespace MAINAPP
{
    public class Baby_Level6 : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Find returns null when there is no "Anim" child, so objects without one skip every
            // step here.
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<KidSpine>() || transform.Find("Anim").GetComponent<BabySpine>())
                {
                    transform.Find("particle_eat").localPosition = new Vector3(-3, -79, 0);
                    transform.Find("body_1").gameObject.SetActive(false);
                }
            }
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<KidSpine>() || transform.Find("Anim").GetComponent<BabySpine>())
                {
                    if (collision.name == "babyroom")
                    {
                        // A room that already has any child counts as occupied, so a second
                        // character never snaps into it.
                        if (collision.transform.childCount != 0)
                        {
                            return;
                        }

                        // Physics is switched off and frozen before reparenting so gravity or
                        // leftover velocity cannot move the character away from the room's origin
                        // once it is set there.
                        transform.GetComponent<Rigidbody2D>().simulated = false;
                        transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        transform.SetParent(collision.transform);
                        transform.localPosition = new Vector3(0, 0, 0);
                        transform.GetComponent<BoxCollider2D>().enabled = false;

                        // Only a KidSpine occupant switches its drag handle animation, plays the
                        // sound and sets its DragToolPlayer state to "sit". A BabySpine occupant
                        // is seated silently.
                        if (transform.Find("Anim").GetComponent<KidSpine>())
                        {
                            transform.GetComponent<DragToolPlayer>().ChangeHandleAnim(true);
                            Util.PlaySoundName("Bread fall");
                            transform.GetComponent<DragToolPlayer>().state = "sit";
                        }
                    }
                }
            }
        }
    }
}
