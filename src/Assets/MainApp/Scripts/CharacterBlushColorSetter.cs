/*
 * After the inherited countdown delay, plays a random sound from _soundList, tints bone 46 of the
 * character's Spine rig with _color while keeping that bone's current alpha, then plays the
 * optional face effect.
 */
using System.Collections;
using System.Collections.Generic;
using HotFix.Common;
using UnityEngine;

namespace MainApp
{
    public class CharacterBlushColorSetter : CharacterColorSetter
    {
        protected override IEnumerator CountDown(HotFix.Common.CharacterController characterController , CharacterFaceEffect faceEffect)
        {
            yield return _countDownWaitForSeconds;

            if (characterController != null)
            {
                Util.PlaySoundName(_soundList[Random.Range(0 , _soundList.Count)]);
                characterController.SpineManager.SetColor(46 , new Color(_color.r , _color.g , _color.b , characterController.SpineManager.GetBoneById(46).color.a));

                if (faceEffect != null)
                {
                    faceEffect.Play();
                }
            }

            // Runs even when the controller is null, so a finished countdown is dropped from
            // _countDownCoroutines.
            _countDownCoroutines.Remove(characterController);
        }
    }
}
