/*
 * Plays a named sound or looped music as one step of an interaction, run inside the InteractBase
 * coroutine. In looped mode it works as a toggle tied to the brush's isopen flag. When the brush
 * is closed it stops the music held in _guid. When the brush is open and no guid is held, it
 * starts the music and stores the guid from the load callback. In one-shot mode it plays the sound
 * and can hold the interaction for the clip's length. Both paths share _loadFinish so the
 * coroutine can wait for the asynchronous load callback.
 */
using System.Collections;
using MAINAPP;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class Play24Sound : InteractBase
    {
        [SerializeField]
        private string _clip;
        [SerializeField]
        private bool _waitForFinish;
        [SerializeField]
        private bool _playInfinitely;
        [SerializeField]
        private bool _playOnStart;
        [SerializeField]
        private PaintingBrush paint;
        private string _guid;

        /// <summary>
        /// Starts true so a first call does not wait. It is cleared before each asynchronous load
        /// and set again in that load's callback.
        /// </summary>
        private bool _loadFinish = true;

        public string Guid { get { return _guid; } set { _guid = value; } }
        public bool LoadFinish { get { return _loadFinish; } }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            AudioClip audioClip = null;

            if (!string.IsNullOrEmpty(_clip))
            {
                if (_playInfinitely)
                {
                    // A load that is still pending means an earlier call is mid-start, so this
                    // call exits instead of starting a second track.
                    if (_loadFinish)
                    {
                        if (!paint.isopen)
                        {
                              if(!string.IsNullOrEmpty(_guid))
                              {
                                AudioManager.Instance.StopMusicByGUID(_guid);
                                _guid = null;
                              }
                            yield break;
                        }
                        else if (string.IsNullOrEmpty(_guid))
                        {
                            _loadFinish = false;
                            Util.PlayMusic(_clip, guid =>
                        {
                            _guid = guid;
                            _loadFinish = true;
                        });
                        }
                        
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
                        audioClip = myClip;
                        _loadFinish = true;
                    });
                }
            }
            else
            {
                _loadFinish = true;
            }

            yield return new WaitUntil(() => _loadFinish);

            // Only the one-shot path assigns audioClip. Looped music therefore never waits here.
            // For example, a 2.5 s clip ends the step 2.5 s after its load finished.
            if (_waitForFinish && audioClip != null)
            {
                yield return new WaitForSeconds(audioClip.length);
                _guid = null;
            }
        }

        protected override void Start()
        {
            base.Start();

            if (_playOnStart)
            {
                StartInteract(null);
            }
        }
    }
}
