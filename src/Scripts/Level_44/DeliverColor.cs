/*
 * Copies a colour between this element and a fruit after the base interaction finishes. When ison
 * is set, it pushes _color to Fruit. Otherwise it waits one fixed update, then reads the fruit's
 * colour into _color and shows it on _img.
 */
using MainApp;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MainApp.Script.Interact;
using MainApp.Script.Drag2D;

namespace MAINAPP
{
    public class DeliverColor : InteractBase
    {
        public Color _color;

        public FruitColor Fruit;

        public Image _img;

        public bool ison;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (ison)
            {
                Fruit.SetColor(_color);
            }
            else
            {
                yield return new WaitForFixedUpdate();
                _color = Fruit.GetColor();
                _img.color = _color;
            }
        }
    }
}
