/*
 * Runs the WaterArea drop handling, then switches off any shower effect found under the dropped
 * item.
 */
using MainApp.Script.Drag2D;
using MAINAPP.ElsaDex.Level22.Scripts;
using UnityEngine;
using HotFix.Room3;

namespace MAINAPP.ElsaDex.Level28.Scripts
{
    public class ShowerArea : WaterArea
    {
        protected override void OnNewItemAdded(DragItem2D obj)
        {
            // Base runs first, so the splash still spawns.
            base.OnNewItemAdded(obj);

            var effect = obj.GetComponentInChildren<ShowerEffectPlayer>();
            if (effect != null)
            {
                effect.ToggleEffect(false);
            }
        }
    }
}
