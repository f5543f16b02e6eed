/*
 * Picks a random ConditionInteract whose IsSatisfied matches _isSatifiedInteract, starts it and
 * waits until it finishes. Entries that do not match are removed from a working list, and the
 * search ends with nothing run once that list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class RandomConditionInteract : InteractBase
    {
        [SerializeField]
        private List<ConditionInteract> _randomInteractList;

        [SerializeField]
        private bool _isSatifiedInteract;

        /// <summary>
        /// Working copy that ResetState refills at the start of each run.
        /// </summary>
        private List<ConditionInteract> _satisfiedInteractList;

        public override void Initialize(object data)
        {
            base.Initialize(data);

            _satisfiedInteractList = new List<ConditionInteract>();
            foreach (var interact in _randomInteractList)
            {
                // Each candidate is initialized with the same data as the pre and post lists.
                interact.Initialize(data);
                _satisfiedInteractList.Add(interact);
            }
        }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            ResetState();
            while (_satisfiedInteractList.Count > 0)
            {
                // Draws come from the full list; the working list empties only after every
                // distinct entry has been drawn and rejected.
                var randomInteract = _randomInteractList[Random.Range(0, _randomInteractList.Count)];
                // Parses as (flag && satisfied) || (!flag && !satisfied), so an entry is accepted
                // when its IsSatisfied equals the flag.
                if (_isSatifiedInteract && randomInteract.IsSatisfied || !_isSatifiedInteract && !randomInteract.IsSatisfied)
                {
                    randomInteract.StartInteract();
                    yield return new WaitUntil(() => randomInteract.CurrentState == InteractState.Finished);
                    yield break;
                }
                else
                {
                    _satisfiedInteractList.Remove(randomInteract);
                }
            }
        }

        protected override void ResetState()
        {
            base.ResetState();
            _satisfiedInteractList.Clear();
            foreach (var interact in _randomInteractList)
            {
                _satisfiedInteractList.Add(interact);
            }
        }
    }
}
