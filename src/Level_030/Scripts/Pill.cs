/*
 * Replaces a dragged pill with a new pill box once the pill finishes its attach interaction. The
 * box is spawned at the reset parent and position this pill was given. It grows from zero to full
 * size, and then the pill destroys itself.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
using DG.Tweening;


namespace MainApp.Level30.Scripts
{
    public class Pill : MonoBehaviour
    {
        [SerializeField] private PillBox _pillBoxPrefab;
        [SerializeField] private DragItem2D _dragItem;

        /// <summary>
        /// These are filled by SetResetValues and must be set before the attach event fires. They
        /// are also handed on to the spawned box, so it can reset to the same spot.
        /// </summary>
        private Transform _resetParent;
        private Vector3 _resetLocalPosition;

        public void SetResetValues(Transform resetParent, Vector3 resetLocalPosition)
        {
            _resetParent = resetParent;
            _resetLocalPosition = resetLocalPosition;
        }

        private void Awake()
        {
            _dragItem.OnAttachInteractFinishedEvent += OnAttachInteractFinished;
        }

        private void OnAttachInteractFinished()
        {
            var pillBox = Instantiate(_pillBoxPrefab, _resetParent);
            pillBox.transform.localPosition = _resetLocalPosition;
            pillBox.SetResetValues(_resetParent, _resetLocalPosition);
            pillBox.transform.localScale = Vector3.zero;
            // The pill is destroyed in the completion callback of the box's 0.25-second scale
            // tween, not at once.
            pillBox.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() =>
            {
                Destroy(gameObject);
            });
        }
    }
}
