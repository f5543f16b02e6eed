/*
 * Runs a mold machine with a preview carousel. The left and right buttons cycle an index through
 * _prefabs and show only the selected entry, and the engine button toggles the screen. The
 * generate button shakes the machine, plays an optional sound for two seconds, then spawns a copy
 * of the selected entry at the spawn point with dragging enabled. _isGenerating blocks overlapping
 * generate runs, and _guid carries the sound's handle from the play callback to the stop call.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level30.Scripts
{
    public class PlasterMoldMakingMachine : MonoBehaviour
    {
        [SerializeField] private GameObject _screen;
        [SerializeField] private InteractButton _leftButton;
        [SerializeField] private InteractButton _rightButton;
        [SerializeField] private InteractButton _engineButton;
        [SerializeField] private InteractButton _generateButton;
        /// <summary>
        /// These entries are both the preview objects toggled by the carousel and the templates
        /// cloned on generate; at least one is needed or Awake's index access throws.
        /// </summary>
        [SerializeField] private List<DragItem2D> _prefabs;
        [SerializeField] private RectTransform _machine;
        [SerializeField] private Transform _spawnPoint;

        [SerializeField] private string _sound;

        private bool _isOpen;
        private int _currentSelectedIndex;
        private bool _isGenerating;
        private string _guid;

        private void Awake()
        {
            _engineButton.OnTapEvent += HandleOnEngineButtonTap;
            _leftButton.OnTapEvent += HandleOnLeftButtonTap;
            _rightButton.OnTapEvent += HandleOnRightButtonTap;
            _generateButton.OnTapEvent += HandleOnGenerateButtonTap;
            
            HideAllPrefabs();
            ShowCurrentSelectedPrefab();
        }

        private void HandleOnGenerateButtonTap()
        {
            // A tap during the shake or the two-second wait is ignored; the flag clears only just
            // before spawning.
            if(_isGenerating)
                return;

            _isGenerating = true;
            
            // Shakes for 0.5 s with strength 10, vibrato 10 and randomness 90, without snapping
            // and fading out toward the end.
            _machine
                .DOShakePosition(0.5f, 10, 10, 90, false, true)
                .OnComplete(() =>
                {
                    if (!string.IsNullOrEmpty(_sound))
                    {
                        Util.PlayMusic(_sound, guid => { _guid = guid; });
                    }
                    
                    StartCoroutine(WaitTwoSeconds(() =>
                    {
                        // _guid is filled only through the play callback, so the sound is stopped
                        // only once a handle has arrived.
                        if (!string.IsNullOrEmpty(_guid))
                        {
                            AudioManager.Instance.StopMusicByGUID(_guid);
                        }

                        _isGenerating = false;
                        
                        // Cloned as a child of the spawn point and zeroed so it appears exactly
                        // there, whatever the template's own offset.
                        var x = Instantiate(_prefabs[_currentSelectedIndex], _spawnPoint);
                        x.transform.localPosition = Vector3.zero;
                        x.TriggerFallDownEffect(false);
                        x.Drag.enabled = true;
                    }));
                });
        }

        private IEnumerator WaitTwoSeconds(System.Action callback)
        {
            yield return new WaitForSeconds(2);
            callback?.Invoke();
        }

        private void HandleOnRightButtonTap()
        {
            _currentSelectedIndex++;
            // Wraps around: with 3 entries, index 2 goes to 0, and the left button takes 0 back to
            // 2.
            if (_currentSelectedIndex >= _prefabs.Count)
                _currentSelectedIndex = 0;
            
            HideAllPrefabs();
            ShowCurrentSelectedPrefab();
        }

        private void HandleOnLeftButtonTap()
        {
            _currentSelectedIndex--;
            if (_currentSelectedIndex < 0)
                _currentSelectedIndex = _prefabs.Count - 1;
            
            HideAllPrefabs();
            ShowCurrentSelectedPrefab();
        }

        private void HandleOnEngineButtonTap()
        {
            _isOpen = !_isOpen;
            _screen.SetActive(_isOpen);
        }

        private void HideAllPrefabs()
        {
            foreach (var prefab in _prefabs)
            {
                prefab.gameObject.SetActive(false);
            }
        }

        private void ShowCurrentSelectedPrefab()
        {
            HideAllPrefabs();
            _prefabs[_currentSelectedIndex].gameObject.SetActive(true);
        }
    }
}
