using System.Collections;
using MainApp.Script.Page;
using UnityEngine;
using UGUIParticle.Script.UIParticle;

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
