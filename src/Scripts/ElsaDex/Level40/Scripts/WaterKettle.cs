/*
 * Pours a kettle when it is dropped on an attach area of its layer. A WaterCup above that area
 * that is not full is given water. The kettle tilts, shows water and plays a sound, then tilts
 * back, leaves the area, falls and can be dragged again half a second later. Two chained rotation
 * tweens drive each step through their callbacks.
 */
using System.Collections;
using DG.Tweening;
using MainApp;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    public class WaterKettle : MonoBehaviour
    {
        [SerializeField]
        private DragItem2D _dragItem;

        [SerializeField]
        private int _layer;

        [SerializeField]
        private RectTransform _kettleVisual;

        [SerializeField]
        private GameObject _waterVisual;

        [SerializeField]
        private float _rotateAngle = 45f;

        [SerializeField]
        private float _rotateDuration = 0.2f;

        [SerializeField]
        private float _wateringDuration = 0.8f;

        [SerializeField]
        private string _wateringAudio = "water faucet";

        private Tweener _rotateTweener;
        private string _soundGuid;

        private void Awake()
        {
            _dragItem.OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D item, AttachArea2D area)
        {
            if (layer == _layer)
            {
                var waterCup = area.GetComponentInParent<WaterCup>();
                if (waterCup != null)
                {
                    if (!waterCup.IsWaterFull)
                    {
                        waterCup.AddWater(() =>
                        {
                            var targetInteract = area.GetTargetAttachInteract(layer);
                            if (targetInteract != null)
                            {
                                // Runs once the cup has finished filling, and disables the area's
                                // interact for this layer.
                                targetInteract.Enable = false;
                            }
                        });
                    }
                }
                
                // Dragging is turned off even when no cup is found or the cup is already full; the
                // kettle still tilts and pours.
                _dragItem.Drag.enabled = false;
                _rotateTweener?.Kill();
                _rotateTweener = _kettleVisual.DORotate(new Vector3(0,0,_rotateAngle), _rotateDuration).OnComplete(() =>
                {
                    if (!string.IsNullOrEmpty(_wateringAudio))
                    {
                        Util.PlayMusic(_wateringAudio, guid => { _soundGuid = guid; });
                    }
                    
                    _waterVisual.SetActive(true);
                    // The return tween waits _wateringDuration before it starts. With the
                    // defaults, the kettle tilts for 0.2 s, pours for 0.8 s and turns back for 0.2
                    // s, and drag returns 0.5 s later, about 1.7 s in all.
                    _rotateTweener = _kettleVisual.DORotate(new Vector3(0,0,0), _rotateDuration).SetDelay(_wateringDuration).OnComplete(() =>
                    {
                        // Mirrors a drag-off: the exit interact runs, the area is dropped from the
                        // list, and the kettle moves to the drag parent and falls.
                        area.DoItemExitInteract(item.AttachItem);
                        if (item.AttachItem.AttachedAreas.Contains(area))
                        {
                            item.AttachItem.AttachedAreas.Remove(area);
                        }

                        item.transform.SetParent(item.Drag.dragingParentNode);
                        item.TriggerFallDownEffect(false);
                        
                        StartCoroutine(EnableDragDelayed());
                    }).OnStart(() =>
                    {
                        // OnStart fires after the delay, so the water and sound stop just as the
                        // kettle begins to turn back.
                        _waterVisual.SetActive(false);
                        if (_soundGuid != null)
                        {
                            AudioManager.Instance.StopMusicByGUID(_soundGuid);
                            _soundGuid = null;
                        }
                    });
                });
            }
        }

        private IEnumerator EnableDragDelayed()
        {
            yield return new WaitForSeconds(0.5f);
            _dragItem.Drag.enabled = true;
        }

        private void OnDestroy()
        {
            _rotateTweener?.Kill();
        }
    }
}
