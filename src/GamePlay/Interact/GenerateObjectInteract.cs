/*
 * Instantiates _prefab under _parent each time the interaction runs, after the base logic, and
 * resets the copy's local position, rotation and scale so it sits exactly at the parent's origin.
 * Subclasses override AfterGenerate to work on the new object.
 */
using System.Collections;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class GenerateObjectInteract:InteractBase
    {
        [SerializeField]
        private GameObject _prefab;
        
        [SerializeField]
        private Transform _parent;

        public override void Initialize(object data)
        {
            base.Initialize(data);
            // With no parent set, copies spawn under this object; Initialize must run before the
            // interaction for this fallback to apply.
            if (_parent == null)
            {
                _parent = transform;
            }
        }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_prefab != null)
            {
                GameObject generateObject = Instantiate(_prefab, _parent);
                generateObject.transform.localPosition = Vector3.zero;
                generateObject.transform.localRotation = Quaternion.identity;
                generateObject.transform.localScale = Vector3.one;
                AfterGenerate(generateObject);
            }
        }

        protected virtual void AfterGenerate(GameObject gameObject)
        {
            
        }
    }
}
