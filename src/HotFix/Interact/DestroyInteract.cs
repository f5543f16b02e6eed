/*
 * Destroys the assigned target object once the base interaction logic completes. The target can
 * come from the Inspector or be set in code through Target.
 */
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace HotFix.Interact
{
    public class DestroyInteract : InteractBase
    {
        [SerializeField]
        private GameObject _target;
        public GameObject Target { set { _target = value; } }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            Destroy(_target);
        }
    }
}
