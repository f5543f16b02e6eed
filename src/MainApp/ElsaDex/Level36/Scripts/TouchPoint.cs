/*
 * A touch point that, on its first tap, plays a named sound, fades its image out over 0.5 s and
 * then hides it. Later taps do nothing until ResetState shows it again at full alpha.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;
namespace MAINAPP.ElsaDex.Level36.Scripts
{
    public class TouchPoint : MonoBehaviour
    {
        [SerializeField] private InteractButton _button;
        [SerializeField] private Image _image;
        [SerializeField] private string _soundName = "Crave";
        
        private bool _isTapped;
        
        private Tweener _tweener;
        
        public void ResetState()
        {
            _isTapped = false;
            _image.gameObject.SetActive(true);
            // A zero-length fade brings alpha back to 1, which undoes the tap fade.
            _image.DOFade(1,0);
        }

        private void Awake()
        {
            _button.OnTapEvent += HandleOnTapEvent;
        }
        
        private void HandleOnTapEvent()
        {
            if (_isTapped) return;
            if (!string.IsNullOrEmpty(_soundName))
                Util.PlaySoundName(_soundName);
                
            _isTapped = true;
            // Killing the old tween first stops its OnComplete from hiding the image later.
            _tweener?.Kill();
            _tweener = _image.DOFade(0, 0.5f).OnComplete(() => _image.gameObject.SetActive(false));
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }
    }
}
