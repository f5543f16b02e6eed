/*
 * Runs a display stand every frame. It moves btn in the sibling order depending on whether the
 * mask holder has exactly one child. When the up child sits at y = -105, it shows the first child
 * of the up holder, hides btn and loops random animations on any extra items there. It shows btn
 * again once those items are gone. Extra items under the mask holder are pinned to one local
 * position.
 */
using UnityEngine;
using DG.Tweening;
namespace MainApp
{
    public class Show : MonoBehaviour
    {
        bool isTri;
        // Use this for initialization
        void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {
            // Child 0 of each holder named GameObject counts as a fixed part. Any count other than
            // 1 sends btn to the back, and a count of exactly 1 puts btn at index 2.
            if (transform.Find("mask").Find("GameObject").childCount != 1)
            {
                transform.Find("btn").SetSiblingIndex(0);
            }
            else
            {
                transform.Find("btn").transform.SetSiblingIndex(2);
            }
            // This is an exact float comparison, so the up branch runs only when y is exactly
            // -105.
            if (transform.Find("up").localPosition.y == -105)
            {

                transform.Find("up").Find("GameObject").GetChild(0).gameObject.SetActive(true);
                if (transform.Find("up").Find("GameObject").childCount != 1 && !isTri)
                {
                    isTri = true;
                    transform.Find("btn").gameObject.SetActive(false);
                    for (int i = 1; i < transform.Find("up").Find("GameObject").childCount; i++)
                    {
                        // Integer Random.Range excludes its maximum, so each extra item loops
                        // animation 7 or 8.
                        int animIndex = Random.Range(7, 9);
                        transform.Find("up").Find("GameObject").GetChild(i).GetComponent<DragToolPlayer>().modelSpine.PlayAnim(animIndex, true);
                    }
                }

                if (transform.Find("up").Find("GameObject").childCount == 1)
                {
                    transform.Find("btn").gameObject.SetActive(true);
                    isTri = false;
                }

            }
            else
            {
                transform.Find("up").Find("GameObject").GetChild(0).gameObject.SetActive(false);
            }
            if (transform.Find("mask").Find("GameObject").childCount > 1)
            {
                for (int i = 1; i < transform.Find("mask").Find("GameObject").childCount; i++)
                {
                    // Every extra mask item is forced to (2, 34, 0) each frame.
                    transform.Find("mask").Find("GameObject").GetChild(i).localPosition = new Vector3(2, 34);
                }
            }
        }
    }
}
