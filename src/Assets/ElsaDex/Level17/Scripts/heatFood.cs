/*
 * On interaction, if _parent has a child, disables the button and shows that child's
 * GlobeSmokeWhite object. It also starts the _audio music, keeping the GUID returned by the play
 * callback. After three seconds it re-enables the button and stops the music by that GUID.
 */
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    /* 加热食物 */
    public class heatFood : InteractBase
    {
        [SerializeField] Transform _parent;
        [SerializeField] string _audio;
        [SerializeField] Button _btn;
        [SerializeField] float _delTime;
        string audioId;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            if (_parent.childCount<1) yield break;
            _btn.interactable = false;
            _parent.GetChild(0).Find("GlobeSmokeWhite").gameObject.SetActive(true);
            if (_audio != "")
            {
                Util.PlayMusic(_audio,(arg)=>{ audioId = arg; });
            }
            // The button stays non-interactable for these three seconds, so it cannot be clicked
            // again during the wait.
            yield return new WaitForSeconds(3);
            _btn.interactable = true;
            if (audioId != "") {
                AudioManager.Instance.StopMusicByGUID(audioId);
                audioId = "";
            }
        }

    }
}
