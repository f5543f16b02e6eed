/*
 * Lays out up to five child objects of this transform in a row each frame, 30 units apart starting
 * at x = -60, in hierarchy order. With no children it instead moves a sibling named "up" to a
 * fixed local position, and with more than five children nothing is repositioned.
 */
using UnityEngine;

namespace MainApp
{
    public class Drink : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Each branch rewrites every child's position, so removing a child shifts the rest
            // left to close the gap; with three children, for example, they end at x = -60, -30
            // and 0.
            if (transform.childCount==1)
            {
                transform.GetChild(0).localPosition = new Vector3(-60, 0, 0);
            }
            if (transform.childCount == 2)
            {
                transform.GetChild(0).localPosition = new Vector3(-60, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(-30, 0, 0);
            }
            if (transform.childCount == 3)
            {
                transform.GetChild(0).localPosition = new Vector3(-60, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(-30, 0, 0);
                transform.GetChild(2).localPosition = new Vector3(0, 0, 0);
            }
            if (transform.childCount == 4)
            {
                transform.GetChild(0).localPosition = new Vector3(-60, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(-30, 0, 0);
                transform.GetChild(2).localPosition = new Vector3(0, 0, 0);
                transform.GetChild(3).localPosition = new Vector3(30, 0, 0);
            }
            if (transform.childCount == 5)
            {
                transform.GetChild(0).localPosition = new Vector3(-60, 0, 0);
                transform.GetChild(1).localPosition = new Vector3(-30, 0, 0);
                transform.GetChild(2).localPosition = new Vector3(0, 0, 0);
                transform.GetChild(3).localPosition = new Vector3(30, 0, 0);
                transform.GetChild(4).localPosition = new Vector3(60, 0, 0);
            }
            // This runs every frame while the row is empty, so the position of "up" is reasserted
            // continuously and needs the parent to have a child of that name.
            if (transform.childCount == 0)
            {
                transform.parent.Find("up").localPosition = new Vector3(-30, -253, 0);
            }
        }
    }
}
