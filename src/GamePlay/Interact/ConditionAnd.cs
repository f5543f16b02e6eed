/*
 * Condition that holds only when every listed Condition holds; an empty list counts as satisfied.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class ConditionAnd:Condition
    {
        [SerializeField]
        private List<Condition> _conditions;

        public override bool IsSatisfied => _conditions.TrueForAll(condition => condition.IsSatisfied);
    }
}
