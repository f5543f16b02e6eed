/*
 * Bakes dough in stages while it sits under a parent named FireRoom whose parent has an active
 * Fire child. Child 1 gives way to 2, then 2 gives way to 3, each after three seconds. Nothing
 * starts while child 4 is active. After each wait, every step checks the placement, the fire,
 * child 4 and the current stage again, so taking away the dough or the fire between steps stops
 * progress at the stage reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp
{
    public class MianTuan : MonoBehaviour
    {
        private bool Istri;
        void Start()
        {
        }

        void Update()
        {
            if (transform.parent.name == "FireRoom")
            {
                // An active child 4 blocks baking entirely; each step inside the coroutine checks
                // this again.
                if (transform.parent.parent.Find("Fire") && transform.parent.parent.Find("Fire").gameObject.activeSelf &&
                    !transform.Find("4").gameObject.activeSelf && !Istri)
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
            // Starting from stage 1, both steps run in sequence, about six seconds in all.
            if (transform.Find("1").gameObject.activeSelf)//1变成2
            {
                yield return new WaitForSeconds(3);
                if (transform.parent.name == "FireRoom" && transform.parent.parent.Find("Fire") &&
                    transform.parent.parent.Find("Fire").gameObject.activeSelf &&
                    !transform.Find("4").gameObject.activeSelf && transform.Find("1").gameObject.activeSelf)
                {
                    transform.Find("1").gameObject.SetActive(false);
                    transform.Find("2").gameObject.SetActive(true);
                }
                
                yield return new WaitForSeconds(3);
                if (transform.parent.name == "FireRoom" && transform.parent.parent.Find("Fire") &&
                    transform.parent.parent.Find("Fire").gameObject.activeSelf &&
                    !transform.Find("4").gameObject.activeSelf && transform.Find("2").gameObject.activeSelf)
                {
                    transform.Find("2").gameObject.SetActive(false);
                    transform.Find("3").gameObject.SetActive(true);
                }
            }

            // This block also runs after the stage-1 path. If the first step succeeded but the
            // second failed its check (e.g. the fire was briefly off), child 2 is still active and
            // gets another three-second chance here. If both steps succeeded, child 2 is off and
            // this block is skipped.
            if (transform.Find("2").gameObject.activeSelf) //2变成3
            {
                yield return new WaitForSeconds(3);
                if (transform.parent.name == "FireRoom" && transform.parent.parent.Find("Fire") &&
                    transform.parent.parent.Find("Fire").gameObject.activeSelf &&
                    !transform.Find("4").gameObject.activeSelf && transform.Find("2").gameObject.activeSelf)
                {
                    transform.Find("2").gameObject.SetActive(false);
                    transform.Find("3").gameObject.SetActive(true);
                }
            }
        }
    }
}
