/*
 * Condition that holds when _target's own active flag equals _checkActive; parent activity is
 * ignored.
 */
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class CheckActiveCondition:Condition
    {
        [SerializeField]
        private GameObject _target;
        
        [SerializeField]
        private bool _checkActive = true;
        public override bool IsSatisfied => (_target.activeSelf && _checkActive) || (!_target.activeSelf && !_checkActive);
    }
}
