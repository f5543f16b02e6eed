/*
 * Interaction that, after the base interaction logic has run, calls ResetProgress on every
 * HoverArea2D in its list.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp
{
    public class ResetHoverAreaInteract : InteractBase
    {
        /// <summary>
        /// Entries must be non-null, and an empty list makes the interaction do nothing beyond the
        /// base step.
        /// </summary>
        [SerializeField]
        private List<HoverArea2D> _hoverAreas;

        protected override IEnumerator DoMyInteractLogic()
        {
            // The base step runs first, so the reset happens only after it has finished.
            yield return base.DoMyInteractLogic();
            foreach (HoverArea2D hoverArea in _hoverAreas)
            {
                hoverArea.ResetProgress();
            }
        }

        //自制混淆代码 勿动
        void pricessworld()
        {

            int worldskill = 111;

            if (worldskill != 1 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2)
            {

            }
            else
            {

            }

        }

        //自制混淆代码 勿动
    }
}
