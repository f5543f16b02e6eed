/*
 * Mouth variant of the character color setter. After the countdown delay it plays a random sound
 * and loads the configured mouth sprite once from the room's person-texture asset bundle, caching
 * it. It then shows the sprite on the character's mouth logo slot, tinted with the setter's color,
 * and plays the face effect. When it finishes, the coroutine removes its controller's entry from
 * _countDownCoroutines, even if the controller was null.
 */
using System;
using System.Collections;
using System.IO;
using HotFix.Common;
using MainApp;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level20.Scripts
{
    public class CharacterMouthColorSetter : CharacterColorSetter
    {
        [SerializeField] private int _mouthIndex;

        private Sprite _mouthSprite;

        protected override IEnumerator CountDown(HotFix.Common.CharacterController characterController, CharacterFaceEffect faceEffect)
        {
            yield return _countDownWaitForSeconds;

            if (characterController != null)
            {
                Util.PlaySoundName(_soundList[UnityEngine.Random.Range(0, _soundList.Count)], 1f, 0, null);
                if (_mouthSprite == null)
                {
                    // The bundle load reports through callbacks, so the completed handler clears
                    // this flag and the coroutine waits on it below. If the sprite is not found,
                    // _mouthSprite stays null and the next countdown tries the load again.
                    bool loading = true;
                    // For room 20 and mouth index 2, the path joins Assets/ElsaDex, Level20,
                    // Texture/CreatePerson/mouth/adult and 2.png. The bundle is
                    // level20_person_texture.unity3d under level20.
                    string totalPath = Path.Combine("Assets/ElsaDex",
                        $"Level{HotFix.Common.RoomController.Instance.RoomID}",
                        "Texture/CreatePerson/mouth/adult", _mouthIndex.ToString() + ".png");
                    AssetBundleManager.Instance.LoadAsset(Path.Combine(
                            $"level{HotFix.Common.RoomController.Instance.RoomID}",
                            $"level{HotFix.Common.RoomController.Instance.RoomID}_person_texture.unity3d"),
                        (assetBundle) =>
                        {
                            AssetBundleRequest operation = assetBundle.LoadAssetAsync<Sprite>(totalPath);
                            operation.completed += operationHandle =>
                            {
                                if (operation.asset != null)
                                {
                                    _mouthSprite = operation.asset as Sprite;
                                }

                                loading = false;
                            };
                        }, null);
                    yield return new WaitUntil(() => !loading);
                }

                if (_mouthSprite != null)
                {
                    characterController.SpineManager.SetEnable(
                        (int) CharacterSpineMaskData.SpineIndex.mouth_logo1_image, true);
                    characterController.SpineManager.ChangeBone(
                        (int) CharacterSpineMaskData.SpineIndex.mouth_logo1_image, _mouthSprite, true);
                    characterController.SpineManager.SetColor(
                        (int) CharacterSpineMaskData.SpineIndex.mouth_logo1_image, _color);
                }

                if (faceEffect != null)
                {
                    faceEffect.Play();
                }
            }

            _countDownCoroutines.Remove(characterController);
        }
    }
}
