/*
 * Every frame, shows or hides markers elsewhere in the UI depending on whether this object holds
 * any child. While occupied, the "red" object under 41/GameObject/42 in the grandparent is shown.
 * While empty, that marker is hidden and the first seven children of MuRoom under Up/37/38 are
 * hidden too. Those paths are found by name and child index on each call, so MuRoom needs at least
 * seven children.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class SitGame : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Occupancy is only the child count. Any child at all counts as seated.
            if (transform.childCount != 0)
            {
                transform.parent.parent.Find("41").Find("GameObject").Find("42").Find("red").gameObject.SetActive(true);
            }
            else
            {
                transform.parent.parent.Find("41").Find("GameObject").Find("42").Find("red").gameObject.SetActive(false);
                // MuRoom is reached from the great-grandparent rather than the grandparent used
                // above. Children 0 to 6 are hidden one by one, and any further children are left
                // as they are.
                transform.parent.parent.parent.Find("Up").Find("37").Find("38").Find("MuRoom").GetChild(0).gameObject.SetActive(false);
                transform.parent.parent.parent.Find("Up").Find("37").Find("38").Find("MuRoom").GetChild(1).gameObject.SetActive(false);
                transform.parent.parent.parent.Find("Up").Find("37").Find("38").Find("MuRoom").GetChild(2).gameObject.SetActive(false);
                transform.parent.parent.parent.Find("Up").Find("37").Find("38").Find("MuRoom").GetChild(3).gameObject.SetActive(false);
                transform.parent.parent.parent.Find("Up").Find("37").Find("38").Find("MuRoom").GetChild(4).gameObject.SetActive(false);
                transform.parent.parent.parent.Find("Up").Find("37").Find("38").Find("MuRoom").GetChild(5).gameObject.SetActive(false);
                transform.parent.parent.parent.Find("Up").Find("37").Find("38").Find("MuRoom").GetChild(6).gameObject.SetActive(false);

            }
        }
    }
}
