/*
 * Each run starts the next interaction in the array, one per run, without waiting for it.
 */
using System.Collections;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class OrderCallInteract : InteractBase
    {
        [SerializeField]
        private InteractBase[] _interactList;

        private int _currentIndex;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            
            // After the last entry, a run starts nothing and only rewinds the index, so with 3
            // entries the runs go 0, 1, 2, none, then 0 again.
            if (_currentIndex < _interactList.Length)
            {
                _interactList[_currentIndex].StartInteract();
                _currentIndex++;
            }
            else
            {
                _currentIndex = 0;
            }
        }
    }
}
