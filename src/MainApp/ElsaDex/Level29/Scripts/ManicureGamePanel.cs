/*
 * Shows and hides the manicure overlay: a dark mask fades in while the monitor scales up, and
 * hiding reverses both. Inside, the change buttons swap the item select panel for the nail panel,
 * opened on the chosen change type. The nail panel's back returns to item selection. Either outer
 * back button hides the overlay, and once that finishes the nail panel is reset and item selection
 * is shown again.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    public class ManicureGamePanel : MonoBehaviour
    {
        public enum ChangeType
        {
            Style,
            Color,
            Texture
        }
        
        [SerializeField]
        private RectTransform _monitor;

        [SerializeField]
        private GameObject _itemSelectPanel;

        [SerializeField]
        private FingernailsPanel _gamePanel;

        [SerializeField]
        private Image _mask;

        [SerializeField]
        private InteractButton _backButton;

        [SerializeField]
        private InteractButton _backButton2;
        
        [SerializeField]
        private InteractButton _changeStyleButton;
        
        [SerializeField]
        private InteractButton _changeColorButton;
        
        [SerializeField]
        private InteractButton _changeTextureButton;
        
        private Tweener _maskTweener;
        private Tweener _monitorTweener;

        /// <summary>
        /// Holds the last requested visibility, not whether an animation has finished.
        /// </summary>
        private bool _isShowing;
        
        public void ToggleVisibility(bool visible, bool immediately)
        {
            // A request for the current state does nothing, so it cannot restart a running tween.
            if (_isShowing == visible) {
                return;
            }

            _isShowing = visible;
            // Both tweens are killed before any change, so an interrupted hide never runs its
            // completion reset later.
            _maskTweener?.Kill();
            _monitorTweener?.Kill();
            // The immediate path sets the end state directly and leaves the nail and item select
            // panels as they are.
            if (immediately)
            {
                if (visible)
                {
                    _mask.raycastTarget = true;
                    _mask.color = new Color(0, 0, 0, 0.5f);
                    _monitor.localScale = Vector3.one;
                }
                else
                {
                    _mask.raycastTarget = false;
                    _mask.color = new Color(0, 0, 0, 0);
                    _monitor.localScale = Vector3.zero;
                }

                return;
            }
            
            if (visible)
            {
                // The mask blocks input from the start of a show, and during a hide it keeps
                // blocking until the scale completes.
                _mask.raycastTarget = true;
            }
            // The mask fades to alpha 0.5 when showing and to 0 when hiding; both it and the
            // monitor scale take one second.
            _maskTweener = _mask.DOFade(visible ? 0.5f : 0f, 1f).SetEase(Ease.InOutQuad);
            _monitorTweener = _monitor.DOScale(visible ? Vector3.one : Vector3.zero, 1f).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                if (!visible)
                {
                    _mask.raycastTarget = false;
                    _gamePanel.ResetState();
                    _gamePanel.gameObject.SetActive(false);
                    _itemSelectPanel.SetActive(true);
                }
            });
        }
        
        private void Awake()
        {
            _backButton.OnTapEvent += HandleOnBackButtonTapped;
            _backButton2.OnTapEvent += HandleOnBackButtonTapped;
            _gamePanel.OnBackButtonClicked += HandleOnGamePanelBack;
            // Each lambda fixes the ChangeType that its button opens.
            _changeColorButton.OnTapEvent +=
                () => { HandleOnChangeButtonTapped(ChangeType.Color); };
            _changeStyleButton.OnTapEvent +=
                () => { HandleOnChangeButtonTapped(ChangeType.Style); };
            _changeTextureButton.OnTapEvent +=
                () => { HandleOnChangeButtonTapped(ChangeType.Texture); };
        }

        private void HandleOnChangeButtonTapped(ChangeType changeType)
        {
            _itemSelectPanel.SetActive(false);
            _gamePanel.gameObject.SetActive(true);
            _gamePanel.ShowVisual(changeType);
        }

        private void HandleOnGamePanelBack()
        {
            _itemSelectPanel.SetActive(true);
            // Resetting before hiding returns the finger and the groups to their hidden positions
            // for the next opening.
            _gamePanel.ResetState();
            _gamePanel.gameObject.SetActive(false);
        }

        private void HandleOnBackButtonTapped()
        {
            ToggleVisibility(false, false);
        }

        private void OnDestroy()
        {
            _maskTweener?.Kill();
            _monitorTweener?.Kill();
        }
    }
}
