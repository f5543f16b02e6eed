/*
 * Keeps at most one of its FingernailButtons selected and reports each change through
 * OnSelectedFingernailButtonChanged, passing null when the group is reset. Taps from the buttons
 * reach the click handler, which ignores the button already selected. For any other button it
 * clears every indicator and then marks the new one. ShowVisual slides the inner visual to its
 * shown position, and ResetState clears the selection and snaps the visual back to the hidden one.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    public class FingernailButtonGroup : MonoBehaviour
    {
        [SerializeField]
        private FingernailButton[] _fingernailButtons;

        [SerializeField]
        private RectTransform _visual;

        [SerializeField]
        private Vector2 _showPosition;

        [SerializeField]
        private Vector2 _hidePosition;
        
        public event Action<FingernailButton> OnSelectedFingernailButtonChanged;
        
        private FingernailButton _selectedFingernailButton;
        
        private Tweener _tweener;
        private RectTransform _rectTransform;

        public RectTransform RectTransform
        {
            get
            {
                // Looked up on first use and then cached, so it works whether or not Awake has
                // run.
                if (_rectTransform == null)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }

                return _rectTransform;
            }
        }
        
        public void ShowVisual()
        {
            // A new show replaces any running slide instead of competing with it.
            _tweener?.Kill();
            _tweener = _visual.DOAnchorPos(_showPosition, 0.2f).SetEase(Ease.InOutQuad);
        }
        
        public void ResetState()
        {
            DeselectAllFingernailButtons(true);
            // Set directly, with no tween, so the hidden state holds at once.
            _visual.anchoredPosition = _hidePosition;
        }

        private void Awake()
        {
            foreach (var fingernailButton in _fingernailButtons)
            {
                fingernailButton.OnFingernailButtonClicked += HandleOnFingernailButtonClicked;
            }
        }

        private void HandleOnFingernailButtonClicked(FingernailButton button)
        {
            // Tapping the current selection again sends no duplicate event.
            if (_selectedFingernailButton == button)
            {
                return;
            }

            SelectFingernailButton(button);
        }

        private void DeselectAllFingernailButtons(bool sendEvent = false)
        {
            foreach (var fingernailButton in _fingernailButtons)
            {
                fingernailButton.ToggleSelectedIndicator(false);
            }

            _selectedFingernailButton = null;
            if (sendEvent)
            {
                OnSelectedFingernailButtonChanged?.Invoke(null);
            }
        }

        private void SelectFingernailButton(FingernailButton button)
        {
            // The clear runs without an event, so listeners get one change carrying the new button
            // rather than a null followed by it.
            DeselectAllFingernailButtons();
            button.ToggleSelectedIndicator(true);
            _selectedFingernailButton = button;
            OnSelectedFingernailButtonChanged?.Invoke(_selectedFingernailButton);
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }
    }
}
