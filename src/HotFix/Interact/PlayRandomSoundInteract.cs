/*
 * Plays one clip picked at random from _clips after the base interaction logic, then waits until
 * the sound loader reports the clip through its callback. With _waitForFinish set, it also waits
 * out the clip's length.
 */
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace HotFix.Interact
{
    public class PlayRandomSoundInteract : InteractBase
    {
        [SerializeField]
        private string[] _clips;

        [SerializeField]
        private bool _waitForFinish;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            string clipName = _clips[Random.Range(0, _clips.Length)];
            AudioClip clip = null;
            bool loadFinish = false;
            Util.PlaySoundName(clipName, 1, 0, (myClip) =>
            {
                clip = myClip;
                loadFinish = true;
            });
            yield return new WaitUntil(()=> { return loadFinish; });
            // A null clip skips the extra wait even when _waitForFinish is set.
            if (_waitForFinish && clip != null)
            {
                yield return new WaitForSeconds(clip.length);
            }
        }
    }
}
