/*
 * On interaction, paints at the linked brush's drawP screen position, but only while that brush's
 * isopen flag is set during a drag.
 */
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP
{
    public class brushHoverStay : InteractBase
    {
        [SerializeField] PaintingBrush paint;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (paint.isopen)
            {
                paint._mana.PaintObject.OnMouseButton(Camera.main.WorldToScreenPoint(paint.drawP.position), 1f);
            }
        }

    }
}
