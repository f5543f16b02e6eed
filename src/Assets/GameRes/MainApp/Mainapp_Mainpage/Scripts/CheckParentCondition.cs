/*
 * Condition that is satisfied while a target transform sits directly under one configured parent,
 * with the target defaulting to this object's own transform when it is left unset.
 */
using UnityEngine;

namespace MainApp
{
    public class CheckParentCondition : Condition
    {
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private Transform _parent;

        /// <summary>
        /// Compares only the immediate parent, not any ancestor, so if _parent is left null the
        /// condition holds while the target is a scene root.
        /// </summary>
        public override bool IsSatisfied
        {
            get
            {
                // Repeats the Awake fallback because the property can be read before Awake has
                // run, for example while this object has never been active.
                if (_target == null)
                {
                    _target = base.transform;
                }
                return _target.parent == _parent;
            }
        }

        private void Awake()
        {
            if (_target == null)
            {
                _target = base.transform;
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
    }
}
