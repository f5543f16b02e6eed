/*
 * When a child appears under this transform, calls DropItem on the first child's DragToolPlayer
 * once; IsTri blocks repeats until the transform is empty again.
 */
using UnityEngine;

namespace MainApp
{
    public class DropItem33 : MonoBehaviour
    {
        private bool IsTri;
        void Start()
        {
        }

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
