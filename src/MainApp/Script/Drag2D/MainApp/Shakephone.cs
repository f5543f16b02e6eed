/*
 * Each button click toggles a shake of Trs: one click starts an endless shake and the music, the
 * next kills the tween and stops the music by its id.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MainApp
{
    public class Shakephone : MonoBehaviour
    {
        public Button btn;
        public Transform Trs;
        private Tweener tween;
        public string musicName;
        private string getName;
        void Start()
        {
            if (btn==null)
            {
                btn = this.GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);

        }

        void OnClick()
        {
            if (tween==null)
            {
                // SetLoops(-1) repeats forever, so the tween ends only through the next click's
                // Kill.
                tween = Trs.DOShakePosition(5, 5f, 5).SetLoops(-1);
                if(musicName!="")
                {
                    Util.PlayMusic(musicName,(guid)=>{
                        getName = guid;
                    });
                }
            }
            else
            {
                tween.Kill();
                // Nulling the handle lets the next click start a fresh shake.
                tween = null;
                if(getName!="")
                {
                    AudioManager.Instance.StopMusicByGUID(getName);
                }
                getName="";
            }
            

        }
        void Update()
        {
            
        }
    }
}
