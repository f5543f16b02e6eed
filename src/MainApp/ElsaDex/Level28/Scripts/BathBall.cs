/*
 * When the ball is dropped in an area that has the configured layer, it fades out over three
 * seconds with dragging locked. It is then moved under a new parent, any WaterItem on it is
 * stopped, and its image is made visible again.
 */
using DG.Tweening;
using MAINAPP.ElsaDex.Level22.Scripts;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level28.Scripts
{
    public class BathBall : MonoBehaviour
    {
        [SerializeField]
        private Image _image;
        
        [SerializeField]
        private DragItem2D _dragItem;
        
        [SerializeField]
        private int _layer;

        [SerializeField]
        private Transform _parent;
        
        [SerializeField] 
        private bool _worldPositionStays = true;

        private void Awake()
        {
            _dragItem.OnItemStopInArea += HandleOnItemStopInArea;
        }

        private void HandleOnItemStopInArea(DragArea2D obj)
        {
            if (obj.IsContainLayer(_layer))
            {
                // Dragging stays off until the fade finishes, so the ball cannot be carried away
                // halfway through.
                _dragItem.Drag.enabled = false;
                _image.DOFade(0, 3).OnComplete(() =>
                {
                    _dragItem.Drag.enabled = true;
                    transform.SetParent(_parent, _worldPositionStays);
                    if (!_worldPositionStays)
                    {
                        transform.localPosition = Vector3.zero;
                    }
                    var waterItem = GetComponent<WaterItem>();
                    if (waterItem != null)
                    {
                        waterItem.ForceStop();
                    }

                    // Setting white brings alpha back to 1 after the fade took it to 0.
                    _image.color = Color.white;
                });
            }
        }
    }
}
