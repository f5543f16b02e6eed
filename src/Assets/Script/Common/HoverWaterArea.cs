/*
 * Holds an area's layer ids and an enter interaction that matching HoverWaterItems trigger. isplay
 * latches after the first trigger, so PlayInteractBase fires only once until something clears it,
 * as CloseWayerArea does. If iscont is set, the latch never closes and it fires every time.
 * PlayTriggerStay fires without checking the latch.
 */
#region Using Namespaces
using System;
using System.Collections.Generic;
using UnityEngine;
using MainApp.Script.Interact;
#endregion

namespace MAINAPP
{
    public class HoverWaterArea : MonoBehaviour
    {
        #region Fields
        [SerializeField]
        private List<HoverInteract> _hoverInteracts;

        /// <summary>
        /// Layer ids matched against each HoverWaterItem's own list; TryAddLayer and TryRemoveLayer
        /// keep the entries unique.
        /// </summary>
        public List<int> layer;
        #endregion

        #region Properties
        public List<HoverInteract> HoverInteracts
        {
            get { return _hoverInteracts; }
        }
        #endregion


        public InteractBase _onHoverEnterInteract;

        public bool isplay;
        public bool iscont;
        public void SwitchPlay()
        { 
            if (iscont)
            {
                return;
            }
            isplay = true; 
        }

        /// <summary>
        /// 只执行一次
        /// </summary>
        public bool PlayInteractBase()
        {
            // Returns true only when it fired, which tells the caller to run its own enter
            // interaction as well; the null-conditional lets an area have no interaction.
            if (!isplay)
            {
                _onHoverEnterInteract?.StartInteract();
                SwitchPlay();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 交互过程
        /// </summary>
        public void PlayTriggerStay()
        {
            _onHoverEnterInteract?.StartInteract();
        }

        public void TryAddLayer(int sum)
        {
            if (!layer.Contains(sum))
            {
                layer.Add(sum);
            }
        }

        public void TryRemoveLayer(int sum)
        {
            if (layer.Contains(sum))
            {
                layer.Remove(sum);
            }
        }


        #region Nested Types
        /// <summary>
        /// Per-layer settings: enter, stay, exit and finish interactions, a hover count limit
        /// defaulting to 1 and a duration defaulting to -1. This class only stores them.
        /// </summary>
        [Serializable]
        public class HoverInteract
        {
            #region Fields
            public int Layer;
            public InteractBase EnterInteract;
            public InteractBase StayInteract;
            public InteractBase ExitInteract;
            public InteractBase FinishInteract;
            public int MaxHoverCount = 1;
            public float HoverDuration = -1.0f;
            #endregion
        }
        #endregion
    }
}
