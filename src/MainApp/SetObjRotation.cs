/*
 * Two seconds after start, checks the name of _parent's grandparent's parent. If it is either hand
 * holder, _img's local scale is set to _rot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class SetObjRotation : MonoBehaviour
    {
        public Transform _parent;
        public Transform _img;
        public Vector3 _rot;
        private void Start()
        {
            StartCoroutine(yan());
            
        }

        IEnumerator yan()
        {
            // The two-second wait runs before the hierarchy check, so _parent's ancestors are read
            // as they stand after that time.
            yield return new WaitForSeconds(2);
            Debug.Log(_parent.name+"*****"+ _parent.parent.parent.name);
            if (_parent.parent.parent.name == "Left hand holder")
            {
                // Both hand-holder branches assign the same value. Any other ancestor name leaves
                // the scale unchanged.
                _img.localScale = _rot;
            }
            else if (_parent.parent.parent.name == "right hand holder")
            {
                _img.localScale = _rot;
            }
        }

        void Update()
        {
        }
      
        
    }
}
