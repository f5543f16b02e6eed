/*
 * Plays an alert when an unsafe tagged item enters the hover area, with only one alert at a time.
 * _soundPlaying is set before the sound starts and cleared by WaitAndStopSound once the clip's
 * length has passed, so enters during that time are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MainApp
{
    [RequireComponent(typeof(HoverArea2D))]
    public class UnsafeItemChecker : MonoBehaviour
    {
        [SerializeField] private string _alertSound;
        private HoverArea2D _hoverArea2D;
        private float _soundDuration;
        private bool _soundPlaying;

        void Awake()
        {
            _hoverArea2D = GetComponent<HoverArea2D>();
            _hoverArea2D.OnHoverEnterEvent += HandleOnHoverEnter;
        }

        private void HandleOnHoverEnter(HoverItem2D obj)
        {
            var tag = obj.GetComponentInParent<SafeTag>();
            if (tag != null)
            {
                if (!tag.IsSafe && !_soundPlaying)
                {
                    _soundPlaying = true;
                    // The callback supplies the clip, and its length sets how long further alerts
                    // stay blocked. For a 1.5 second clip, alerts resume 1.5 seconds after the
                    // callback.
                    Util.PlaySoundName(_alertSound , 1 , 0 , (clip) =>
                    {
                        _soundDuration = clip.length;
                        StartCoroutine(WaitAndStopSound());
                    });
                }
            }
        }

        private IEnumerator WaitAndStopSound()
        {
            yield return new WaitForSeconds(_soundDuration);
            _soundPlaying = false;
        }
    }
}
