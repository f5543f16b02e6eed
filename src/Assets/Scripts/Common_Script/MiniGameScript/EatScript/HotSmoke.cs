/*
 * While something sits in "waterroom" and the "water" child is active, shows the "flower" object
 * and hides that occupant's body/1_1 part once on arrival. When waterroom empties, the flower
 * hides and the latch resets.
 */
using UnityEngine;

namespace MainApp
{
    public class HotSmoke : MonoBehaviour
    {
        bool isTri = false;
        public string currentSound;
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (transform.Find("waterroom").childCount != 0 && !isTri && transform.Find("water").gameObject.activeSelf)
            {
                isTri = true;
                transform.Find("flower").gameObject.SetActive(true);
                if (transform.Find("waterroom").GetChild(0).Find("body").Find("1_1"))
                {
                    transform.Find("waterroom").GetChild(0).Find("body").Find("1_1").gameObject.SetActive(false);
                }
            }
            else if (transform.Find("waterroom").childCount == 0)
            {
                isTri = false;
                transform.Find("flower").gameObject.SetActive(false);
            }
        }
    }
}
