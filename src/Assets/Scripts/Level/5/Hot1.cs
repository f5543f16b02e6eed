/*
 * Once the "Hot" child becomes active, waits one second and then deactivates it. This happens only
 * while this object sits under "DragParent", or under a "FireRoom" variant whose sibling "Fire" or
 * "1_1" object is inactive.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp
{
    public class Hot1 : MonoBehaviour
    {
        /// <summary>
        /// Prevents a second coroutine from starting while one is pending; New clears it after
        /// hiding "Hot", so the check can fire again.
        /// </summary>
        bool Istri;
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (transform.Find("Hot").gameObject.activeSelf==true&&Istri==false)
            {
                // If none of these placements match, "Hot" stays active and the test repeats next
                // frame.
                if ( transform.parent.name == "DragParent"  || (transform.parent.name=="FireRoom"&&transform.parent.parent.Find("Fire").gameObject.activeSelf==false)|| (transform.parent.name == "FireRoom_1" && transform.parent.parent.Find("Fire").gameObject.activeSelf == false) || (transform.parent.name == "FireRoom_2" && transform.parent.parent.Find("1_1").gameObject.activeSelf == false) || (transform.parent.name == "FireRoom_3" && transform.parent.parent.Find("1_1").gameObject.activeSelf == false))
                {
                    Istri = true;
                    StartCoroutine(New());
                    return;
                }
            }

        }
        IEnumerator New()
        {
            yield return new WaitForSeconds(1f);
            transform.Find("Hot").gameObject.SetActive(false);
            Istri = false;
        }
    }
}
