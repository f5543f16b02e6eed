/*
 * Fits an item to the hair slot it sits in. Every frame, if the slot holds a child, the slot's
 * name selects a position for the child's b object and an offset for the child's BoxCollider2D.
 * Slots hairRoom and hairRoom_1 through hairRoom_5 each have their own pair of values. Any other
 * name leaves the child untouched.
 */
using UnityEngine;

namespace MainApp
{
    public class HatSize : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {
            // Only the first child is adjusted, and it needs a child named b and a BoxCollider2D.
            // The values are reapplied every frame, so they override changes made elsewhere to
            // these two properties.
            if (transform.childCount != 0)
            {
                if (transform.name == "hairRoom")
                {
                    // The two-argument Vector3 sets z to 0, so b is placed flat on the child's
                    // plane.
                    transform.GetChild(0).Find("b").localPosition = new Vector3(0, -39);

                    transform.GetChild(0).GetComponent<BoxCollider2D>().offset = new Vector2(0, -45);
                }
                if (transform.name == "hairRoom_1")
                {
                    transform.GetChild(0).Find("b").localPosition = new Vector3(0, -62);
                    transform.GetChild(0).GetComponent<BoxCollider2D>().offset = new Vector2(0, -26);
                }
                if (transform.name == "hairRoom_2")
                {
                    transform.GetChild(0).Find("b").localPosition = new Vector3(32, 42);
                    transform.GetChild(0).GetComponent<BoxCollider2D>().offset = new Vector2(0, -33);

                }
                if (transform.name == "hairRoom_3")
                {
                    transform.GetChild(0).Find("b").localPosition = new Vector3(63, 41);
                    transform.GetChild(0).GetComponent<BoxCollider2D>().offset = new Vector2(0, -29);

                }
                if (transform.name == "hairRoom_4")
                {
                    transform.GetChild(0).Find("b").localPosition = new Vector3(0, -61);
                    transform.GetChild(0).GetComponent<BoxCollider2D>().offset = new Vector2(0, -28);

                }
                if (transform.name == "hairRoom_5")
                {
                    transform.GetChild(0).Find("b").localPosition = new Vector3(14, -52);
                    transform.GetChild(0).GetComponent<BoxCollider2D>().offset = new Vector2(0, -54);

                }
            }
        }
    }
}
