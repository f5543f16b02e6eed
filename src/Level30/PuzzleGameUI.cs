/*
 * Shows and hides the puzzle panel as an overlay. Showing makes the mask block input, fades it to
 * half alpha and scales the panel up to 1. Hiding fades the mask out and scales the panel to 0,
 * then stops blocking input and resets and hides every puzzle page. The end button triggers the
 * hide after playing its sounds.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp.Level30.Scripts
{
    public class PuzzleGameUI : MonoBehaviour
    {
        [SerializeField] private Image _mask;
        [SerializeField] private PuzzleGamePanel _puzzleGamePanel;
        [SerializeField] private InteractButton _endButton;
        [SerializeField] private string _clickSound;
        [SerializeField] private string _closeSound;

        private Tweener _maskTweener;
        private Tweener _panelTweener;

        private bool _showing;

        public void ToggleVisual(bool show)
        {
            // A request for the state already set is dropped, so tweens restart only on a real
            // change.
            if (_showing == show)
                return;
            
            _showing = show;
            
            // Killing the running tweens lets a hide interrupt a half-finished show, or the
            // reverse; a killed hide never runs its reset callback.
            _maskTweener?.Kill();
            _panelTweener?.Kill();
            
            if (show)
            {
                // Blocking turns on at once but turns off only when the hide finishes, so clicks
                // cannot pass through while the panel is visible.
                _mask.raycastTarget = true;
                
                _maskTweener = _mask.DOFade(0.5f, 0.5f);
                _panelTweener = _puzzleGamePanel.transform.DOScale(1f, 0.5f)
                    .SetEase(Ease.InOutQuad);
            }
            else
            {
                _maskTweener = _mask.DOFade(0f, 0.5f);
                _panelTweener = _puzzleGamePanel.transform.DOScale(0, 0.5f)
                    .SetEase(Ease.InOutQuad)
                    .OnComplete(() =>
                    {
                        _mask.raycastTarget = false;
                        ResetAll();
                    });
            }
        }

        private void Awake()
        {
            _endButton.OnTapEvent += HandleOnEndButtonTap;
        }

        private void HandleOnEndButtonTap()
        {
            if (!string.IsNullOrEmpty(_clickSound))
            {
                Util.PlaySoundName(_clickSound);
            }

            if (!string.IsNullOrEmpty(_closeSound))
            {
                Util.PlaySoundName(_closeSound);
            }
            
            ToggleVisual(false);
        }

        private void OnDestroy()
        {
            _maskTweener?.Kill();
            _panelTweener?.Kill();
        }

        private void ResetAll()
        {
            _puzzleGamePanel.ResetAll();
            _puzzleGamePanel.HideAllGames();
        }
    }
}
