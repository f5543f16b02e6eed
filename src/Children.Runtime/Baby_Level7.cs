/*
 * Snaps KidSpine or BabySpine characters into an empty "babyroom" on trigger contact, with no
 * sound or state change. Each frame it hides body_1 and corrects scale: the object is held at unit
 * scale except under "Content1", and at 1.2 under "DragParent".
 */
using UnityEngine;
using MainApp.Script.Drag2D;


namespace MAINAPP
{
    public class Baby_Level7 : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (transform.Find("Anim"))
            {
                if (transform.Find("Anim").GetComponent<KidSpine>() || transform.Find("Anim").GetComponent<BabySpine>())
                {
                    transform.Find("body_1").gameObject.SetActive(false);
                }
            }

            // Both checks read transform.parent, so the object needs a parent. Under "DragParent"
            // the first branch sets scale 1 and the second immediately sets 1.2 in the same frame,
            // so the net result there is 1.2.
            if (transform.localScale != new Vector3(1, 1, 1) && transform.parent.name != "Content1")
            {
                transform.localScale = new Vector3(1, 1, 1);
            }

            if (transform.localScale != new Vector3(1.2f, 1.2f, 1.2f) && transform.parent.name == "DragParent")
            {
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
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
                        // A room with any child is already taken, so this contact is ignored.
                        if (collision.transform.childCount != 0)
                        {
                            return;
                        }

                        // Stopping simulation and freezing the body keeps the character at the
                        // room's origin after reparenting. Disabling the box collider stops it
                        // from raising further trigger contacts.
                        transform.GetComponent<Rigidbody2D>().simulated = false;
                        transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        transform.SetParent(collision.transform);
                        transform.localPosition = new Vector3(0, 0, 0);
                        transform.GetComponent<BoxCollider2D>().enabled = false;
                    }
                }
            }
        }
    }
}
