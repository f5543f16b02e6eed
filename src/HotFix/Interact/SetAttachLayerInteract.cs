/*
 * After the base interaction logic, adds _targetLayer to the assigned AttachItem2D or removes it,
 * depending on _isAdd. The item can also be assigned through AttachItem.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix.Interact
{
    public class SetAttachLayerInteract : InteractBase
    {
        [SerializeField]
        private AttachItem2D _attachItem;
        public AttachItem2D AttachItem { set { _attachItem = value; } }

        [SerializeField]
        private int _targetLayer;

        [SerializeField]
        private bool _isAdd;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_isAdd)
                _attachItem.TryAddLayer(_targetLayer);
            else
                _attachItem.TryRemoveLayer(_targetLayer);
        }
    }
}
