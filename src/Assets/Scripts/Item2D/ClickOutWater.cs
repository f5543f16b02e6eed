/*
 * A click starts the pour. The water image fills, and each frame the "blue" fill of the item
 * sitting under _point rises until it is full. When that fill reaches 1, the item's hover collider
 * is switched off, its AttachItem gets layer 100 and its dragging is turned back on, and StopPlay
 * resets everything. A second click while running stops early through the same StopPlay path.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class ClickOutWater : MonoBehaviour
    {
        public Button btn;
        public Image water;
        public Transform _point;
        public bool isplay;
        public string _audio;
        /// <summary>
        /// This is the handle returned through Util.PlayMusic's callback; StopPlay passes it to
        /// StopMusicByGUID.
        /// </summary>
        string audioID;
        public float _speed;
        Tween _tween;
        private void Awake()
        {
            if (btn == null)
            {
                btn = GetComponent<Button>();
            }
            btn.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            isplay = !isplay;
            if (isplay)
            {
                _tween = water.DOFillAmount(1, 0.3f);
                if (!string.IsNullOrEmpty(_audio))
                {
                    Util.PlayMusic(_audio, (str) =>
                    {
                        audioID = str;
                    });
                }
                if (_point.childCount>0)
                {
                    Debug.Log(_point.GetChild(0).name+"******");
                    // The item cannot be dragged away while it is being filled. Dragging is turned
                    // back on when its fill completes.
                    _point.GetChild(0).GetComponent<UGUIDrag>().enabled = false;
                }


            }
            else
            {
                StopPlay();
            }
        }

        private void Update()
        {
            if (isplay)
            {
                if (_point.childCount > 0)
                {
                    // The button stays locked while an item is present, so the pour cannot be
                    // toggled off until the fill finishes.
                    btn.interactable = false;
                    // Find gives null when no child is named "blue", and Unity's bool conversion
                    // treats that as false, so items without it are skipped.
                    if (_point.GetChild(0).Find("blue"))
                    {
                        Image _blue = _point.GetChild(0).Find("blue").GetComponent<Image>();
                        if (_blue.fillAmount >= 1)
                        {
                            Collider2D _hoverArea = _point.GetChild(0).Find("hoverArea").GetComponent<Collider2D>();
                            if (_hoverArea != null)
                            {
                                _hoverArea.enabled = false;
                            }
                            AttachItem2D _thisItem = _point.GetChild(0).Find("AttachItem").GetComponent<AttachItem2D>();
                            if (_thisItem != null)
                            {
                                _thisItem.TryAddLayer(100);
                            }
                            _point.GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                            StopPlay();
                        }
                        else
                        {
                            // The fill rate is _speed/2 per second. With _speed 1, the fill goes
                            // from 0 to 1 in about 2 seconds.
                            _blue.fillAmount += ((Time.deltaTime / 2) * _speed);
                        }
                    }
                }
               
            }
        }

        /// <summary>
        /// Stops the music, unlocks the button, clears the flag, kills the pour tween and empties
        /// the water image.
        /// </summary>
        void StopPlay()
        {
            if (!string.IsNullOrEmpty(audioID))
            {
                AudioManager.Instance.StopMusicByGUID(audioID);
            }
            btn.interactable = true;
            isplay = false;
            _tween.Kill();
            water.fillAmount = 0;
        }
    }
}
