/*
 * Plays water effects for items that enter a DragArea2D. Awake subscribes OnNewItemAdded to the
 * area, and other code can also call it directly. For an item with a WaterItem, a character's
 * water wave gets _characterWaterWaveHeightRatio. Then, if the item has a water wave rect and an
 * effect prefab is set, the optional sound plays and a wave effect tinted with _waterColor spawns
 * at that rect.
 */
using DG.Tweening;
using UnityEngine;
using MainApp.Script.Drag2D;
using UnityEngine.UI;
using HotFix.Common;
using MAINAPP.ElsaDex.Level22.Scripts;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP
{
    /// <summary>
    /// This is a lite version of water area.
    /// </summary>
    public class WaterArea_43 : MonoBehaviour
    {
        [SerializeField] private DragArea2D _dragArea= default;
        [SerializeField] private float _characterWaterWaveHeightRatio = 1f;

        [SerializeField] private Color _waterColor = default;

        /// <summary>
        /// WaterItem_43 and WaterUpDown read this to tint their water.
        /// </summary>
        public Color WaterColor => _waterColor;

        [SerializeField]private WaterWaveEffect _waterWaveEffectPrefab = default;
        [SerializeField]private string _waterSoundName = default;

        private void Awake()
        {
            if (_dragArea != null)
            {
                _dragArea.OnNewItemAdded += OnNewItemAdded;
            }
        }

        public virtual void OnNewItemAdded(DragItem2D obj)
        {
            var _curItem = obj.GetComponent<WaterItem>();
            if (_curItem != null)
            {
                if (_curItem.GetComponent<CharacterController>() != null)
                {
                    _curItem.Water?.SetHeightMagnification(_characterWaterWaveHeightRatio);
                }

                RectTransform mouthTrs = _curItem.Water?.WaterWaveRect;
                if (mouthTrs != null && _waterWaveEffectPrefab != null)
                {
                    if (!string.IsNullOrEmpty(_waterSoundName))
                    {
                        Util.PlaySoundName(_waterSoundName);
                    }

                    // The effect is parented under this area, placed at the rect's world position
                    // and given a local scale of one.
                    var waterEffect = Instantiate(_waterWaveEffectPrefab, transform);
                    waterEffect.transform.position = mouthTrs.position;
                    waterEffect.transform.localScale = Vector3.one;
                    waterEffect.PlayWaterWaveEffect(_waterColor, 400f);
                }
            }
        }
    }
}
