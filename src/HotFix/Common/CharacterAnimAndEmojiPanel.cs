/*
 * Pairs a show button and a hide button so only one is visible at a time, and slides every listed
 * SlideDragBar in or out to match. Awake hides the hide button and snaps the bars hidden without
 * animation. After that, each click swaps which button is active and animates the bars.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix.Common
{
    public class CharacterAnimAndEmojiPanel : MonoBehaviour
    {
        [SerializeField]
        private Button _showButton;
        [SerializeField]
        private Button _hideButton;

        [SerializeField]
        private List<SlideDragBar> _slideDragBars;

        private void Awake()
        {
            _showButton.onClick.AddListener(HandleOnShowButtonClick);
            _hideButton.onClick.AddListener(HandleOnHideButtonClick);
            _hideButton.gameObject.SetActive(false);

            // Passes immediately as true so the bars start hidden without playing their slide.
            ToggleSlideVisible(false, true);
        }

        private void HandleOnHideButtonClick()
        {
            _hideButton.gameObject.SetActive(false);
            _showButton.gameObject.SetActive(true);
            ToggleSlideVisible(false);
        }

        private void HandleOnShowButtonClick()
        {
            _hideButton.gameObject.SetActive(true);
            _showButton.gameObject.SetActive(false);
            ToggleSlideVisible(true);
        }

        private void ToggleSlideVisible(bool visible, bool immediately = false)
        {
            _slideDragBars.ForEach(slideDragBar => { slideDragBar.ToggleVisible(visible, immediately); });
        }
    }
}
