/*
 * After the base logic completes, moves the drag item under the input manager's release parent
 * node when an input manager exists. It then starts the item's fall-down effect with false as the
 * argument.
 */
using System.Collections;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp.Script.Interact
{
    public class TriggerFallDownEffectInteract : InteractBase
    {
        [SerializeField]
        private DragItem2D _item;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            if (_item != null)
            {
                if (InputManager.Instance != null)
                {
                    _item.transform.SetParent(InputManager.Instance.ReleaseParentNode);
                }

                _item.TriggerFallDownEffect(false);
            }
        }
    }
}
