/*
 * When run, moves a target under a given parent. Initialize records the original parent and local
 * position, so ResetState can restore both. The target and parent can be replaced at runtime
 * through write-only properties.
 */
using System.Collections;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class SetParentInteract : InteractBase
    {
        [SerializeField]
        private Transform _target;
        
        [SerializeField]
        private Transform _parent;
        
        [SerializeField]
        private bool _worldPositionStays = true;
        
        private Transform _originParent;

        private Vector3 _originLocalPosition;
        
        public Transform Target
        {
            set { _target = value; }
        }
        
        public Transform Parent
        {
            set => _parent = value; 
        }
        
        public override void Initialize(object data)
        {
            base.Initialize(data);

            if (_target == null)
            {
                // Defaults to this transform; the original parent and position are captured now,
                // so a Target set later still restores to these values.
                _target = transform;
            }
            
            _originParent = _target.parent;
            _originLocalPosition = _target.localPosition;
        }

        protected override void ResetState()
        {
            base.ResetState();
            
            _target.SetParent(_originParent, _worldPositionStays);
            // The local position is set after reparenting, so the restored position is exact
            // whatever _worldPositionStays is.
            _target.localPosition = _originLocalPosition;
        }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            
            _target.SetParent(_parent, _worldPositionStays);

            // Without worldPositionStays, the target snaps to its new parent's origin.
            if (!_worldPositionStays)
            {
                _target.localPosition = Vector3.zero;
            }
        }
    }
}
