/*
 * Toggles a looping music track and matching note animations from a button. Awake hooks up the
 * button and spawns the effect prefab under _target, and also under _target2 when that is set.
 * Clicks then alternate between starting the track with LoopPlay and stopping it with StopLoop.
 * isplay holds the state, and the id returned through PlayMusic's callback is used for stopping.
 * Disabling the component stops the track and resets the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class PlayYinFuSound : MonoBehaviour
    {
        public Button btn;
        public string _audio;
        /// <summary>
        /// Id handed back by PlayMusic's callback; an empty value means there is nothing to stop.
        /// </summary>
        private string audioID = "";

        public bool isplay;
        private string getName;

        private MusicEffectAnimation _animation;
        private MusicEffectAnimation _animation2;
        public GameObject _prefab;
        public Transform _target;
        public Transform _target2;
        void Awake()
        {
            btn.onClick.AddListener(OnClick);
            // The effect is spawned at the target's world position, then parented and reset to
            // local zero and unit scale, so it sits on the target's origin and takes the target's
            // scale.
            _animation= GameObject.Instantiate(_prefab,_target.position,Quaternion.identity).GetComponent<MusicEffectAnimation>();
            _animation.transform.SetParent(_target);
            _animation.transform.localPosition=Vector3.zero;
            _animation.transform.localScale=Vector3.one;
            if (_target2 != null)
            {
                _animation2=GameObject.Instantiate(_prefab,_target2.position,Quaternion.identity).GetComponent<MusicEffectAnimation>();
                _animation2.transform.SetParent(_target2);
                _animation2.transform.localPosition=Vector3.zero;
                _animation2.transform.localScale=Vector3.one;
            }
        }

        private void OnClick()
        {
            if (!isplay)
            {
                // When _audio is empty, only the animations start, but isplay still flips.
                if (!string.IsNullOrEmpty(_audio))
                {
                    Util.PlayMusic(_audio, str => { audioID = str; }, 1, true);
                }
                isplay = true;
                _animation.LoopPlay();
                if (_animation2 != null)
                {
                    _animation2.LoopPlay();
                }
            }
            else
            {
                if(!string.IsNullOrEmpty(audioID))
                AudioManager.Instance.StopMusicByGUID(audioID);
                isplay = false;
                _animation.StopLoop();
                if (_animation2 != null)
                {
                    _animation2.StopLoop();
                }
            }
        } //点击播放对应音乐

        /// <summary>
        /// Resets isplay so the next click starts playback again; the effect animations are not
        /// touched here.
        /// </summary>
        private void OnDisable()
        {
            if (!string.IsNullOrEmpty(audioID))
            {
                AudioManager.Instance.StopMusicByGUID(audioID);
                audioID = "";
            }
            isplay = false;
        }
    }
}
