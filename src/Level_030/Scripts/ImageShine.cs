/*
 * Makes an image pulse forever with one DOTween sequence built in Awake. It fades to the minimum
 * alpha, fades back to full, waits for the interval, and repeats.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace MainApp.Level30.Scripts
{
    public class ImageShine : MonoBehaviour
    {
        #region 序列化字段
        [SerializeField] private Image _image;
        [SerializeField] private float _shineInterval;
        [SerializeField] private float _shineDuration = 1.0f;
        [SerializeField] private float _minAlpha;
        #endregion

        #region 私有字段
        private Sequence _sequence;
        #endregion

        #region 生命周期方法
        private void Awake()
        {
            _sequence = DOTween.Sequence();
            // Each fade lasts _shineDuration, so one cycle takes twice that plus _shineInterval.
            // With the default of 1.0 and an interval of 0.5, a cycle lasts 2.5 seconds.
            _sequence.Append(_image.DOFade(_minAlpha, _shineDuration));
            _sequence.Append(_image.DOFade(1.0f, _shineDuration));
            _sequence.AppendInterval(_shineInterval);
            // A loop count of -1 repeats the sequence without end until OnDestroy kills it.
            _sequence.SetLoops(-1);
            _sequence.Play();
        }
        #endregion

        #region Unity回调方法
        private void OnDestroy()
        {
            _sequence?.Kill();
        }
        #endregion
    }
}
