/*
 * After the base interaction logic, looks up the attach interaction that the AttachArea2D holds
 * for _targetLayer and sets its Enable flag to _enable. If the area returns null for that layer,
 * nothing changes.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace HotFix.Interact
{
    public class ToggleAttachAreaLayerInteract : InteractBase
    {
        [SerializeField]
        private AttachArea2D _attachArea;
        [SerializeField]
        private int _targetLayer;
        [SerializeField]
        private bool _enable;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            AttachArea2D.AttachInteract interact = _attachArea.GetTargetAttachInteract(_targetLayer);
            if (interact != null)
            {
                interact.Enable = _enable;
            }
        }
    }
}
