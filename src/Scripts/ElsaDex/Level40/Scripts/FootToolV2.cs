/*
 * Uses the same hover flow as FootTool, but for the three-image FootMonitorV2. Entering shows the
 * up, middle and down images and starts the sound, each hover frame advances the fade, and leaving
 * stops the sound and hides all images.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    public class FootToolV2 : MonoBehaviour
    {
        [SerializeField]
        private HoverItem2D _hoverItem2D;

        [SerializeField]
        private Image _upImage;
        
        [SerializeField]
        private Image _middleImage;
        
        [SerializeField]
        private Image _downImage;

        [SerializeField]
        private FootMonitorV2 _footMonitor;

        [SerializeField]
        private string _soundName;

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
            // Duration 1 applies per layer: about one second for the up image and one more for the
            // middle image.
            _footMonitor.FrameSwitchImage(1f);
        }

        private void HandleOnHoverExit(HoverArea2D obj)
        {
            if (!string.IsNullOrEmpty(_soundGuid))
            {
                // The guid arrives through the PlayMusic callback; clearing it after stopping
                // keeps a second exit from stopping it again.
                AudioManager.Instance.StopMusicByGUID(_soundGuid);
                _soundGuid = null;
            }
            
            if (_currentHoverArea2D == obj)
            {
                _currentHoverArea2D = null;
            }
            _footMonitor.HideAllImages();
        }

        private void HandleOnHoverEnter(HoverArea2D obj)
        {
            // While an area is tracked, enters from other areas are ignored; the field clears only
            // when that same area is left.
            if (_currentHoverArea2D != null)
            {
                return;
            }
            
            _currentHoverArea2D = obj;
            if (!string.IsNullOrEmpty(_soundName))
            {
                Util.PlayMusic(_soundName, guid => { _soundGuid = guid; });
            }
            
            _footMonitor.SwitchImage(_upImage, _middleImage, _downImage);
        }
    }
}
