/*
 * Interaction that sets one optional target and a list of further targets to the configured active
 * state, then runs the base interaction logic.
 */
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp
{
    public class SetActiveInteract : InteractBase
    {
        [SerializeField]
        private GameObject _target;

        [SerializeField]
        private List<GameObject> _targets;

        /// <summary>
        /// The one value applied to every target: false hides them and true shows them.
        /// </summary>
        [SerializeField]
        private bool _active;

        protected override IEnumerator DoMyInteractLogic()
        {
            // The single target and the list are independent, so either can be left empty and the
            // other still applies.
            if (_target != null)
            {
                _target.gameObject.SetActive(_active);
            }
            if (_targets != null && _targets.Count > 0)
            {
                foreach (GameObject gameObject in _targets)
                {
                    gameObject.gameObject.SetActive(_active);
                }
            }
            // Here the base step runs after the state change, so it sees the targets already
            // switched.
            yield return base.DoMyInteractLogic();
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
