/*
 * Each frame, adjusts a character object to its current parent and its animation component. For
 * kid or baby animations it hides body_1 and moves particle_eat to a fixed offset. For adult
 * animations it shows or hides the hands depending on whether the parent is sleeproom. In a
 * sitroom under an Image it toggles the part colliders to follow a close object, and under
 * DragParent it sets the eyes through DragToolPlayer. Nothing is stored between frames, so every
 * rule follows the parent as soon as the object is moved.
 */
using UnityEngine;
namespace MAINAPP
{
    public class Baby_Level19 : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Children are looked up by name on every call; when Anim is missing, Find returns
            // null and the Unity object check skips the whole block.
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<KidSpine>() || transform.Find("Anim").GetComponent<BabySpine>())
                {
                    transform.Find("particle_eat").localPosition = new Vector3(-3, -79, 0);
                    transform.Find("body_1").gameObject.SetActive(false);
                }

                if (transform.Find("Anim").GetComponent<AdultSpine>())
                {
                    // Hands are hidden only while the direct parent is named sleeproom; any other
                    // parent shows them again, so moving the character out restores them.
                    if (transform.parent.name == "sleeproom")
                    {
                        transform.Find("HandL").gameObject.SetActive(false);
                        transform.Find("HandR").gameObject.SetActive(false);
                    }
                    else
                    {
                        transform.Find("HandL").gameObject.SetActive(true);
                        transform.Find("HandR").gameObject.SetActive(true);
                    }
                }
            }

            // Both the parent and grandparent names must match, and close is looked up on the
            // great-grandparent, so this depends on that exact hierarchy depth.
            if (transform.parent.name == "sitroom" && transform.parent.parent.name == "Image")
            {
                // While close is active, all four part colliders are disabled; once it is
                // inactive, they are enabled again on the next frame.
                if (transform.parent.parent.parent.Find("close").gameObject.activeSelf)
                {
                    transform.Find("body").GetComponent<BoxCollider2D>().enabled = false;
                    transform.Find("HandL").GetComponent<BoxCollider2D>().enabled = false;
                    transform.Find("HandR").GetComponent<BoxCollider2D>().enabled = false;
                    transform.Find("Head").GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
                    transform.Find("body").GetComponent<BoxCollider2D>().enabled = true;
                    transform.Find("HandL").GetComponent<BoxCollider2D>().enabled = true;
                    transform.Find("HandR").GetComponent<BoxCollider2D>().enabled = true;
                    transform.Find("Head").GetComponent<BoxCollider2D>().enabled = true;
                }
            }

            if (transform.parent.name == "DragParent")
            {
                // Runs every frame while the object sits under DragParent, each time passing 1 to
                // ChangeEyes.
                transform.GetComponent<DragToolPlayer>().ChangeEyes(1);
            }
        }
    }
}
