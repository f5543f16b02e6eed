/*
 * Drives a looping spring animation on the first child of a child named "Chou", polled from
 * Update. When "Chou" becomes active, a sound plays and a chain of coroutines starts that
 * alternately stretches and tilts the spring. When "Chou" is hidden, all flags are reset and the
 * spring shrinks back. The flags pass control from step to step: New sets IsRotate1, New1 sets
 * IsRotate2 and New2 sets IsRotate1 again, so New1 and New2 alternate and a sound plays at each
 * step.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace MainApp
{
    public class Chou : MonoBehaviour
    {
        /// <summary>
        /// IsRotate marks that the start step has run for the current activation, while IsRotate1
        /// and IsRotate2 each request the next step and are cleared by Update when it starts that
        /// step.
        /// </summary>
        bool IsRotate;
        bool IsRotate1;
        bool IsRotate2;
        void Start()
        {

        }

        void Update()
        {
            // Every branch looks up "Chou" by name each frame, so a child with exactly that name
            // must exist, otherwise Find returns null and this line throws.
            if (transform.Find("Chou").gameObject.activeSelf && !IsRotate)
            {
                IsRotate = true;
                Util.PlaySoundName("Spring");
                StartCoroutine(New());
            }
            else if (transform.Find("Chou").gameObject.activeSelf && IsRotate1)
            {
                IsRotate1 = false;
                Util.PlaySoundName("Spring");
                StartCoroutine(New1());
            }
            else if (transform.Find("Chou").gameObject.activeSelf && IsRotate2)
            {
                IsRotate2 = false;
                Util.PlaySoundName("Spring");
                StartCoroutine(New2());
            }
            else if (!transform.Find("Chou").gameObject.activeSelf)
            {
                // This branch runs every frame while the child is hidden, and each time it kills
                // and restarts the 0.1 s tweens back to scale 0.1 and zero rotation.
                IsRotate = false;
                IsRotate1 = false;
                IsRotate2 = false;
                transform.Find("Chou").GetChild(0).DOKill();
                transform.Find("Chou").GetChild(0).DOScale(new Vector3(0.1f, 0.1f, 1), 0.1f);
                transform.Find("Chou").GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            }
        }
        IEnumerator New()
        {
            yield return new WaitForSeconds(0.1f);
            transform.Find("Chou").GetChild(0).DOScale(new Vector3(0.5f, 0.3f, 1), 1f);
            IsRotate1 = true;
        }
        IEnumerator New1()
        {
            // The next flag is set as soon as a tween starts, not when it ends, and because the
            // next step waits 2 s while the tween lasts 2 s, each tilt begins just as the previous
            // one finishes.
            yield return new WaitForSeconds(2);
            transform.Find("Chou").GetChild(0).DOScale(new Vector3(0.5f, 0.5f, 1), 2f);
            transform.Find("Chou").GetChild(0).DOLocalRotate(new Vector3(0, 0, -30), 2);
            IsRotate2 = true;
        }
        IEnumerator New2()
        {
            yield return new WaitForSeconds(2);
            transform.Find("Chou").GetChild(0).DOScale(new Vector3(0.5f, 0.3f, 1), 2f);
            transform.Find("Chou").GetChild(0).DOLocalRotate(new Vector3(0, 0, 30), 2);
            IsRotate1 = true;
        }
    }
}
