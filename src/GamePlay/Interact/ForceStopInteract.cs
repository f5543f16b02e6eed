/*
 * After the base logic completes, calls StopInteract on each interaction in _stopInteracts, in
 * list order, so one interaction can halt others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class ForceStopInteract : InteractBase
    {
        [SerializeField]
        private List<InteractBase> _stopInteracts;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            for (int i = 0; i < _stopInteracts.Count; i++)
            {
                _stopInteracts[i].StopInteract();
            }
        }
    }
}
