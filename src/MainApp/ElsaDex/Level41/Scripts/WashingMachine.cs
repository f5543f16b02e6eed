/*
 * Runs a washing machine through door and wash states with three buttons. Opening the door enables
 * the attach area's collider so clothes can be dropped in, and closing the door disables it. Start
 * only works with an item attached and the door closed. A wash locks all buttons, spins the cloth
 * parent and shakes the machine for three seconds, then resets both, plays an effect, and
 * re-enables start and open door.
 */
using System.Collections;
using DG.Tweening;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class WashingMachine : MonoBehaviour
    {
        [SerializeField] private InteractButton _closeDoorButton;
        [SerializeField] private InteractButton _openDoorButton;
        [SerializeField] private InteractButton _startButton;
        [SerializeField] private AttachArea2D _attachArea2D;
        [SerializeField] private GameObject _openVisual;
        [SerializeField] private GameObject _closeVisual;
        [SerializeField] private RectTransform _clothParent;
        [SerializeField] private ParticleSystem _effect;
        [SerializeField] private RectTransform _machineVisual;
        private Tweener _tweener;
        private Tweener _machineTweener;

        private void Awake()
        {
            _closeDoorButton.OnTapEvent += HandleOnCloseDoor;
            _openDoorButton.OnTapEvent += HandleOnOpenDoor;
            _startButton.OnTapEvent += HandleOnStart;
        }

        private void HandleOnOpenDoor()
        {
            _openVisual.SetActive(true);
            _closeVisual.SetActive(false);
            _closeDoorButton.ToggleInteractable(true);
            _openDoorButton.ToggleInteractable(false);
            _attachArea2D.ToggleCollider(true);
        }

        private void HandleOnCloseDoor()
        {
            _openVisual.SetActive(false);
            _closeVisual.SetActive(true);
            _closeDoorButton.ToggleInteractable(false);
            _openDoorButton.ToggleInteractable(true);
            _attachArea2D.ToggleCollider(false);
        }

        private void HandleOnStart()
        {
            // The closed visual's active flag serves as the door state, since the door handlers
            // set it together with the collider.
            if (_attachArea2D.HasAttachedItem && _closeVisual.gameObject.activeSelf)
            {
                _closeDoorButton.ToggleInteractable(false);
                _openDoorButton.ToggleInteractable(false);
                _startButton.ToggleInteractable(false);
                StartCoroutine(WashCloth());
            }
        }

        private IEnumerator WashCloth()
        {
            _tweener?.Kill();
            // With loops set to -1 the tween repeats forever, making one full 360-degree turn per
            // second until the kill below.
            _tweener = _clothParent.DORotate(new Vector3(0, 0, 360), 1, RotateMode.FastBeyond360).SetLoops(-1);
            _machineTweener?.Kill();
            // Shakes for 1 s with strength 10 and vibrato 10, repeating without end until killed.
            _machineTweener = _machineVisual.DOShakePosition(1, 10, 10).SetLoops(-1);
            yield return new WaitForSeconds(3f);
            _tweener.Kill();
            _machineTweener.Kill();
            // The tweens are killed mid-loop, so rotation and offset must be reset to the rest
            // pose here.
            _clothParent.rotation = Quaternion.identity;
            _machineVisual.anchoredPosition = Vector2.zero;
            if (_effect != null)
            {
                _effect.Play();
            }
            // Close door stays locked here; it becomes interactable again only when the door is
            // opened.
            _startButton.ToggleInteractable(true);
            _openDoorButton.ToggleInteractable(true);
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
            _machineTweener?.Kill();
        }
    }
}
