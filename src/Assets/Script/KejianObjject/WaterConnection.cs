/*
 * After the base interaction logic runs, tweens _img's fill amount from its current value to
 * _value over _time seconds. The coroutine does not wait for the tween to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using MainApp.Script.Interact;
namespace MAINAPP
{
    public class WaterConnection : InteractBase
    {
        [SerializeField]
        private Image _img;

        [SerializeField]
        private float _value;

        [SerializeField]
        private float _time;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            _img.DOFillAmount(_value, _time);
        }
    }
}
