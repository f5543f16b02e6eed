/*
 * Interaction that branches on a Condition. After the base interaction logic finishes, it reads
 * the condition, starts either the satisfied or the unsatisfied child interaction, and waits until
 * that child reports InteractState.Finished, so this interaction ends only after the chosen branch
 * does. Initialize forwards the same data to both children so that either one can run.
 */
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace MainApp
{
    public class ConditionInteract : InteractBase
    {
        /// <summary>
        /// Required, because it is read without a null check both by IsSatisfied and during the
        /// interaction.
        /// </summary>
        [SerializeField]
        private Condition _condition;

        /// <summary>
        /// Either branch may be left empty, and then that outcome does nothing beyond the base
        /// logic.
        /// </summary>
        [SerializeField]
        private InteractBase _satifiedInteract;

        [SerializeField]
        private InteractBase _unsatifiedInteract;

        public bool IsSatisfied => _condition.IsSatisfied;

        public override void Initialize(object data)
        {
            base.Initialize(data);
            // Both children are initialized up front because which one runs is only known when the
            // interaction plays.
            _satifiedInteract?.Initialize(data);
            _unsatifiedInteract?.Initialize(data);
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
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            // Evaluated after the base step, so anything that step changes can affect which branch
            // runs.
            if (_condition.IsSatisfied)
            {
                if (_satifiedInteract != null)
                {
                    _satifiedInteract.StartInteract();
                    yield return new WaitUntil(() => _satifiedInteract.CurrentState == InteractState.Finished);
                }
            }
            else if (_unsatifiedInteract != null)
            {
                _unsatifiedInteract.StartInteract();
                yield return new WaitUntil(() => _unsatifiedInteract.CurrentState == InteractState.Finished);
            }
        }
    }
}
