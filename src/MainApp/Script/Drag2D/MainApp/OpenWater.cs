/*
 * A button press rotates _swith, fills _water1 and fades in _water2 over five seconds while
 * _audio1 plays. When that fade finishes, it plays _audio2, stops _audio1, reverses the switch and
 * fill, then fades _water2 out. The button stays non-interactable for the whole sequence.
 */
using DG.Tweening;
using MainApp;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class OpenWater : MonoBehaviour
    {
        public Button btn;
        public Transform _swith;
        public Image _water1;
        public Image _water2;
        public string _audio1;
        public string _audio2;
        private string audioID1;
        void Start()
        {
            if (btn == null)
            {
                btn = this.GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);
            audioID1 ="";


        }

        void OnClick()
        {
            if(_audio1!="")
            {
                Util.PlayMusic(_audio1,(str)=>
                {
                    audioID1 = str;
                });
            }

            btn.interactable = false;
            _swith.DOLocalRotate(new Vector3(0,0,25),0.3f);
            _water1.DOFillAmount(1, 0.3f).SetDelay(0.2f);
            // Timeline from the click: the fill starts at 0.2 s and the fade-in runs 0.5–5.5 s;
            // then the fade-out waits 6 s and lasts 1.5 s, so the button returns about 13 s after
            // the click.
            _water2.DOFade(1,5).SetDelay(0.5f).OnComplete(() =>
            {
                if(_audio2!="")
                {
                    Util.PlaySoundName(_audio2);
                }
                if(audioID1 != "")
                {
                    AudioManager.Instance.StopMusicByGUID(audioID1);
                    audioID1 = "";
                }
                _swith.DOLocalRotate(Vector3.zero,0.3f);
                _water1.DOFillAmount(0, 0.2f).SetDelay(0.2f);
                _water2.DOFade(0, 1.5f).SetDelay(6).OnComplete(() =>
                {
                    btn.interactable = true;
                });
            });
        }

        void Update()
        {
            
        }
    }
}
