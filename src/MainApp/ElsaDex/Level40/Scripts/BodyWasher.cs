/*
 * Starts a colored bubble effect on a character's hover area when this washing item hovers over
 * it, and switches it off after a set time. The item's hover-enter event drives everything: the
 * handler finds or spawns one effect per area, plays a sound and starts a countdown coroutine
 * recorded per area. The coroutine turns the effect off and drops that record.
 */
using System.Collections;
using System.Collections.Generic;
using HotFix.Common;
using HotFix.Room3;
using MainApp.Script.Drag2D;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    public class BodyWasher : MonoBehaviour
    {
        [SerializeField] private HoverItem2D _hoverItem;
        [SerializeField] private ShowerEffectPlayer _bubbleEffectPrefab;
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private string _soundName = "spray";
        [SerializeField] private float _duration = 5f;
        /// <summary>
        /// Running countdown per hover area. An entry exists only while that area's effect is on:
        /// it is added when the effect starts and removed when the countdown ends.
        /// </summary>
        private Dictionary<HoverArea2D, Coroutine> _countDownCoroutines = new Dictionary<HoverArea2D, Coroutine>();
        private readonly List<string> _bathrobeIndexList = new List<string>() { "60","61","62" };

        private void Awake()
        {
            _hoverItem.OnHoverEnterEvent += HandleOnHoverEnter;
        }

        private void HandleOnHoverEnter(HoverArea2D area)
        {
            // Only areas under a CharacterController get bubbles; every other hover target is
            // ignored.
            if (area.GetComponentInParent<CharacterController>() != null)
            {
                // Reuses an effect already under this area, so repeated hovers never stack copies.
                // The prefab is spawned and centred on the area only on first contact.
                ShowerEffectPlayer bubblePlayer =  area.GetComponentInChildren<ShowerEffectPlayer>();
                if (bubblePlayer == null)
                {
                    bubblePlayer = Instantiate(_bubbleEffectPrefab, area.transform);
                    bubblePlayer.transform.localPosition = Vector3.zero;
                }

                // Hovering again while the effect is on does nothing, so the timer is neither
                // restarted nor extended.
                if (!bubblePlayer.IsOn)
                {
                    if (!string.IsNullOrEmpty(_soundName))
                    {
                        Util.PlaySoundName(_soundName);
                    }
                    bubblePlayer.ToggleEffect(true);
                    bubblePlayer.SetColor(_color);
                    _countDownCoroutines.Add(area, StartCoroutine(CountDown(bubblePlayer)));
                }
            }
        }

        private IEnumerator CountDown(ShowerEffectPlayer effectPlayer)
        {
            // With the default _duration of 5, bubbles show for five seconds after the first
            // hover.
            yield return new WaitForSeconds(_duration);
            effectPlayer.ToggleEffect(false);
            _countDownCoroutines.Remove(effectPlayer.GetComponentInParent<HoverArea2D>());
        }
        
        private bool IsCharacterWearBathrobe(CharacterController characterController)
        {
            string value = PlayerPrefs.GetString(characterController.gameObject.name + "_35","");
            if (!string.IsNullOrEmpty(value))
            {
                string[] result = value.Split('-');
                
                if (result.Length > 1)
                {
                    return _bathrobeIndexList.Contains(result[1]);
                }
            }

            return false;
        }
    }
}
