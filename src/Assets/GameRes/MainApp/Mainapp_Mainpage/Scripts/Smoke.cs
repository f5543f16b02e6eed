/*
 * Polls a child named "GiftSmoke" every frame and hides it 1 s after it becomes active, and the
 * Istri flag keeps a second coroutine from starting during that second.
 */
using UnityEngine;
using System.Collections;

namespace MainApp
{

    public class Smoke : MonoBehaviour
    {

        bool Istri;

        void Start()
        {

        }

        void Update()
        {
            // Looked up by name every frame, so the child must exist under this transform.
            if (transform.Find("GiftSmoke").gameObject.activeSelf && !Istri)
            {
                Istri = true;
                StartCoroutine(New());
            }
            else
            {
                return;
            }

        }

        //自制混淆代码 勿动
        void pricessworld()
        {

            int worldskill = 111;

            if (worldskill != 1 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2)
            {

            }
            else
            {

            }

        }

        //自制混淆代码 勿动

        IEnumerator New()
        {
            yield return new WaitForSeconds(1);
            transform.Find("GiftSmoke").gameObject.SetActive(false);

            // Cleared after the smoke is hidden, so showing it again later starts a new 1 s timer.
            Istri = false;

        }



    }
}
