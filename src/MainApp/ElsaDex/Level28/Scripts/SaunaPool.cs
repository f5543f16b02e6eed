/*
 * Handles items dropped into the sauna pool. Water items get a splash sound and a tinted
 * water-wave effect, and characters are shifted vertically by an offset for their type. The two
 * steps run independently, so a character that is also a water item gets both.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
using MAINAPP.ElsaDex.Level22.Scripts;
using HotFix.Common;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level28.Scripts
{
    public class SaunaPool : MonoBehaviour
    {
        [SerializeField] private WaterWaveEffect _waterWaveEffectPrefab;
        [SerializeField] private Color _waterColor;
        [SerializeField] private DragArea2D _dragArea;
        [SerializeField] private float _waterWaveEffectY;
        [SerializeField] private string _waterSoundName;
        [SerializeField] private float _kidOffset;
        [SerializeField] private float _babyOffset;

        private void Awake()
        {
            _dragArea.OnNewItemAdded += OnNewItemAdded;
        }

        private void OnNewItemAdded(DragItem2D obj)
        {
            WaterItem waterItem = obj.GetComponent<WaterItem>();

            if (waterItem != null)
            {
                RectTransform waterEffectPos = waterItem.Water.WaterWaveRect;

                if (waterEffectPos != null && _waterWaveEffectPrefab != null)
                {
                    if (string.IsNullOrEmpty(_waterSoundName) is false)
                        _waterSoundName.PlaySoundName();
                    WaterWaveEffect waterWaveEffect =
                    Instantiate(_waterWaveEffectPrefab, transform);
                    // Setting the world position places the effect at the wave rect. Local y is
                    // then replaced by a fixed value, so only x follows the item.
                    waterWaveEffect.transform.position = waterEffectPos.position;
                    waterWaveEffect.transform.localPosition = new Vector3(
                        waterWaveEffect.transform.localPosition.x,
                        _waterWaveEffectY,
                        waterWaveEffect.transform.localPosition.z
                    );
                    waterWaveEffect.transform.localScale = Vector3.one;
                    // Tinted with this pool's own color.
                    waterWaveEffect.PlayWaterWaveEffect(_waterColor, 400f);
                }
            }

            // Runs for every added item, whether or not it had a water component.
            CharacterController characterController = obj.GetComponent<CharacterController>();
            if (characterController != null)
            {
                if (characterController.GetCurrentCharacterType() == CharacterController.CharacterType.Kid)
                {
                    // With _kidOffset at 25, a kid at anchored y 0 ends at 25; other types keep
                    // their position.
                    obj.RectTransform.anchoredPosition = new Vector2(obj.RectTransform.anchoredPosition.x, obj.RectTransform.anchoredPosition.y + _kidOffset);
                }
                else if (characterController.GetCurrentCharacterType() == CharacterController.CharacterType.Baby)
                {
                    obj.RectTransform.anchoredPosition = new Vector2(obj.RectTransform.anchoredPosition.x, obj.RectTransform.anchoredPosition.y + _babyOffset);
                }
            }

        }
    }
}
