/*
 * Places a baby or kid character inside the room it is dropped into and puts it to sleep in one
 * room. Every frame, Update moves the "Anim" child to a fixed local height chosen by the parent
 * room's name. For spine-driven characters it also moves the eat particle and hides "body_1".
 * OnTriggerEnter2D runs only for spine-driven characters: it moves the character into an empty
 * "babyroom" collider, after which Update picks its height from the new parent.
 */
using UnityEngine;

namespace MAINAPP
{
    public class Baby_Level3 : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }
        void Update()
        {
            // Transform.Find runs again for every use below, so renaming or removing "Anim" turns
            // the whole method into a no-op.
            if (transform.Find("Anim"))
            {
                // The spine-driven branch applies when either KidSpine or BabySpine is on "Anim".
                // Any other model falls through to the room-height rules in the else branch.
                if (transform.Find("Anim").GetComponent<KidSpine>() || transform.Find("Anim").GetComponent<BabySpine>())
                {
                    transform.Find("particle_eat").localPosition = new Vector3(-3, -79, 0);
                    transform.Find("body_1").gameObject.SetActive(false);

                    // Inside "waterroom" the Anim child is set to (0, -130, 0) whenever it is not
                    // at (0, -135, 0). In any other room it is pinned at y -192.
                    if (transform.parent.name == "waterroom")
                    {
                        if (transform.Find("Anim").localPosition != new Vector3(0, -135f, 0))
                        {
                            transform.Find("Anim").localPosition = new Vector3(0, -130f, 0);
                        }
                    }
                    else
                    {
                        if (transform.Find("Anim").localPosition != new Vector3(0, -192f, 0))                        {                            transform.Find("Anim").localPosition = new Vector3(0, -192f, 0);                        }
                    }
                }
                else
                {
                    // A non-spine model gets y -230 in either sleep room and y -192 everywhere
                    // else. The two conditions are exact opposites, so exactly one of them applies
                    // each frame.
                    if (transform.parent.name == "sleeproom" || transform.parent.name == "sleeproom2")
                    {                        if (transform.Find("Anim").localPosition != new Vector3(0, -230f, 0))                        {                            transform.Find("Anim").localPosition = new Vector3(0, -230f, 0);                        }
                    }
                    if (transform.parent.name != "sleeproom" && transform.parent.name != "sleeproom2")
                    {
                        if (transform.Find("Anim").localPosition != new Vector3(0, -192f, 0))                        {                            transform.Find("Anim").localPosition = new Vector3(0, -192f, 0);                        }
                    }
                }
            }
        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<KidSpine>()||transform.Find("Anim").GetComponent<BabySpine>())
                {
                    if (collision.name == "babyroom")
                    {
                        // A room that already holds a child is skipped, so each babyroom takes at
                        // most one character.
                        if (collision.transform.childCount != 0)
                        {
                            return;
                        }
                        // Physics is turned off and all motion is frozen before reparenting, so
                        // the body does not drift away from the room origin it is snapped to.
                        GetComponent<Rigidbody2D>().simulated = false;
                        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        transform.SetParent(collision.transform);
                        transform.localPosition = new Vector3(0, 0, 0);
                        // Disabling the box collider stops further trigger events while the
                        // character sits in the room.
                        GetComponent<BoxCollider2D>().enabled = false;
                        // Only a room whose parent is named "20" triggers the sleep reaction:
                        // emoji 0, eyes 0, spine animation 19, a sound, and state "sleep".
                        if (collision.transform.parent.name == "20")
                        {
                            GetComponent<DragToolPlayer>().PlayEmoji(0);
                            GetComponent<DragToolPlayer>().ChangeEyes(0);
                            GetComponent<DragToolPlayer>().modelSpine.PlayAnim(19);
                            Util.PlaySoundName("Bread fall");
                            GetComponent<DragToolPlayer>().state = "sleep";
                        }
                    }
                }

            }


        }
    }
}
