/*
 * When the interaction runs, takes the AttachItem2D under the first child of _parent and hands it
 * to the linked setLayer. That component's later layer changes then act on whichever item
 * currently sits first in _parent.
 */
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MainApp.Script.Drag2D;
using MAINAPP;

namespace MAINAPP
{
    /* 清除区域 */
    public class ClearArea : InteractBase
    {
        [SerializeField] AttachItem2D attach;
        [SerializeField] Transform _parent;
        [SerializeField] setLayer setLayer;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            attach = _parent.GetChild(0).Find("AttachItem").GetComponent<AttachItem2D>();
            setLayer.AttachItem = attach;
        }
    }
}
