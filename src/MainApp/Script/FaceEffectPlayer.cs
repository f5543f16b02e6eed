/*
 * Plays a face particle effect, with a random sound, once a hover item has stayed over a
 * character's hover area for `_countDownTime` seconds. Enter and exit events from the hover item
 * start and cancel a per-character countdown coroutine. The dictionary keeps at most one pending
 * countdown per character, and re-entering restarts it. An effect instance is created under an
 * area only the first time it is needed and is reused afterwards. This class does not change skin
 * colour, and an empty or null sound list just plays no sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.Serialization;
using CharacterController = HotFix.Common.CharacterController;
using Random = UnityEngine.Random;

namespace MainApp
{
    public class FaceEffectPlayer:MonoBehaviour
    {
        
        [SerializeField] private HoverItem2D _hoverItem;
        [SerializeField] private CharacterFaceEffect _effectPrefab;
        [SerializeField] private List<string> _soundList;
        [SerializeField] private float _countDownTime = 1f;
        /// <summary>
        /// Created once in `Awake` and reused by every countdown, so `_countDownTime` is read only
        /// at that point.
        /// </summary>
        private WaitForSeconds _countDownWaitForSeconds;
        
        private Dictionary<CharacterController, Coroutine> _countDownCoroutines =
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
            // The character is looked up from the area's parent upward. Without one, there is
            // nothing to cancel.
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
            // The effect is created and placed on the area even when no character is found, but it
            // is then never played.
            CharacterFaceEffect effect = area.GetComponentInChildren<CharacterFaceEffect>();
            if (effect == null)
            {
                effect = Instantiate(_effectPrefab, area.transform);
                effect.transform.localPosition = Vector3.zero;
            }
            if (character != null)
            {
                // An existing countdown is stopped and removed before `Add`, since adding a
                // duplicate key would throw.
                if (_countDownCoroutines.ContainsKey(character))
                {
                    StopCoroutine(_countDownCoroutines[character]);
                    _countDownCoroutines.Remove(character);
                }
                _countDownCoroutines.Add(character, StartCoroutine(CountDown(character, effect)));
            }
        }

        IEnumerator CountDown(CharacterController characterController, CharacterFaceEffect faceEffect)
        {
            yield return _countDownWaitForSeconds;
            if (characterController != null)
            {
                // Unlike `CharacterColorSetter`, a null or empty list is skipped. For a list of 4,
                // `Random.Range(0, 4)` picks an index from 0 to 3.
                if (_soundList!= null && _soundList.Count>0)
                {
                    Util.PlaySoundName(_soundList[Random.Range(0, _soundList.Count)]);
                }
                
                if (faceEffect != null)
                {
                    faceEffect.Play();
                }
            }
            // The completed countdown removes its own entry, so a later exit has nothing to stop.
            _countDownCoroutines.Remove(characterController);
        }
    }
}
