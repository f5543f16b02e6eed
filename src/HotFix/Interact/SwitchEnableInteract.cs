/*
 * Once the base interaction logic completes, inverts the active state of each target GameObject,
 * so running it twice restores the original states.
 */
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix.Interact
{
    public class SwitchEnableInteract : InteractBase
    {
        [SerializeField]
        private GameObject[] _targets;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            foreach (GameObject go in _targets)
            {
                go.SetActive(!go.activeSelf);
            }
        }
    }
}
