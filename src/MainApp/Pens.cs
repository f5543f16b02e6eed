/*
 * Each frame, places this object's child "1" according to which hand holds it. Its x is 10 when it
 * is in HandL with HandR empty, -10 when it is in HandR with HandL empty, and 0 otherwise; its y
 * is 30 in every case.
 */
using UnityEngine;

namespace MAINAPP
{
    public class Pens : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            if (transform.parent.name == "HandL" && transform.parent.parent.Find("HandR").childCount == 0)
            {
                transform.Find("1").localPosition = new Vector3(10, 30, 0);
            }
            else if (transform.parent.name == "HandR" && transform.parent.parent.Find("HandL").childCount == 0)
            {
                transform.Find("1").localPosition = new Vector3(-10, 30, 0);
            }
            else
            {
                transform.Find("1").localPosition = new Vector3(0, 30, 0);
            }
        }
    }
}
