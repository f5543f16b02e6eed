/*
 * Starts each listed interact in order with a null argument, without waiting for any of them to
 * finish, then runs the base interact logic.
 */
using System.Collections;
using System.Collections.Generic;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Interact
{
    public class MultipleInteract : InteractBase
    {
        [SerializeField]
        private List<InteractBase> _interacts;
        protected override IEnumerator DoMyInteractLogic()
        {
            for (int i = 0; i < _interacts.Count; i++)
            {
                _interacts[i].StartInteract(null);
            }

            yield return base.DoMyInteractLogic();
        }
    }
}
