/*
 * Keeps this object's UGUIDrag off while its sitroom child holds something and turns it back on
 * once sitroom is empty. Under a parent named "trash", dragging stays disabled.
 */
using UnityEngine;

namespace MainApp
{
    public class SitMove : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
            if (transform.Find("sitroom").childCount != 0 && transform.GetComponent<UGUIDrag>().enabled)
            {
                transform.GetComponent<UGUIDrag>().enabled = false;
            }

            if (transform.Find("sitroom").childCount == 0 && !transform.GetComponent<UGUIDrag>().enabled && transform.parent.name != "trash")
            {
                transform.GetComponent<UGUIDrag>().enabled = true;
            }

            // The re-enable branch above already skips trash; this check also turns off dragging
            // for an object moved to trash while still draggable.
            if (transform.parent.name == "trash")
            {
                transform.GetComponent<UGUIDrag>().enabled = false;
            }
        }
    }
}
