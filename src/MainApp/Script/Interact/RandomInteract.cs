/*
 * Each run starts one randomly chosen interaction from the list and does not wait for it to
 * finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class RandomInteract : InteractBase
    {
        [SerializeField]
        private List<InteractBase> _randomInteractList;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            
            if (_randomInteractList.Count > 0)
            {
                // The integer Range excludes its upper bound, so the index runs from 0 to Count-1;
                // an empty list starts nothing.
                var randomIndex = Random.Range(0, _randomInteractList.Count);
                _randomInteractList[randomIndex].StartInteract();
            }
        }
    }
}
