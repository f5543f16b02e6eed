/*
 * Tilts a container while it is dragged and shows it pouring, then tilts it back when dropped.
 * Beginning a drag starts the sound, cancels any reset in progress and starts PouringWater. Ending
 * a drag stops the sound, cancels pouring if it is still tilting and starts ResetState. Each
 * coroutine clears its field when it finishes, which is how the handlers know whether it is
 * running.
 */
using System.Collections;
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    public class LiquidContainer : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _visual;

        [SerializeField]
        private float _rotateAngle = 45f;

        [SerializeField]
        private ParticleSystem _effect;

        [SerializeField]
        private GameObject _liquidVisual;

        [SerializeField]
        private DragItem2D _dragItem2D;

        [SerializeField]
        private string _soundName;

        /// <summary>
        /// Both coroutines share this tween, and each kills it before starting its own rotation, so
        /// the two rotations never act on the visual at once.
        /// </summary>
        private Tweener _rotateTweener;
        private Coroutine _pouringCoroutine;
        private Coroutine _resetStateCoroutine;

        private string _soundGuid;

        private void Awake()
        {
            _dragItem2D.OnBeginDragEvent += HandleOnBeginDrag;
            _dragItem2D.OnEndDragEvent += HandleOnEndDrag;
        }

        private void HandleOnEndDrag(DragItem2D obj)
        {
            if (!string.IsNullOrEmpty(_soundGuid))
            {
                AudioManager.Instance.StopMusicByGUID(_soundGuid);
                _soundGuid = null;
            }
            if (_pouringCoroutine != null)
            {
                // Stopping a coroutine skips its own clean-up, so the field is cleared here; if
                // the drag ends within the 0.2-second tilt, the effect and liquid are never shown.
                StopCoroutine(_pouringCoroutine);
                _pouringCoroutine = null;
            }
            
            if (_resetStateCoroutine == null)
            {
                _resetStateCoroutine = StartCoroutine(ResetState());
            }
        }

        private void HandleOnBeginDrag(DragItem2D item)
        {
            if (!string.IsNullOrEmpty(_soundName))
            {
                Util.PlayMusic(_soundName, guid => { _soundGuid = guid; });
            }
            
            if (_resetStateCoroutine != null)
            {
                StopCoroutine(_resetStateCoroutine);
                _resetStateCoroutine = null;
            }

            if (_pouringCoroutine == null)
            {
                _pouringCoroutine = StartCoroutine(PouringWater());
            }
        }

        private IEnumerator PouringWater()
        {
            _rotateTweener?.Kill();
            _rotateTweener = _visual.DORotate(new Vector3(0, 0, _rotateAngle), 0.2f).SetEase(Ease.InOutSine);
            // Waits out the 0.2-second tilt, so the liquid appears only once the container is
            // fully tilted.
            yield return new WaitForSeconds(0.2f);
            if (_effect != null)
            {
                _effect.Play();
            }

            if (_liquidVisual != null)
            {
                _liquidVisual.SetActive(true);
            }

            _pouringCoroutine = null;
        }

        private IEnumerator ResetState()
        {
            // The effect and liquid are hidden at once, before the container turns back over 0.2
            // seconds.
            if (_effect != null)
            {
                _effect.Stop();
            }

            if (_liquidVisual != null)
            {
                _liquidVisual.SetActive(false);
            }
            
            _rotateTweener?.Kill();
            _rotateTweener = _visual.DORotate(Vector3.zero, 0.2f).SetEase(Ease.InOutSine);
            yield return new WaitForSeconds(0.2f);
            _resetStateCoroutine = null;
        }

        private void OnDestroy()
        {
            _rotateTweener?.Kill();
        }
    }
}
