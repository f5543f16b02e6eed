using UnityEngine;
namespace MAINAPP
{
    public class Huo : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Hot stays active only while Fire is active and FireRoom has any child, rechecked
            // every frame.
            if (transform.Find("Fire").gameObject.activeSelf && transform.Find("FireRoom").childCount != 0)
            {
                transform.Find("Hot").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Hot").gameObject.SetActive(false);
            }
        }
    }
}
