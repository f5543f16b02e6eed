/*
 * Condition that holds while a configured transform has at least one direct child.
 */
using UnityEngine;

namespace MainApp
{
    public class HasChildCondition : Condition
    {
        [SerializeField]
        private Transform _target;

        /// <summary>
        /// childCount counts only direct children, active or not, and _target must be assigned
        /// because, unlike CheckParentCondition, there is no fallback to this object's transform.
        /// </summary>
        public override bool IsSatisfied => _target.childCount > 0;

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
