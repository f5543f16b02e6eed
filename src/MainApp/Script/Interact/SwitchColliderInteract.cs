/*
 * When run, sets the enabled flag of every listed 2D collider to _enable.
 */
using System.Collections;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class SwitchColliderInteract : InteractBase
    {
        [SerializeField]
        private Collider2D[] _targets;
        
        [SerializeField]
        private bool _enable = true;
        
        protected override IEnumerator DoMyInteractLogic()
        {
            // The colliders switch before the base logic, so any ResetState that the base runs
            // happens after the switch.
            for (int i = 0; i < _targets.Length; i++)
            {
                _targets[i].enabled = _enable;
            }
            
            yield return base.DoMyInteractLogic();
        }
    }
}
