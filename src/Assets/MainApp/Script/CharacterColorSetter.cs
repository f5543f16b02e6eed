/*
 * Recolours a character's skin after a hover item has stayed over one of the character's hover
 * areas for `_countDownTime` seconds. The component subscribes to the hover item's enter and exit
 * events. Entering an area (re)starts a countdown coroutine for the character that owns that area.
 * Exiting cancels it. The dictionary holds at most one pending coroutine per character. When a
 * countdown finishes, it plays a random sound from `_soundList`, applies `_color` to the skin
 * through `SpineManager`, and plays the area's face effect. Subclasses can override `CountDown` to
 * change what happens at the end.
 */
using HotFix.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;
using HoverArea2D = MainApp.Script.Drag2D.HoverArea2D;
using HoverItem2D = MainApp.Script.Drag2D.HoverItem2D;

namespace MainApp
{
    public class CharacterColorSetter : MonoBehaviour
    {
        [SerializeField] private HoverItem2D _hoverItem;
        [SerializeField] private CharacterFaceEffect _effectPrefab;
        [SerializeField] protected Color _color;
        [SerializeField] protected List<string> _soundList;
        [SerializeField] private float _countDownTime = 1f;
        /// <summary>
        /// Built once in `Awake` and shared by every countdown, so changing `_countDownTime`
        /// afterwards has no effect.
        /// </summary>
        protected WaitForSeconds _countDownWaitForSeconds;

        protected Dictionary<CharacterController, Coroutine> _countDownCoroutines =
            new Dictionary<CharacterController, Coroutine>();
        
        private void Awake()
        {
            if (_hoverItem != null)
            {
                _hoverItem.OnHoverEnterEvent += HandleOnHoverEnter;
                _hoverItem.OnHoverExitEvent += HandleOnHoverExit;
            }
            _countDownWaitForSeconds = new WaitForSeconds(_countDownTime);
        }

        private void HandleOnHoverExit(HoverArea2D area)
        {
            // The owning character is searched for from the area's parent upward. If none is
            // found, an effect may still be created, but no countdown starts.
            var character = area.transform.parent.GetComponentInParent<CharacterController>();
            if (character != null && _countDownCoroutines.ContainsKey(character))
            {
                StopCoroutine(_countDownCoroutines[character]);
                _countDownCoroutines.Remove(character);
            }
        }

        private void HandleOnHoverEnter(HoverArea2D area)
        {
            var character = area.transform.parent.GetComponentInParent<CharacterController>();
            // An effect already under the area is reused, so repeated hovers over the same area
            // never stack extra effect instances.
            CharacterFaceEffect effect = area.GetComponentInChildren<CharacterFaceEffect>();
            if (effect == null)
            {
                effect = Instantiate(_effectPrefab, area.transform);
                effect.transform.localPosition = Vector3.zero;
            }
            if (character != null)
            {
                // A running countdown is stopped and removed first, because `Dictionary.Add`
                // throws on a duplicate key; re-entering simply restarts the timer.
                if (_countDownCoroutines.ContainsKey(character))
                {
                    StopCoroutine(_countDownCoroutines[character]);
                    _countDownCoroutines.Remove(character);
                }
                _countDownCoroutines.Add(character, StartCoroutine(CountDown(character, effect)));
            }
        }

        protected virtual IEnumerator CountDown(CharacterController characterController, CharacterFaceEffect faceEffect)
        {
            yield return _countDownWaitForSeconds;
            if (characterController != null)
            {
                // The int overload of `Random.Range` excludes its upper bound, so with 3 sounds
                // the index is 0, 1 or 2.
                Util.PlaySoundName(_soundList[UnityEngine.Random.Range(0, _soundList.Count)]);
                characterController.SpineManager.ChangeSkinColor(_color,false);
                if (faceEffect != null)
                {
                    faceEffect.Play();
                }
            }
            // The finished coroutine clears its own entry, so a later exit finds nothing to stop.
            _countDownCoroutines.Remove(characterController);
        }
    }   
}
