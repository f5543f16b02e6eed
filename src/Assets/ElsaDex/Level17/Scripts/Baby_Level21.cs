/*
 * Each frame, hides body_1 and moves particle_eat for kid or baby animations. It also pins the
 * scale by parent: 1 under any parent other than Content1, 1.2 under DragParent, and unchanged
 * under Content1.
 */
using UnityEngine;
namespace MAINAPP 
{
    public class Baby_Level21 : MonoBehaviour 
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
                    transform.Find("particle_eat").localPosition = new Vector3(-3, -79, 0);
                    transform.Find("body_1").gameObject.SetActive(false);
                }
            }

            if (transform.localScale != new Vector3(1, 1, 1) && transform.parent.name != "Content1")
            {
                transform.localScale = new Vector3(1, 1, 1);
            }

            // Runs after the check above, which has already reset a DragParent child to 1, so the
            // final scale under DragParent each frame is 1.2.
            if (transform.localScale != new Vector3(1.2f, 1.2f, 1.2f) && transform.parent.name == "DragParent")
            {
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
        }
    }
}
