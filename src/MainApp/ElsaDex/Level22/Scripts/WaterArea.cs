/*
 * Reacts to items dropped into its drag area. Characters get a scaled wave height. Any water item
 * with a wave rect gets a splash sound and a water-wave effect spawned at that rect's position,
 * tinted with this area's color. WaterColor also tints character water items placed here.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level22.Scripts
{
    public class WaterArea : MonoBehaviour
    {
        [SerializeField] private DragArea2D _dragArea;
        [SerializeField] private Color _waterColor;
        [SerializeField] private WaterWaveEffect _waterWaveEffectPrefab;
        [SerializeField] private float _characterWaterWaveHeightRatio = 1f;
        [SerializeField] private string _waterSoundName;

        public Color WaterColor => _waterColor;

        private void Awake()
        {
            _dragArea.OnNewItemAdded += OnNewItemAdded;
        }

        /// <summary>
        /// Virtual so that subclasses can add behavior after this spawn logic.
        /// </summary>
        protected virtual void OnNewItemAdded(DragItem2D obj)
        {
            WaterItem waterItem = obj.GetComponent<WaterItem>();
            if (waterItem != null)
            {
                if (waterItem.GetComponent<HotFix.Common.CharacterController>() != null)
                {
                    // Applied before the effect, and only to items that are also characters.
                    waterItem.Water?.SetHeightMagnification(_characterWaterWaveHeightRatio);
                }

                RectTransform waterEffectPos = waterItem.Water?.WaterWaveRect;
                if (waterEffectPos != null && _waterWaveEffectPrefab != null)
                {
                    if (string.IsNullOrEmpty(_waterSoundName) is false)
                        _waterSoundName.PlaySoundName();
                    WaterWaveEffect waterWaveEffect =
                        Instantiate(_waterWaveEffectPrefab, transform);
                    waterWaveEffect.transform.position = waterEffectPos.position;
                    // Unit scale is forced after the effect is parented under this object.
                    waterWaveEffect.transform.localScale = Vector3.one;
                    waterWaveEffect.PlayWaterWaveEffect(_waterColor, 400f);
                }
            }
        }
    }
}
