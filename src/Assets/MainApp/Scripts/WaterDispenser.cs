/*
 * Fills a WaterCup attached to _attachArea. When a cup that is not full finishes attaching, the
 * water stream object is shown, the clip is played and the cup's tweened AddWater starts. The
 * completion callback hides the stream and stops the clip. Non-cup items and full cups start
 * nothing, and detaching clears the stored cup and hides the stream.
 */
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MainApp
{
    public class WaterDispenser : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _attachArea;
        [SerializeField] private GameObject _water;
        [SerializeField] private string _clip;
        private WaterCup _waterCup;

        private void Awake()
        {
            _attachArea.OnAttachItemFinishAttachEvent += OnAttachItemFinishAttach;
            _attachArea.OnDetachItemEvent += OnDetachItem;
        }

        private void OnDetachItem(Transform obj)
        {
            _waterCup = null;
            _water.SetActive(false);
        }

        private void OnAttachItemFinishAttach(AttachItem2D item)
        {
            var cup = item.DragParent.GetComponent<WaterCup>();
            if (cup != null)
            {
                _waterCup = cup;
                // A cup above 0.98 fill counts as full, so a cup at 0.99 stays stored but gets no
                // water.
                if (!_waterCup.IsWaterFull)
                {
                    _waterCup = cup;
                    _water.SetActive(true);
                    if (!string.IsNullOrEmpty(_clip))
                    {
                        Util.PlaySoundName(_clip);
                    }
                    _waterCup.AddWater(() =>
                    {
                        _water.SetActive(false);

                        if (_clip != null)
                        {
                            AudioManager.Instance.StopSoundEffect(_clip);
                        }
                    });
                }
            }
        }
    }
}
