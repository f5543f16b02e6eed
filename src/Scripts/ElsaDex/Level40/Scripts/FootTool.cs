/*
 * Drives a FootMonitor from a hover item. Entering a hover area shows the two images and starts
 * music, staying fades the front image over three seconds, and leaving stops the music and hides
 * the images.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    public class FootTool : MonoBehaviour
    {
        [SerializeField]
        private HoverItem2D _hoverItem2D;

        [SerializeField]
        private Image _previousImage;

        [SerializeField]
        private Image _nextImage;

        [SerializeField]
        private FootMonitor _footMonitor;

        [SerializeField]
        private string _soundName;

        /// <summary>
        /// Set from the PlayMusic callback and used on exit to stop that sound.
        /// </summary>
        private string _soundGuid;

        private HoverArea2D _currentHoverArea2D;

        private void Awake()
        {
            _hoverItem2D.OnHoverEnterEvent += HandleOnHoverEnter;
            _hoverItem2D.OnHoverExitEvent += HandleOnHoverExit;
            _hoverItem2D.OnHoverStayEvent += HandleOnHoverStay;
        }

        private void HandleOnHoverStay()
        {
            _footMonitor.FrameSwitchImage(_previousImage, _nextImage, 3f);
        }

        private void HandleOnHoverExit(HoverArea2D obj)
        {
            if (!string.IsNullOrEmpty(_soundGuid))
            {
                AudioManager.Instance.StopMusicByGUID(_soundGuid);
                _soundGuid = null;
            }
            
            if (_currentHoverArea2D == obj)
            {
                _currentHoverArea2D = null;
            }
            // Images are hidden on every exit, whether or not it was the tracked area that was
            // left.
            _footMonitor.HideAllImages();
        }

        private void HandleOnHoverEnter(HoverArea2D obj)
        {
            // Only the first area entered is tracked; later enters are ignored until that area is
            // left.
            if (_currentHoverArea2D != null)
            {
                return;
            }
            
            _currentHoverArea2D = obj;
            if (!string.IsNullOrEmpty(_soundName))
            {
                Util.PlayMusic(_soundName, guid => { _soundGuid = guid; });
            }
            
            _footMonitor.SwitchImage(_previousImage, _nextImage);
        }
    }
}
