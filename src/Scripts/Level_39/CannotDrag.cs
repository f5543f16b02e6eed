/*
 * Every frame, this locks dragging while the "sitroom" child holds anything and unlocks it when
 * "sitroom" is empty. The exception is a parent named "trash", where the drag state is left as it
 * was.
 */
using UnityEngine;

namespace MAINAPP
{
    public class CannotDrag : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (transform.Find("sitroom").childCount != 0)
            {
                transform.GetComponent<UGUIDrag>().enabled = false;
            }
            if (transform.Find("sitroom").childCount == 0 && transform.parent.name != "trash")
            {
                transform.GetComponent<UGUIDrag>().enabled = true;
            }
        }
    }
}
