/*
 * Once RunRoom has no children, hides the Mask children named 1, 2 and 3 each frame; nothing here
 * turns them back on.
 */
using UnityEngine;

namespace MainApp
{
    public class Run : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {
            if (transform.Find("RunRoom").childCount == 0)
            {
                transform.Find("Mask").Find("1").gameObject.SetActive(false);
                transform.Find("Mask").Find("2").gameObject.SetActive(false);
                transform.Find("Mask").Find("3").gameObject.SetActive(false);
            }
        }
    }
}
