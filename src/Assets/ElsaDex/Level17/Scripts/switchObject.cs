/*
 * On interaction, sets _obj active or inactive to match _switch, so repeated interactions give the
 * same state instead of toggling. If _obj is missing, nothing happens.
 */
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP
{
    public class switchObject : InteractBase
    {
        [SerializeField] GameObject _obj;
        [SerializeField] bool _switch;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_obj != null&&_obj.gameObject!=null)
            {
                _obj.SetActive(_switch);
            }
        }
    }
}
