/*
 * Tracks which draggable items are inside the shower area and switches the shower with its button,
 * starting and stopping a sound by guid. When the shower is turned on, or an item enters while it
 * is on, TryToWashCharacters calls ToggleEffect(false) on each tracked item's ShowerEffectPlayer.
 */
using System.Collections.Generic;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace HotFix.Room3
{
    public class ShowerHead : MonoBehaviour
    {
        [SerializeField] private DragArea2D _showerArea;
        [SerializeField] private InteractButton _showerHeadButton;
        [SerializeField] private string _clip;
        /// <summary>
        /// Both handlers check Contains first, so each item appears at most once.
        /// </summary>
        private List<DragItem2D> _characters = new List<DragItem2D>();
        private bool _isOn;
        private string _soundGuid;

        private void Awake() {
            _showerArea.OnNewItemAdded += HandleOnItemEnter;
            _showerArea.OnItemLeave += HandleOnDetachItemEvent;
            _showerHeadButton.OnTapEvent += HandleOnTapEvent;
        }

        /// <summary>
        /// Each tap flips the state. Turning on plays the clip if one is set and stores the guid
        /// from the callback, and turning off stops that sound.
        /// </summary>
        private void HandleOnTapEvent() {
            _isOn = !_isOn;
            if (_isOn) {
                if (!string.IsNullOrEmpty(_clip)) {
                    Util.PlayMusic(_clip, (guid) => {
                        _soundGuid = guid;
                    });
                }
            }
            else {
                if (_soundGuid != null) {
                    AudioManager.Instance.StopMusicByGUID(_soundGuid);
                    _soundGuid = null;
                }
            }

            if (_isOn) {
                TryToWashCharacters();
            }
        }

        private void TryToWashCharacters()
        {
            if (_characters.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < _characters.Count; i++)
            {
                // Searches the item and its children, and items without a ShowerEffectPlayer are
                // skipped.
                var showerPlayer = _characters[i].GetComponentInChildren<ShowerEffectPlayer>();
                if (showerPlayer != null)
                {
                    showerPlayer.ToggleEffect(false);
                }
            }
        }

        private void HandleOnDetachItemEvent(DragItem2D obj)
        {
            if (_characters.Contains(obj))
            {
                Debug.Log("character " + obj.name + " left the shower area.");
                _characters.Remove(obj);
            }
        }

        /// <summary>
        /// An item entering while the shower is on is handled at once, but the call goes over all
        /// tracked items, not only the new one.
        /// </summary>
        private void HandleOnItemEnter(DragItem2D obj)
        {
            if (!_characters.Contains(obj))
            {
                Debug.Log("new character " + obj.name + " entered the shower area.");
                _characters.Add(obj);
                if (_isOn)
                {
                    TryToWashCharacters();
                }
            }
        }
    }
}
