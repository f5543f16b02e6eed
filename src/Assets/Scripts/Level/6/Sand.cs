using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp
{
    public class Sand : MonoBehaviour
    {
        /// <summary>
        /// Latch keeps the timer from restarting each frame while "sand" stays visible.
        /// </summary>
        bool Istri;
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // "sand" is hidden five seconds after it becomes active; New clears the latch so it
            // can repeat.
            if (transform.Find("sand").gameObject.activeSelf == true && Istri == false)
            {
                Istri = true;
                StartCoroutine(New());
                return;
            }

        }
        IEnumerator New()
        {
            yield return new WaitForSeconds(5);
            transform.Find("sand").gameObject.SetActive(false);
            Istri = false;
        }
    }
}
