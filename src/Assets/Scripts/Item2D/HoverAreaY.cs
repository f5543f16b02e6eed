/*
 * Area side of the hover system. It holds per-layer interaction sets and, when HoverItemY reports
 * entering, staying in or leaving this area's trigger on a layer, runs the matching set's
 * interaction.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections.Generic;
using UnityEngine;
namespace MAINAPP
{
    public class HoverAreaY : MonoBehaviour
    {
        [SerializeField]
        private List<HoverInteract> _hoverInteracts;
        public List<HoverInteract> HoverInteracts { get => _hoverInteracts; }
        public HoverItemY itemY;
        public bool isplay;
        public bool iscont;
        /// <summary>
        /// Records the item that entered last; exit does not clear it. Every entry whose Layer
        /// equals sum runs, so two entries on layer 2 both fire.
        /// </summary>
        public void PlayTriggerEnter(int sum, HoverItemY item)
        {
            itemY = item;
            foreach (var item2 in _hoverInteracts)
            {
                if (item2.Layer == sum)
                {
                    item2.EnterInteract?.StartInteract(null);
                }
            }
        }

        /// <summary>
        /// Uses the same layer matching as enter and starts each matching entry's ExitInteract.
        /// Unassigned interactions are skipped.
        /// </summary>
        public void PlayTriggerExit(int sum, HoverItemY item)
        {
            foreach (var item2 in _hoverInteracts)
            {
                if (item2.Layer == sum)
                {
                    item2.ExitInteract?.StartInteract(null);
                }
            }
        }

        /// <summary>
        /// Called from HoverItemY.OnTriggerStay2D, so matching StayInteracts are started on every
        /// physics step while the item overlaps.
        /// </summary>
        public void PlayTriggerStay(int sum, HoverItemY item)
        {
            foreach (var item2 in _hoverInteracts)
            {
                if (item2.Layer == sum)
                {
                    item2.StayInteract?.StartInteract(null);
                }
            }
        }

        /// <summary>
        /// One layer's interactions, set up in the inspector.
        /// </summary>
        [System.Serializable]
        public class HoverInteract
        {
            public int Layer;

            public InteractBase EnterInteract;

            public InteractBase StayInteract;
            public InteractBase ExitInteract;
            public InteractBase FinishInteract;
            public int MaxHoverCount = 1;

            public float HoverDuration = -1;
        }
    }

    
}
