/*
 * Switches a clock on and off with each button tap. While it is on, FixedUpdate turns both hands
 * every physics step. The sound started on the on tap is stopped by its returned handle on the off
 * tap.
 */
using MainApp.Script.Interact;
using UnityEngine;


namespace MainApp.Level30.Scripts
{
    public class Clock : MonoBehaviour
    {
        #region 序列化字段
        [SerializeField] private InteractButton _button;
        [SerializeField] private Transform _hourHand;
        [SerializeField] private Transform _minuteHand;
        [SerializeField] private string _sound;
        #endregion

        #region 私有字段
        private bool _isClockOn;
        private string _guid;
        #endregion

        #region 生命周期方法
        private void Awake()
        {
            _button.OnTapEvent += HandleOnTap;
        }
        #endregion

        #region 事件处理
        private void HandleOnTap()
        {
            _isClockOn = !_isClockOn;
            if (_isClockOn)
            {
                // With no sound configured the clock still counts as on, so the hands still turn.
                if (string.IsNullOrEmpty(_sound))
                {
                    return;
                }

                Util.PlayMusic(_sound, guid =>
                {
                    _guid = guid;
                });
            }
            else
            {
                // An empty handle means no sound was started, so there is nothing to stop.
                if (string.IsNullOrEmpty(_guid))
                {
                    return;
                }
                
                AudioManager.Instance.StopMusicByGUID(_guid);
            }
        }
        #endregion

        #region Unity回调方法
        private void FixedUpdate()
        {
            if (_isClockOn)
            {
                // Both rates are degrees per second about the negative z axis. The minute hand
                // makes a full 360-degree turn each second, and the hour hand moves 30 degrees,
                // which keeps the 12:1 ratio of a real clock.
                _hourHand.Rotate(Vector3.back, 30 * Time.fixedDeltaTime);
                _minuteHand.Rotate(Vector3.back, 360 * Time.fixedDeltaTime);
            }
        }
        #endregion
    }
}
