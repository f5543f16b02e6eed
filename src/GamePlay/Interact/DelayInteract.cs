/*
 * Delays the base interaction logic by _delay seconds of scaled time; a zero or negative delay
 * runs it without waiting.
 */
using System.Collections;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class DelayInteract: InteractBase
    {
        [SerializeField]
        private float _delay = 1f;

        protected override IEnumerator DoMyInteractLogic()
        {
            //延时
            if (_delay > 0)
            {
                yield return new WaitForSeconds(_delay);
            }

            //执行交互
            yield return base.DoMyInteractLogic();
        }
    }
}
