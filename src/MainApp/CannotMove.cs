/*
 * Turns the UGUIDrag component on this object off while any of its rooms holds a child, and back
 * on once they are empty. An object with a "sitroom1" child checks both "sitroom" and "sitroom1".
 * Any other object checks only "waterroom", which must then exist.
 */
using UnityEngine;

namespace MAINAPP
{
    public class CannotMove : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (transform.Find("sitroom1"))
            {
                // Drag is blocked as soon as either sit room is occupied. It is re-enabled only
                // when both are empty.
                if (transform.Find("sitroom").childCount != 0 || transform.Find("sitroom1").childCount != 0)
                {
                    transform.GetComponent<UGUIDrag>().enabled = false;
                }
                if (transform.Find("sitroom").childCount == 0 && transform.Find("sitroom1").childCount == 0)
                {
                    transform.GetComponent<UGUIDrag>().enabled = true;
                    return;
                }
            }
            else
            {
                if (transform.Find("waterroom").childCount != 0)
                {
                    transform.GetComponent<UGUIDrag>().enabled = false;
                }
                if (transform.Find("waterroom").childCount == 0)
                {
                    transform.GetComponent<UGUIDrag>().enabled = true;
                }
            }
        }
    }
}
