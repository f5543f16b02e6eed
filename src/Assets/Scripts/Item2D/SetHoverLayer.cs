/*
 * Adds or removes one layer on a HoverWaterArea as an interaction, with _isAdd choosing which.
 */
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

namespace MAINAPP
{
    public class SetHoverLayer : InteractBase
    {
        [SerializeField]
        private HoverWaterArea _water;      
        public int _layer;
        public bool _isAdd;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            // Runs only after the base interaction logic has finished.
            if (_isAdd)
            {
                _water.TryAddLayer(_layer);
            }
            else
            {
                _water.TryRemoveLayer(_layer);
            }
        }
    }
}
