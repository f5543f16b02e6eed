/*
 * Shows a zzz marker while a room holds a DragToolPlayer whose state is "sleep". A transform named
 * sleeproom controls zzz1 on its parent, and one named sleeproom2 controls zzz2. Each flag turns
 * its marker on once. Only emptying the room hides the marker and re-arms the flag, so leaving the
 * "sleep" state while still in the room keeps the marker shown.
 */
using UnityEngine;

namespace MainApp
{
    public class Sleep : MonoBehaviour
    {
        private bool isTri;
        private bool isTri1;
        void Start()
        {
        }

        void Update()
        {
            if (transform.name == "sleeproom" && transform.childCount != 0 && !isTri &&
                transform.GetChild(0).GetComponent<DragToolPlayer>().state == "sleep")
            {
                isTri = true;
                transform.parent.Find("zzz1").gameObject.SetActive(true);
            }

            if (transform.name == "sleeproom2" && transform.childCount != 0 && !isTri1 &&
                transform.GetChild(0).GetComponent<DragToolPlayer>().state == "sleep")
            {
                isTri1 = true;
                transform.parent.Find("zzz2").gameObject.SetActive(true);
            }

            if (transform.name == "sleeproom" && transform.childCount == 0)
            {
                isTri = false;
                transform.parent.Find("zzz1").gameObject.SetActive(false);
            }

            if (transform.name == "sleeproom2" && transform.childCount == 0)
            {
                isTri1 = false;
                transform.parent.Find("zzz2").gameObject.SetActive(false);
            }
        }
    }
}
