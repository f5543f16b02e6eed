/*
 * Spawns a copy of the prefab under _parent on each tap of the interact button, but only when
 * ItemGenerateChecker has a subscriber that returns true. Spawned items are tracked so their live
 * count can be queried.
 */
using System.Collections.Generic;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level42.Scripts
{
    public class ItemGenerator : MonoBehaviour
    {
        /// <summary>
        /// With no subscriber, "?? false" makes taps do nothing. With several subscribers, the
        /// multicast Func returns only the last handler's result.
        /// </summary>
        public event System.Func<bool> ItemGenerateChecker;

        [SerializeField]
        private string _soundName = "tissue out2";
        
        [SerializeField] 
        private InteractButton _interactButton;

        [SerializeField]
        private DragItem2D _prefab;

        [SerializeField]
        private Transform _parent;

        [SerializeField] 
        private List<DragItem2D> _generatedItems;

        public int CurrentGeneratedItemCount
        {
            get
            {
                // Destroyed Unity objects compare equal to null, so pruning before counting leaves
                // only items still alive.
                RemoveDestroyedItems();
                return _generatedItems.Count;
            }
        }
        
        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTap;
        }

        private void HandleOnTap()
        {
            if (ItemGenerateChecker?.Invoke() ?? false)
            {
                if (!string.IsNullOrEmpty(_soundName))
                {
                    Util.PlaySoundName(_soundName);
                }
                DragItem2D clone = Instantiate(_prefab, _parent);
                // Placing the clone at the parent's world position makes it start at the generator
                // before the fall effect plays.
                clone.transform.position = _parent.position;
                clone.TriggerFallDownEffect();
                _generatedItems.Add(clone);    
            }
        }

        private void RemoveDestroyedItems()
        {
            // Iterating backward keeps the remaining indices valid while entries are removed.
            for (int i = _generatedItems.Count - 1; i >= 0; i--)
            {
                if (_generatedItems[i] == null)
                {
                    _generatedItems.RemoveAt(i);
                }
            }
        }
    }
}
