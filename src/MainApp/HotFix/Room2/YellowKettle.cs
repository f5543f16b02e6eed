/*
 * Tips a kettle to water whatever it hovers over. The first-hover-enter event tilts the visual to
 * 45 degrees, then plays the water particles and sound. Leaving every hover area stops both and
 * tilts it back to 0. _isWatered keeps a repeated enter from restarting the tilt.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;
using Ease = DG.Tweening.Ease;
using Random = UnityEngine.Random;

namespace HotFix.Room2
{
    public class YellowKettle : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _kettleVisual;

        [SerializeField]
        private ParticleSystem _waterEffect;

        [SerializeField]
        private HoverItem2D _hoverItem2D;

        [SerializeField]
        private string _soundName;

        private string _soundGuid;

        private bool _isWatered;

        private Tweener _tweener;
        
        
        private void Awake()
        {
            _hoverItem2D.OnFirstHoverEnterEvent += HandleOnHoverEnterEvent;
            _hoverItem2D.OnAllHoverExitEvent += HandleOnHoverExitEvent;
        }

        private void HandleOnHoverExitEvent(HoverArea2D obj)
        {
            //Stop Watering
            _tweener?.Kill();
            _waterEffect.Stop();
            if (!string.IsNullOrEmpty(_soundGuid))
            {
                AudioManager.Instance.StopMusicByGUID(_soundGuid);
            }
            // Cleared here so the next first enter can water again.
            _isWatered = false;
            _tweener = _kettleVisual.DORotate(new Vector3(0, 0, 0), 0.25f).SetEase(Ease.InOutQuad);
            
        }

        private void HandleOnHoverEnterEvent(HoverArea2D obj)
        {
            if (_isWatered)
            {
                return;
            }
            
            Watering();
        }

        private void Watering()
        {
            _isWatered = true;
            _tweener?.Kill();
            // Water and sound wait until the 0.25 s tilt has finished.
            _tweener = _kettleVisual.DORotate(new Vector3(0, 0, 45), 0.25f).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                _waterEffect.Play();
                //播放音效
                if (!string.IsNullOrEmpty(_soundName))
                {
                    Util.PlayMusic(_soundName, guid =>
                    {
                        _soundGuid = guid;
                    });
                }
            });
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }
    }
}
