/*
 * Each frame, lays the first child under the "sleeproom" node on its side at 90 degrees. It then
 * moves that child to a fixed local position that depends on whether its "Anim" child carries a
 * BabySpine or a KidSpine component.
 */
using UnityEngine;

namespace MainApp
{
    public class BedRotate : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (transform.Find("sleeproom").childCount != 0)
            {
                transform.Find("sleeproom").GetChild(0).localEulerAngles = new Vector3(0f, 0f, 90f);
                if (transform.Find("sleeproom").GetChild(0).Find("Anim") && transform.Find("sleeproom").GetChild(0).Find("Anim").GetComponent<BabySpine>())
                {
                    transform.Find("sleeproom").GetChild(0).localPosition = new Vector3(-188f, 13f, 0f);
                }
                // When both components are present, this check runs second, so the KidSpine
                // position wins.
                if (transform.Find("sleeproom").GetChild(0).Find("Anim") && transform.Find("sleeproom").GetChild(0).Find("Anim").GetComponent<KidSpine>())
                {
                    transform.Find("sleeproom").GetChild(0).localPosition = new Vector3(-148f, 13f, 0f);
                }
            }
        }
    }
}
