/*
 * While _drag is being dragged, tilts pingzi to _rotate, shows shui and plays _audio as music.
 * When the drag ends, it resets the rotation, hides shui and stops the sound by the id the music
 * callback supplied.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace MainApp
{
    public class IsDrageObj : MonoBehaviour
    {

        public UGUIDrag _drag;
        public Transform pingzi;
        public Image shui;
        public Vector3 _rotate;
        public string _audio;
        private string audioID;
       void Awake()
       {
            _drag.OnBeginDragAction += HandleOnBeginDrag;
            _drag.OnEndDragAction += HandleOnEndDrag;
            audioID ="";
       }

        private void HandleOnEndDrag(UGUIDrag drag, PointerEventData data)
        {
            if(audioID!=null)
            {
                AudioManager.Instance.StopMusicByGUID(audioID);
                audioID = "";
            }
            

            // A zero duration makes the rotation snap instead of animating.
            pingzi.DOLocalRotate(Vector3.zero,0);
            shui.gameObject.SetActive(false);
        }

        private void HandleOnBeginDrag(UGUIDrag drag, PointerEventData data)
        {
            // An empty _audio name skips playback, leaving audioID unchanged.
            if(_audio!="")
            {
                Util.PlayMusic(_audio,(str)=>
                {
                    audioID = str;
                });
            }
            pingzi.DOLocalRotate(_rotate,0);
            shui.gameObject.SetActive(true);
        }
    }
}
