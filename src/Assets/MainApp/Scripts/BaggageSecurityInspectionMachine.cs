/*
 * Shows whether the tagged items inside a hover area are all safe. Hover enter and exit events
 * from _raycastChecker add and remove SafeTag components in _currentSafeTags, and every change
 * calls RefreshStatus. RefreshStatus picks one Status value and hands it to SetStatus, which
 * toggles the safe and unsafe signals, plays a sound and turns on one alert light. When a
 * ConveyorBelt is assigned, only tags on items that belt currently carries are admitted.
 */
using System.Collections.Generic;
using HotFix.Common;
using UnityEngine;
using MainApp.Script.Drag2D;

namespace MainApp
{
    public class BaggageSecurityInspectionMachine : MonoBehaviour
    {
        [SerializeField] private HoverArea2D _raycastChecker;
        /// <summary>
        /// Indexed by the Status value, so it needs at least three entries in the order NoItem,
        /// ItemSafe, ItemUnsafe.
        /// </summary>
        [SerializeField] private List<GameObject> _alertLights;
        [SerializeField] private GameObject _safeSignal;
        [SerializeField] private GameObject _unsafeSignal;
        [SerializeField] private string _safeSound;
        [SerializeField] private string _unsafeSound;
        [SerializeField] private ConveyorBelt _conveyorBelt;

        public enum Status
        {
            NoItem,
            ItemSafe,
            ItemUnsafe,
        }

        /// <summary>
        /// Each tag is held at most once, because enter checks Contains before adding and exit only
        /// removes tags that are present.
        /// </summary>
        List<SafeTag> _currentSafeTags = new List<SafeTag>();

        private void Awake()
        {
            _raycastChecker.OnHoverEnterEvent += HandleOnHoverEnter;
            _raycastChecker.OnHoverExitEvent += HandleOnHoverExit;
            // Runs with an empty list, so the machine starts in NoItem: both signals off, no
            // sound, and only the first alert light on.
            RefreshStatus();
        }

        private void HandleOnHoverEnter(HoverItem2D obj)
        {
            var comp = obj.GetComponentInParent<SafeTag>();
            // When the hover object has no DragItem2D above it, DoesItemOnConveyor gets null and
            // returns false, so that tag is never admitted while a belt is set.
            var isOnConveyor = _conveyorBelt != null && _conveyorBelt.DoesItemOnConveyor(obj.GetComponentInParent<DragItem2D>());

            //if there's conveyorbelt then check if it's item on conveyor
            if (_conveyorBelt != null)
            {
                if (comp != null && !_currentSafeTags.Contains(comp) && isOnConveyor)
                {
                    _currentSafeTags.Add(comp);
                    RefreshStatus();
                }
            }
            else//if there's no conveyorbelt then check if it's safesign
            if (comp != null && !_currentSafeTags.Contains(comp))
            {
                _currentSafeTags.Add(comp);
                RefreshStatus();
            }
        }

        private void HandleOnHoverExit(HoverItem2D obj)
        {
            var comp = obj.GetComponentInParent<SafeTag>();
            if (comp != null && _currentSafeTags.Contains(comp))
            {
                _currentSafeTags.Remove(comp);
                RefreshStatus();
            }
        }

        private void RefreshStatus()
        {
            if (_currentSafeTags.Count == 0)
            {
                SetStatus(Status.NoItem);
            }
            else
            {
                var isAllSafe = true;
                // One unsafe tag is enough: with tag A safe and tag B unsafe, the loop stops at B
                // and the status becomes ItemUnsafe.
                for (int i = 0; i < _currentSafeTags.Count; i++)
                {
                    if (!_currentSafeTags[i].IsSafe)
                    {
                        isAllSafe = false;
                        break;
                    }
                }
                if (isAllSafe)
                    SetStatus(Status.ItemSafe);
                else
                    SetStatus(Status.ItemUnsafe);
            }
        }

        private void SetStatus(Status status)
        {
            _safeSignal.SetActive(status == Status.ItemSafe);
            _unsafeSignal.SetActive(status == Status.ItemUnsafe);

            // The sound plays on every refresh, not only when the status changes, so adding a
            // second safe item plays the safe sound again.
            if (status == Status.ItemSafe)
            {
                Util.PlaySoundName(_safeSound);
            }
            else if (status == Status.ItemUnsafe)
            {
                Util.PlaySoundName(_unsafeSound);
            }

            //alert light
            for (int i = 0; i < _alertLights.Count; i++)
            {
                _alertLights[i].SetActive(false);
            }
            _alertLights[(int)status].SetActive(true);

        }
    }
}
