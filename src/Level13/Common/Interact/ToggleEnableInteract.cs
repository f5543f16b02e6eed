/*
 * After the base logic, sets the target component's enabled flag to the fixed _enable value, so
 * repeated triggers apply the same value. A null target is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Interact
{
    public class ToggleEnableInteract : InteractBase
    {
        [SerializeField]
        private MonoBehaviour _target;

        [SerializeField]
        private bool _enable;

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
