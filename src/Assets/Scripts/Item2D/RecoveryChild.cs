/*
 * Puts back a piece that eatChild took. The first recorded child returns to eat's parent if that
 * parent is empty, otherwise to the first empty slot in _parents, and is scaled back to 1. Without
 * eat, the preassigned _this goes into the first empty slot. In both cases the AttachItem2D found
 * under the piece's great-grandparent gets layer 100.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class RecoveryChild : InteractBase
    {
        public eatChild eat;
        public Transform[] _parents;
        public Transform _this;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (eat!=null)
            {
                if (eat._childs.Count<1)
                {
                    // Stops with nothing moved when eat has no recorded children.
                    yield break;
                }
                _this = eat._childs[0];
                if (eat._parent.childCount>0)
                {
                    for (int i = 0; i < _parents.Length; i++)
                    {
                        // The first slot with no children wins. If every slot is full, _this keeps
                        // its parent and stays in eat._childs.
                        if (_parents[i].childCount < 1)
                        {                           
                            _this.SetParent(_parents[i]);
                            _this.localPosition = Vector3.zero;
                            eat._childs.Remove(_this);
                            break;
                        }
                    }
                }
                else
                {                    
                    // eat._parent is empty, so the child goes straight back there.
                    _this.SetParent(eat._parent);
                    _this.localPosition = Vector3.zero;
                    eat. _childs.Remove(_this);
                }
            }
            else
            {
                for (int i = 0; i < _parents.Length; i++)
                {
                    if (_parents[i].childCount < 1)
                    {
                        _this.SetParent(_parents[i]);
                        _this.localPosition = Vector3.zero;
                        break;
                    }
                }
            }
            _this.parent.parent.parent.GetComponentInChildren<AttachItem2D>().TryAddLayer(100);

            // Undoes the scale eatChild applied.
            _this.DOScale(1, 0.3f);           
        }
    }
}
