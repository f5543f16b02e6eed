/*
 * When the child named 1_1 becomes active, hides the btn child for three seconds. It then hides
 * 1_1 and shows btn again.
 */
using DG.Tweening;
using UnityEngine;

namespace MainApp
{
    public class Pen_1 : MonoBehaviour
    {
        bool Istri;
        // Use this for initialization
        void Start()
        {
        }

        void Update()
        {
            // Istri stops Update from starting a second coroutine during the three-second wait. It
            // is cleared only after 1_1 is hidden.
            if (transform.Find("1_1").gameObject.activeSelf && !Istri)
            {
                Istri = true;
                StartCoroutine(New());
            }
        }
        System.Collections.IEnumerator New()
        {
            transform.Find("btn").gameObject.SetActive(false);
            yield return new WaitForSeconds(3);
            transform.Find("1_1").gameObject.SetActive(false);
            transform.Find("btn").gameObject.SetActive(true);
            Istri = false;
        }
    }
}
