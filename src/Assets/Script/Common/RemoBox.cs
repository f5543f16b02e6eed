/*
 * After its base interaction, trims GetBox's button list down to the button of the last child
 * under _parent, re-enabling the buttons it removes, and reapplies GetBox's rule. If _parent has
 * no children, it empties the list and shows _t1 and _t2.
 */
using System; 
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MainApp.Script.Interact;
namespace MAINAPP
{
    public class RemoBox : InteractBase
    {
        [SerializeField]
        private Transform _parent;

        [SerializeField]
        private GetBox _getbox;
        public List<UnityEngine.UI.Button> btns; 
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            btns.Clear();
            if (_parent.childCount>0)
            {
                // The last child needs a btnimg child with a Button.
                UnityEngine.UI.Button _btn = _parent.GetChild(_parent.childCount -1).Find("btnimg").GetComponent<UnityEngine.UI.Button>();
                if (!btns.Contains(_btn))
                {
                    btns.Add(_btn);
                }

                // Walks backward so Remove does not shift entries still to be visited, and
                // SwitchButton runs after each index. Once only one button remains, rules 1 and 2
                // both leave it enabled.
                for (int i = _getbox.btns.Count - 1; i >= 0; i--)
                {
                    if (!btns.Contains(_getbox.btns[i]))
                    {
                        _getbox.btns[i].interactable = true;
                        _getbox.btns.Remove(_getbox.btns[i]);
                    }
                    _getbox.SwitchButton();
                }
            }
            else
            {
                _getbox.btns.Clear();
                _getbox._t1.SetActive(true);
                _getbox._t2.SetActive(true);
            }
        }
    }
}
