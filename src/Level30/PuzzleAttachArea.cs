/*
 * Marks a 2D trigger zone that accepts one configured puzzle piece and exposes the point that
 * piece snaps to.
 */
using UnityEngine;

namespace MainApp.Level30.Scripts
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class PuzzleAttachArea : MonoBehaviour
    {
        [SerializeField] private PuzzleDragItem _targetItem;
        [SerializeField] private Transform _targetPosition;

        public Transform TargetPosition => _targetPosition;

        private BoxCollider2D _collider;

        /// <summary>
        /// Compares by reference, so only the assigned instance qualifies and other copies of the
        /// same prefab do not.
        /// </summary>
        public bool CanItemCanAttach(PuzzleDragItem item)
        {
            return item == _targetItem;
        }

        private void Awake()
        {
            _collider = GetComponent<BoxCollider2D>();
        }
    }
}
