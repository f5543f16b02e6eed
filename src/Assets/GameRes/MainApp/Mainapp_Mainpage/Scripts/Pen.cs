/*
 * Polls a child named "1_1" every frame. When it becomes active, the "btn" child is hidden, and
 * after 3 s "1_1" is hidden and "btn" is shown again. The Istri flag stays true for the whole 3 s,
 * so only one coroutine runs per activation.
 */
using UnityEngine;
using System.Collections;

namespace MainApp
{

    public class Pen : MonoBehaviour
    {

        bool Istri;

        void Start()
        {

        }

        void Update()
        {
            // Both children are found by name each frame, and if either one is missing, Find
            // returns null and the access throws.
            if (transform.Find("1_1").gameObject.activeSelf && !Istri)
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
            transform.Find("btn").gameObject.SetActive(false);
            yield return new WaitForSeconds(3);
            transform.Find("1_1").gameObject.SetActive(false);
            transform.Find("btn").gameObject.SetActive(true);
            // Cleared only after "1_1" has been hidden, so the next activation of "1_1" starts a
            // fresh cycle.
            Istri = false;

        }



    }





}
