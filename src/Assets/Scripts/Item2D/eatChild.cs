/*
 * Pulls the first child of _parent off its attach area, moves it next to _thisItem and scales it
 * to _scale. It records the child in _childs so RecoveryChild can return it later. The base
 * interaction runs only after the scale tween's duration has passed.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP
{
    public class eatChild : InteractBase
    {
        public DragItem2D _thisItem;
        public AttachItem2D _childItem;
        public Transform _parent;
        public Transform _child;
        public Vector3 _scale;
        public float _time;
        public List<Transform> _childs;
        protected override IEnumerator DoMyInteractLogic()
        {
            _child = _parent.GetChild(0);
            _childItem = _child.GetComponentInChildren<AttachItem2D>();
            _childs.Add(_child);
            var _attachedArea = _childItem.AttachedArea;
            if (_attachedArea != null)
            {
                // Runs the area's exit interaction, then drops the area from the item's list so it
                // no longer counts as attached there.
                _attachedArea.DoItemExitInteract(_childItem);

                if (_childItem.AttachedAreas.Contains(_attachedArea))
                {
                    _childItem.AttachedAreas.Remove(_attachedArea);
                }
            }
            _child.SetParent(_thisItem.transform.parent);
            _child.localPosition = Vector3.zero;
            // Asks RoomSaveManager to delete the saved transform data for the child before it is
            // scaled.
            RoomSaveManager.Instance.DeleteObjectTransformData(_child);
            _child.DOScale(_scale, _time);
            yield return new WaitForSeconds(_time);
            yield return base.DoMyInteractLogic();
        }
    }
}
