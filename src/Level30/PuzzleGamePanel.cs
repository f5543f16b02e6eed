/*
 * Switches between puzzle pages: each page button shows only its matching PuzzleDragGame, and a
 * page's back button hides all of them again. PuzzleGameUI calls ResetAll and HideAllGames to
 * restore every page when it closes.
 */
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level30.Scripts
{
    public class PuzzleGamePanel : MonoBehaviour
    {
        [SerializeField] private InteractButton[] _pageButtons;   // 分页按钮
        [SerializeField] private PuzzleDragGame[] _puzzleDragGames;
        [SerializeField] private string _clickSound;

        public void ResetAll()
        {
            foreach (var game in _puzzleDragGames)
            {
                game.ResetGame();
            }
        }

        private void Awake()
        {
            for (var i = 0; i < _pageButtons.Length; i++)
            {
                // Copied on each iteration so each handler keeps its own index instead of sharing
                // the for loop's variable.
                var index = i;
                _pageButtons[i].OnTapEvent += () =>
                {
                    HandleOnPageButtonTap(index);
                };
            }

            for (int i = 0; i < _puzzleDragGames.Length; i++)
            {
                _puzzleDragGames[i].SetBackCallback(HandleOnPuzzleGameBack);
            }
        }

        private void HandleOnPageButtonTap(int index)
        {
            if (!string.IsNullOrEmpty(_clickSound))
            {
                Util.PlaySoundName(_clickSound);
            }
            
            HideAllGames();
            // Button i opens page i, so the arrays must line up and _puzzleDragGames must be at
            // least as long as _pageButtons.
            _puzzleDragGames[index].gameObject.SetActive(true);
        }

        public void HideAllGames()
        {
            foreach (var puzzleDragGame in _puzzleDragGames)
            {
                puzzleDragGame.gameObject.SetActive(false);
            }
        }

        private void HandleOnPuzzleGameBack()
        {
            HideAllGames();
        }
    }
}
