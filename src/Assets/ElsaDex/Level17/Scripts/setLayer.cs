/*
 * On interaction, adds _targetLayer to an AttachItem2D's layers or removes it, as _isAdd selects.
 * When no item is assigned, Awake takes it from the first child of _parent, and ClearArea may
 * replace it later.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace MAINAPP
{
    /* 部件添加Layer */
    public class setLayer : InteractBase
    {
        public AttachItem2D AttachItem;
        [SerializeField] int _targetLayer;
        [SerializeField] bool _isAdd;
        /// <summary>
        /// A value of -1 turns the check off; any other value allows removal only while the item's
        /// ColliderLayer contains it.
        /// </summary>
        [SerializeField] int _mubiao = -1;
        public Transform _parent;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_isAdd)
            {
                if (AttachItem != null)
                {
                    AttachItem.TryAddLayer(_targetLayer);
                }
            }
            else
            {
                // Example: _mubiao 3 with ColliderLayer lacking 3 stops here with nothing removed;
                // if 3 is present, _targetLayer is removed.
                if (_mubiao != -1 && AttachItem != null && !AttachItem.ColliderLayer.Contains(_mubiao))
                {
                    yield break;
                }
                if (AttachItem != null)
                {
                    AttachItem.TryRemoveLayer(_targetLayer);
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();
        // Skipped when _parent has no children; an item assigned in the Inspector is kept.
        if (AttachItem == null && _parent.childCount > 0)
        {
            AttachItem = _parent.GetChild(0).GetComponent<DragItem2D>().AttachItem;
        }
        }
    }
}
