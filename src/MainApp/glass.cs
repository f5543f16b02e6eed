/*
 * Disables this object's BoxCollider2D while the sibling named glass has any child. It enables the
 * collider again once that sibling is empty, checking every frame.
 */
using DG.Tweening;
using UnityEngine;

namespace MainApp
{
    public class glass : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {

            // Find on the parent searches this object's siblings, including this object itself.
            if (transform.parent.Find("glass").childCount != 0)
            {
                transform.GetComponent<BoxCollider2D>().enabled = false;
            }
            else
            {
                transform.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
    }
}
