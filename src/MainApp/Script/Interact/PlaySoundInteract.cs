/*
 * When run, plays a named clip through Util, either as looping music or as a one-shot sound, and
 * can wait out the clip's length before finishing. Loading is asynchronous: a flag is cleared
 * before each request and set by its callback, and the coroutine waits on that flag.
 */
using System.Collections;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class PlaySoundInteract : InteractBase
    {
        [SerializeField]
        private string _clip;

        /// <summary>
        /// Handle that the PlayMusic callback reports; while it is set, further looping runs end at
        /// once.
        /// </summary>
        private string _guid;

        public string Guid
        {
            get => _guid;
            set => _guid = value;
        }

        [SerializeField]
        private bool _waitForFinish;

        [SerializeField]
        private bool _playInfinitely;

        [SerializeField]
        private bool _playOnStart;

        private bool _loadFinish = true;

        public bool LoadFinish => _loadFinish;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            
            AudioClip t_Clip = null;
            if (!string.IsNullOrEmpty(_clip))
            {
                if (_playInfinitely)
                {
                    // Starts music only when no load is pending and no handle is held; otherwise
                    // the run ends immediately.
                    if (_loadFinish && string.IsNullOrEmpty(_guid))
                    {
                        _loadFinish = false;
                        Util.PlayMusic(_clip, (guid) =>
                        {
                            _guid = guid;
                            _loadFinish = true;
                        }, 1f, true);
                    }
                    else
                    {
                        yield break;
                    }
                }
                else
                {
                    _loadFinish = false;
                    Util.PlaySoundName(_clip, 1f, 0f, myClip =>
                    {
                        t_Clip = myClip;
                        _loadFinish = true;
                    });
                }
            }
            else
            {
                _loadFinish = true;
            }
            
            // Only the one-shot callback sets t_Clip; the looping path leaves it null, so
            // _waitForFinish adds no wait for music.
            yield return new WaitUntil(() => _loadFinish);
            if (_waitForFinish)
            {
                if (t_Clip != null)
                {
                    yield return new WaitForSeconds(t_Clip.length);
                    _guid = null;
                }
            }
        }

        protected override void Start()
        {
            base.Start();

            // Lets the sound play at Start without any outside trigger.
            if (_playOnStart)
            {
                StartInteract();
            }
        }
    }
}
