/*
 * Toggles a water effect with a button. The first click starts a coroutine that, after one frame,
 * starts optional music and keeps its GUID, fills water1 over 0.5 s, and fades water2 (and ew_img,
 * if set) to _water2Fade over 3 s after a 0.5 s delay. The next click stops the coroutine, kills
 * those tweens, empties water1, stops the music and sets a 3 s timer. Update counts that timer
 * down and then fades water2 and ew_img out over 0.3 s.
 */
using MainApp;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class ClickWater_43 : MonoBehaviour
    {
        public Button btn;
        public Image water1;
        public Image water2;
        public Image ew_img;
        public bool isplay = false;
        public float _time = 0;
        public string _audio;
        /// <summary>
        /// Holds the GUID reported back by Util.PlayMusic. It is used on stop to end that specific
        /// track.
        /// </summary>
        string audioID;
        public float _water2Fade;
        Coroutine _ClickBtn;

        Tween _water1;
        Tween _water2;
        Tween _ewtween;
        
        private void Start()
        {
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);
        }
        void OnClick()
        {
            // Each click flips the state, so odd clicks start the effect and even clicks stop it.
            isplay = !isplay;
            if (isplay)
            {
                _ClickBtn = StartCoroutine(ClickBtn());
            }
            else
            {
                // Setting _time starts the delayed fade-out in Update. Clicking again within those
                // 3 s sets isplay, which pauses the countdown, and the next stop restarts it at 3.
                _time = 3f;
                StopCoroutine(_ClickBtn);
                _water1.Kill();
                _water2.Kill();
                _ewtween?.Kill();

                water1.fillAmount = 0;
                if (!string.IsNullOrEmpty(audioID))
                {
                    AudioManager.Instance.StopMusicByGUID(audioID);
                }
            }
            
        }
        IEnumerator ClickBtn()
        {
            yield return null;
            if (!string.IsNullOrEmpty(_audio))
                Util.PlayMusic(_audio,(str)=> 
                {
                    audioID = str;
                }, 1,true);

            _water1 = water1.DOFillAmount(1, 0.5f);
            _water2 = water2.DOFade(_water2Fade, 3f).SetDelay(0.5f);
            if (ew_img != null)
            {
                _ewtween = ew_img.DOFade(_water2Fade, 3f).SetDelay(0.5f);
            }

        }

        void Update()
        {
            // The fade runs once, on the frame _time crosses zero. For example, with 3 s left and
            // 0.02 s frames, it fires after about 150 frames.
            if (!isplay && _time > 0)
            {
                _time -= Time.deltaTime;
                if (_time <= 0)
                {
                    water2.DOFade(0, 0.3f);
                    if (ew_img != null)
                    {
                        ew_img.DOFade(0, 0.3f);
                    }
                }
            }
        }
    }
}
