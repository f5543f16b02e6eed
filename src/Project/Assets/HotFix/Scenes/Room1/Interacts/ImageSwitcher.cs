/*
 * Cycles through a list of UI images so that one is visible at a time. Awake hides all of them and
 * shows the one at the current index. Each tap on the button hides that image, moves the index
 * forward with wraparound, shows the next image and plays a randomly chosen sound.
 */
using System.Collections.Generic;
using HotFix.Interact;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix.Room1
{
    [RequireComponent(typeof(InteractItemInfo))]
    public class ImageSwitcher : MonoBehaviour
    {
        [SerializeField] private List<Image> _images;
        [SerializeField] private InteractButton _button;
        [SerializeField] private string[] _clips;
        protected int _currentIndex = 0;
        private InteractItemInfo _interactItemInfo;

        private void Awake()
        {
            _interactItemInfo = GetComponent<InteractItemInfo>();
            for (int i = 0; i < _images.Count; i++)
            {
                _images[i].gameObject.SetActive(false);
            }

            // Awake needs at least one image, because an empty list makes index 0 out of range
            // here.
            _images[_currentIndex].gameObject.SetActive(true);
            _button.OnTapEvent += ShowNextImage;
        }

        private void ShowNextImage()
        {
            _images[_currentIndex].gameObject.SetActive(false);
            _currentIndex++;
            // Wraps back to the start, so with three images the index runs 0, 1, 2, 0.
            if (_currentIndex >= _images.Count)
            {
                _currentIndex = 0;
            }

            _images[_currentIndex].gameObject.SetActive(true);
            TryPlaySound();
        }

        protected virtual void TryPlaySound()
        {
            // A null or empty clip array plays nothing. Otherwise the int overload of Random.Range
            // excludes its upper bound, so every index from 0 to Length-1 can be picked.
            if (_clips != null && _clips.Length > 0)
            {
                Util.PlaySoundName(_clips[UnityEngine.Random.Range(0, _clips.Length)]);
            }
        }
    }
}
