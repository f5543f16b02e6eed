/*
 * Animates a UI image that spins by mirroring its x scale, pulses its alpha and sinks 100 units
 * over two seconds, after which it destroys its own GameObject. OnDestroy kills all three tweens
 * so none of them keeps running on a destroyed object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace MAINAPP.ElsaDex.Level29.Scripts
{
    [RequireComponent(typeof(Image))]
    public class Coin : MonoBehaviour
    {
        private Tweener _scaleTweener;
        private Tweener _fadeTweener;
        private Tweener _moveTweener;
        
        private Image _image;
        private RectTransform _rectTransform;
        
        private void Start()
        {
            _rectTransform = GetComponent<RectTransform>();
            _image = GetComponent<Image>();
            
            // Scaling x to -1 and back flips the image through its edge every 0.5 s, and a loop
            // count of -1 makes this repeat without end.
            _scaleTweener = transform.DOScale(new Vector3(-1f, 1, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
            _fadeTweener = _image.DOFade(0, 2).SetLoops(-1, LoopType.Yoyo);
            _moveTweener = _rectTransform.DOAnchorPosY(_rectTransform.anchoredPosition.y - 100f, 2f).SetDelay(Time.deltaTime).OnComplete(() => Destroy(gameObject));
        }
        
        private void OnDestroy()
        {
            _scaleTweener?.Kill();
            _fadeTweener?.Kill();
            _moveTweener?.Kill();
        }
    }
}
