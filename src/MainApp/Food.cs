/*
 * Cooks a food item placed in a FireRoom. When its parent is named FireRoom and that parent's
 * parent has an active Fire child, a coroutine waits three seconds and then swaps the raw variant
 * for its cooked one (1 to 2, 3 to 4, pizza1 to pizza2). After the wait, the coroutine checks the
 * same conditions again, so removing the food or putting out the fire during the wait cancels the
 * swap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp
{
    public class Food : MonoBehaviour
    {
        private bool Istri;

        void Start()
        {
        }

        void Update()
        {
            if (transform.parent.name == "FireRoom")
            {
                // The first Fire test uses Unity's object-to-bool conversion, so a missing Fire
                // object counts as no fire instead of throwing.
                if ((transform.parent.parent.Find("Fire") && transform.parent.parent.Find("Fire").gameObject.activeSelf) && !Istri) //如果火出来了就开始计时
                {
                    Istri = true;
                    StartCoroutine(New());
                }
                else
                {
                    Istri = false;
                }
            }
            else
            {
                Istri = false;
            }
        }

        IEnumerator New()
        {
            // Only the first active raw variant in the order 1, 3, pizza1 is handled. Because the
            // check after the wait requires that raw child to still be active, a coroutine that
            // ends after the swap has already happened changes nothing.
            if (transform.Find("1").gameObject.activeSelf)//烤鱼生
            {
                yield return new WaitForSeconds(3);
                if (transform.parent.name == "FireRoom" && (transform.parent.parent.Find("Fire") && transform.parent.parent.Find("Fire").gameObject.activeSelf) && transform.Find("1").gameObject.activeSelf)
                {
                    transform.Find("1").gameObject.SetActive(false);
                    transform.Find("2").gameObject.SetActive(true);
                }
            }
            else if (transform.Find("3").gameObject.activeSelf)//烤鸡腿生
            {
                yield return new WaitForSeconds(3);
                if (transform.parent.name == "FireRoom" && (transform.parent.parent.Find("Fire") && transform.parent.parent.Find("Fire").gameObject.activeSelf) && transform.Find("3").gameObject.activeSelf)
                {
                    transform.Find("3").gameObject.SetActive(false);
                    transform.Find("4").gameObject.SetActive(true);
                }
            }
            else if (transform.Find("pizza1").gameObject.activeSelf)//比萨生
            {
                yield return new WaitForSeconds(3);
                if (transform.parent.name == "FireRoom" && (transform.parent.parent.Find("Fire") && transform.parent.parent.Find("Fire").gameObject.activeSelf) && transform.Find("pizza1").gameObject.activeSelf)
                {
                    transform.Find("pizza1").gameObject.SetActive(false);
                    transform.Find("pizza2").gameObject.SetActive(true);
                }
            }
        }
    }
}
