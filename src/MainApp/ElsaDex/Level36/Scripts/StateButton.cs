/*
 * A button that shows one GameObject from a list at a time, tracked by _currentStateIndex. After
 * the base click handling it raises OnStateButtonClick with itself and leaves the choice of the
 * new state to its listeners.
 */
using System.Collections.Generic;
using MainApp.Script.Interact;
using UnityEngine;
namespace MAINAPP.ElsaDex.Level36.Scripts
{
    public class StateButton : InteractButton
    {
        public event System.Action<StateButton> OnStateButtonClick;
        
        [SerializeField] private int _currentStateIndex;
        [SerializeField] private List<GameObject> _states = new List<GameObject>();
        
        public int CurrentStateIndex => _currentStateIndex;
        
        public void ToggleState(int index)
        {
            // An index outside the list is ignored, and the current state stays shown.
            if (index < 0 || index >= _states.Count) return;
            _states[_currentStateIndex].SetActive(false); // OFF
            _currentStateIndex = index;
            _states[_currentStateIndex].SetActive(true); // ON
        }
        
        protected override void OnButtonClick()
        {
            base.OnButtonClick();
            OnStateButtonClick?.Invoke(this);
        }

        protected override void Awake()
        {
            base.Awake();
            // Shows the state serialized as the starting index.
            ToggleState(_currentStateIndex);
        }
    }
}
