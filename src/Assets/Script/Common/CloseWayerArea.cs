/*
 * After the base interaction runs, clears isplay on the linked HoverWaterArea, so its next
 * PlayInteractBase call can fire its enter interaction again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MainApp.Script.Interact;
namespace MAINAPP
{
    public class CloseWayerArea : InteractBase
    {
        [SerializeField]
        private HoverWaterArea _water;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            _water.isplay = false;
        }
    }
}
