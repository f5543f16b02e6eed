/*
 * Each frame, moves every child after the first to a fixed local position chosen by its index, so
 * up to five extra children line up along a diagonal. Child 0 is never moved.
 */
using UnityEngine;

namespace MainApp
{
    public class BallPos : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
            // Each later child sits 5 units further left and 14 to 15 units lower, e.g. child 2 at
            // (5, 12.5) and child 3 at (0, -2.5). A count of 1, or more than 6, leaves every
            // position as it is. Positions are rewritten every frame, so a dragged child snaps
            // back.
            if (transform.childCount == 2)
            {
                transform.GetChild(1).localPosition = new Vector3(10, 26.5f, 0);
            }
            else if (transform.childCount == 3)
            {
                transform.GetChild(1).localPosition = new Vector3(10, 26.5f, 0);
                transform.GetChild(2).localPosition = new Vector3(5, 12.5f, 0);
            }
            else if (transform.childCount == 4)
            {
                transform.GetChild(1).localPosition = new Vector3(10, 26.5f, 0);
                transform.GetChild(2).localPosition = new Vector3(5, 12.5f, 0);
                transform.GetChild(3).localPosition = new Vector3(0, -2.5f, 0);
            }
            else if (transform.childCount == 5)
            {
                transform.GetChild(1).localPosition = new Vector3(10, 26.5f, 0);
                transform.GetChild(2).localPosition = new Vector3(5, 12.5f, 0);
                transform.GetChild(3).localPosition = new Vector3(0, -2.5f, 0);
                transform.GetChild(4).localPosition = new Vector3(-5, -16.5f, 0);
            }
            else if(transform.childCount == 6)
            {
                transform.GetChild(1).localPosition = new Vector3(10, 26.5f, 0);
                transform.GetChild(2).localPosition = new Vector3(5, 12.5f, 0);
                transform.GetChild(3).localPosition = new Vector3(0, -2.5f, 0);
                transform.GetChild(4).localPosition = new Vector3(-5, -16.5f, 0);
                transform.GetChild(5).localPosition = new Vector3(-10, -30.5f, 0);
            }
            
        }
    }
}
