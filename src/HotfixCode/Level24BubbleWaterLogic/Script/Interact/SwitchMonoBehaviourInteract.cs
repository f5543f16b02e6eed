/*
 * Runs the base logic to completion, then enables or disables the chosen component according to
 * _enable. With no target assigned, only the base logic runs.
 */
using System.Collections;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class SwitchMonoBehaviourInteract : InteractBase
    {
        [SerializeField]
        private MonoBehaviour _target;
        [SerializeField]
        private bool _enable = true;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            if (_target != null)
            {
                _target.enabled = _enable;
            }
        }
    }
}
