/*
 * Shows child "2" while the "waterroom" object under "Mask" has children and "blue" is active, and
 * hides it whenever "waterroom" is empty. When "waterroom" has children but "blue" is inactive,
 * "2" keeps its last state.
 */
using UnityEngine;

namespace MAINAPP
{
    public class shuihua : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            if (transform.Find("Mask").Find("waterroom").childCount != 0 && transform.Find("blue").gameObject.activeSelf)
            {
                transform.Find("2").gameObject.SetActive(true);
            }

            if (transform.Find("Mask").Find("waterroom").childCount == 0)
            {
                transform.Find("2").gameObject.SetActive(false);
            }
        }
    }
}
