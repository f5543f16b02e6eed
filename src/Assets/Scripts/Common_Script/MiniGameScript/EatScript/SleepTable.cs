using UnityEngine;

namespace MainApp
{
    public class SleepTable : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // This runs every frame, so any rotation set elsewhere on the first child of
            // "sleeproom" is overwritten.
            if (transform.Find("sleeproom").childCount != 0)
            {
                transform.Find("sleeproom").GetChild(0).localEulerAngles = new Vector3(0f, 0f, 90f);
            }
        }
    }
}
