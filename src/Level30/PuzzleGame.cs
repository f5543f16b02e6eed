/*
 * Opens the puzzle UI when the start button is tapped, with an optional click sound, or when an
 * item finishes attaching to the 2D attach area.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level30.Scripts
{
    public class PuzzleGame : MonoBehaviour
    {
        [SerializeField] private InteractButton _gameStartButton;
        [SerializeField] private PuzzleGameUI _puzzleGameUI;
        [SerializeField] private AttachArea2D _attachArea2D;
        [SerializeField] private string _clickSound;

        private void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
            _gameStartButton.OnTapEvent += HandleOnGameStartButtonTap;
        }

        private void HandleOnGameStartButtonTap()
        {
            if (!string.IsNullOrEmpty(_clickSound))
            {
                Util.PlaySoundName(_clickSound);
            }
            
            _puzzleGameUI.ToggleVisual(true);
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            // ToggleVisual ignores a request that matches the current state, so this does nothing
            // while the UI is already showing.
            _puzzleGameUI.ToggleVisual(true);
        }
    }
}
