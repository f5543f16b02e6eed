/*
 * Calls DropItem once on the first child's DragToolPlayer each time this object goes from empty to
 * holding a child; IsTri blocks repeats until the object is empty again.
 */
using UnityEngine;

namespace MainApp
{
    public class DropItem : MonoBehaviour
    {
        bool IsTri;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (transform.childCount != 0 && !IsTri)
            {
                IsTri = true;
                transform.GetChild(0).GetComponent<DragToolPlayer>().DropItem();
            }
            if (transform.childCount == 0)
            {
                IsTri = false;
            }
        }
    }
}
