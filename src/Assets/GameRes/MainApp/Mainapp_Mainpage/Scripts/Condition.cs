/*
 * Abstract base for MonoBehaviour checks that other components read through IsSatisfied, for
 * example ConditionInteract when it chooses between two follow-up interactions.
 */
using UnityEngine;

namespace MainApp
{
    public abstract class Condition : MonoBehaviour
    {
        /// <summary>
        /// Evaluated each time it is read, and the implementations here compute it from the current
        /// hierarchy rather than storing a result.
        /// </summary>
        public abstract bool IsSatisfied { get; }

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
    }
}
