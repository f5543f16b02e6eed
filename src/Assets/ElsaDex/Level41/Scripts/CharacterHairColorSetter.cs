/*
 * Recolors a character's hair after a hover item has stayed over one of its hover areas for a set
 * time. Hover enter makes sure a face effect exists under the area and restarts a per-character
 * countdown, kept in a dictionary keyed by the character. Hover exit cancels that countdown. When
 * the countdown ends it plays a random sound from the list, applies GetColor to the hair and plays
 * the effect.
 */
using System.Collections;
using System.Collections.Generic;
using HotFix.Common;
using MainApp;
using MainApp.Script.Drag2D;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class CharacterHairColorSetter : MonoBehaviour
    {
        [SerializeField] private HoverItem2D _hoverItem;

        [SerializeField] private float _countDownTime = 1;

        [SerializeField] protected Color _color = Color.white;

        [SerializeField] private CharacterFaceEffect _effectPrefab;

        [SerializeField] protected List<string> _soundList;
        
        protected WaitForSeconds _countDownWaitForSeconds;

        /// <summary>
        /// Holds at most one pending countdown per character. An entry is removed on hover exit, on
        /// restart, and when its countdown finishes.
        /// </summary>
        protected Dictionary<CharacterController,Coroutine> _countDownCoroutines = new Dictionary<CharacterController,Coroutine>();

        private void Awake()
        {
            if (_hoverItem != null)
            {
                _hoverItem.OnHoverEnterEvent += HandleOnHoverEnter;
                _hoverItem.OnHoverExitEvent += HandleOnHoverExit;
            }

            // Built once from _countDownTime, so changing that field after Awake does not change
            // the delay.
            _countDownWaitForSeconds = new WaitForSeconds(_countDownTime);
        }

        private void HandleOnHoverExit(HoverArea2D area)
        {
            // The search starts at the area's parent, so the hover area must have one.
            CharacterController characterController = area.transform.parent.GetComponentInParent<CharacterController>();
            if (characterController != null)
            {
                if (_countDownCoroutines.ContainsKey(characterController))
                {
                    StopCoroutine(_countDownCoroutines[characterController]);
                    _countDownCoroutines.Remove(characterController);
                }
            }
        }

        private void HandleOnHoverEnter(HoverArea2D area)
        {
            CharacterController characterController =
                area.transform.parent.GetComponentInParent<CharacterController>();
            var effect = area.GetComponentInChildren<CharacterFaceEffect>();
            if (effect == null)
            {
                // The effect is created even when no character is found, and is reused on later
                // enters.
                effect = Instantiate(_effectPrefab, area.transform);
                effect.transform.localPosition = Vector3.zero;
            }
            if (characterController != null)
            {
                if (_countDownCoroutines.ContainsKey(characterController))
                {
                    StopCoroutine(_countDownCoroutines[characterController]);
                    _countDownCoroutines.Remove(characterController);
                }

                _countDownCoroutines.Add(characterController, StartCoroutine(CountDown(characterController,effect)));
            }
        }

        protected virtual IEnumerator CountDown(CharacterController characterController,CharacterFaceEffect faceEffect)
        {
            // With _countDownTime of 1, a hover exit within one second stops this coroutine before
            // any sound or color change.
            yield return _countDownWaitForSeconds;
            if (characterController != null)
            {
                if (_soundList != null && _soundList.Count > 0)
                {
                    Util.PlaySoundName(_soundList[Random.Range(0, _soundList.Count)]);
                }
                characterController.SpineManager.ChangeHairColor(GetColor());
                if(faceEffect!=null)
                    faceEffect.Play();
            }

            _countDownCoroutines.Remove(characterController);
        }

        /// <summary>
        /// Subclasses override this to pick the color; the base version returns the serialized
        /// _color.
        /// </summary>
        protected virtual Color GetColor()
        {
            return _color;
        }
    }
}
