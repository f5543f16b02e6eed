/*
 * One button toggles a looping punch-rotation shake of ling together with a music clip: the first
 * click starts both, and the next stops them and restores the rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace MAINAPP
{
    public class ClickAlarm : MonoBehaviour
    {
        public Button btn;
        public Transform ling;
        public string _audio;
        public Vector3 _roation;
        public float _time;
        public float _elasticity;
        public int _vibrato;
        private string audioID;
        private Tween twee;
        bool isplay;

        private void Awake()
        {
            // Falls back to the Button on the same object when none is assigned.
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);
        }
        private void OnClick()
        {
            if (isplay)
            {
                isplay = false;
                twee.Kill();
                // Killing the tween leaves ling wherever the shake left it, so the rotation is
                // reset explicitly.
                ling.localRotation = Quaternion.identity;
                if (!string.IsNullOrEmpty(audioID))
                {
                    AudioManager.Instance.StopMusicByGUID(audioID);
                }
            }
            else
            {
                isplay = true;
                // With -1 loops the punch repeats until the next click kills it.
                twee = ling.DOPunchRotation(_roation, _time, _vibrato, _elasticity).SetEase(Ease.Linear).SetLoops(-1);
                if (!string.IsNullOrEmpty(_audio))
                {
                    // The id arrives through the callback and is kept so the music can later be
                    // stopped by its GUID.
                    Util.PlayMusic(_audio, (id) =>
                    {
                        audioID = id;
                    });
                }
            }
        }
    }
}
