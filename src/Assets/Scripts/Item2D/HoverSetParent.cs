/*
 * Moves _Trs under the "point" child of the area hoverY entered last, so hoverY's trigger enter
 * must have happened first.
 */
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace MAINAPP
{
    public class HoverSetParent : InteractBase
    {
        public HoverItemY hoverY;
        public Transform _Trs;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            Transform _parent = hoverY.areaY.transform.Find("point");
            _Trs.SetParent(_parent);
        }
    }
}
