/*
 * Once this object's parent is named "mask" or "mouth", it hides child "1" each frame, disables
 * UGUIDrag, stops Rigidbody2D simulation, and freezes rotation and y position.
 */
using UnityEngine;

namespace MAINAPP
{
    public class mianmo : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            if (transform.parent.name == "mask" || transform.parent.name == "mouth")
            {
                transform.Find("1").gameObject.SetActive(false);
                transform.GetComponent<UGUIDrag>().enabled = false;
                transform.GetComponent<Rigidbody2D>().simulated = false;
                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
            }
        }
    }
}
