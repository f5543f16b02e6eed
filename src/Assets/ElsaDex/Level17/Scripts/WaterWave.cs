/*
 * Sets the size and color of a water image and scales its height against an original size, which
 * is captured once the object is active.
 */
using UnityEngine;
using UnityEngine.UI;
namespace MAINAPP 
{
    /// <summary>
    /// 水波纹物体，用于水体变化
    /// </summary>

    public class WaterWave : MonoBehaviour 
    {
        [SerializeField] private RectTransform _waterWaveRect;
        [SerializeField] private Image _waterWaveImage;

        /// <summary>
        /// A zero value is filled in from the current sizeDelta on the first frame the object is
        /// active in the hierarchy.
        /// </summary>
        [SerializeField] private Vector2 _originSize;
        
        public RectTransform WaterWaveRect
        {
            get
            {
                // Returns the first child's RectTransform, independent of _waterWaveRect, or null
                // when there are no children.
                return transform.childCount > 0? transform.GetChild(0).GetComponent<RectTransform>():null;
            }
        }

        
        public void SetWaterWaveSize(Vector2 size)
        {
            _waterWaveRect.sizeDelta = size;
        }
        
        
        public Vector2 GetWaterWaveSize()
        {
            return _waterWaveRect.sizeDelta;
        }

        
        public void SetWaterColor(Color color)
        {
            _waterWaveImage.color = color;
        }

        /// <summary>
        /// 高度随着倍数增加
        /// </summary>
        public void SetHeightMagnification(float ratio)
        {
            // Width stays at the original and height is multiplied; an original of 200 by 100 with
            // ratio 1.5 gives 200 by 150. If the original is still zero, the size becomes zero.
            _waterWaveRect.sizeDelta = new Vector2(_originSize.x,_originSize.y * ratio);
        }

        void Update()
        {
            if (gameObject.activeInHierarchy&&_originSize==Vector2.zero)
            {
                _originSize = _waterWaveRect.sizeDelta;
            }
        }
    }
}
