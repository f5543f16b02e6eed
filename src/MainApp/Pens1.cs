/*
 * Each frame, sets the local position of child "1" from which hand holds this object and whether
 * the holder's "Anim" child has KidSpine or AdultSpine. Held in one hand with the other empty, a
 * kid gives (0,5) and an adult gives (2,5) in HandL or (-2,5) in HandR. Anything else, including
 * both hands full, gives (0,-10).
 */
using UnityEngine;

namespace MAINAPP
{
    public class Pens1 : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            // The hand-name test comes first, so the other hand is looked up only when the parent
            // is a matching hand.
            if (transform.parent.name == "HandL" && transform.parent.parent.Find("HandR").childCount == 0 && transform.parent.parent.Find("Anim") && transform.parent.parent.Find("Anim").GetComponent<KidSpine>() != null)
            {
                transform.Find("1").localPosition = new Vector3(0, 5, 0);
            }
            else if (transform.parent.name == "HandR" && transform.parent.parent.Find("HandL").childCount == 0 && transform.parent.parent.Find("Anim") && transform.parent.parent.Find("Anim").GetComponent<KidSpine>() != null)
            {
                transform.Find("1").localPosition = new Vector3(0, 5, 0);
            }
            else if (transform.parent.name == "HandL" && transform.parent.parent.Find("HandR").childCount == 0 && transform.parent.parent.Find("Anim") && transform.parent.parent.Find("Anim").GetComponent<AdultSpine>() != null)
            {
                transform.Find("1").localPosition = new Vector3(2, 5, 0);
            }
            else if (transform.parent.name == "HandR" && transform.parent.parent.Find("HandL").childCount == 0 && transform.parent.parent.Find("Anim") && transform.parent.parent.Find("Anim").GetComponent<AdultSpine>() != null)
            {
                transform.Find("1").localPosition = new Vector3(-2, 5, 0);
            }
            else
            {
                transform.Find("1").localPosition = new Vector3(0, -10, 0);
            }
        }
    }
}
