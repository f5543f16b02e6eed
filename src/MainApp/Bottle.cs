using UnityEngine;
namespace MAINAPP
{
    public class Bottle : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Checked every frame, so physics is re-enabled only while the first child is named
            // 130.
            if (transform.childCount != 0 && transform.GetChild(0).name == "130") transform.GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
        }
    }
}
