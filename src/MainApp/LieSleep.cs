using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class LieSleep : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Turning off the Button component, not its object, keeps "23" visible but stops it
            // responding to clicks while "lieroom" holds a child.
            if (transform.Find("open").Find("lieroom").childCount != 0)
            {
                transform.Find("23").GetComponent<Button>().enabled = false;
            }
            if (transform.Find("open").Find("lieroom").childCount == 0)
            {
                transform.Find("23").GetComponent<Button>().enabled = true;
            }
        }
    }
}
