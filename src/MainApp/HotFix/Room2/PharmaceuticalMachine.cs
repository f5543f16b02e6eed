/*
 * Turns bacteria dropped into the machine into pills. When a bacteria finishes attaching to an
 * area, it slides by that area's hide offset, waits two seconds and returns to its bob, and then
 * the pill at its list index drops from the generate point. A count of bacteria in process starts
 * the machine sound with the first one and stops it when the last one is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace HotFix.Room2
{
    public class PharmaceuticalMachine : MonoBehaviour
    {
        [SerializeField]
        private List<AttachArea2D> _attachAreas;

        [SerializeField]
        private List<Bacteria> _bacterias;

        [SerializeField]
        private List<DragItem2D> _pillPrefabs;

        [SerializeField]
        private List<Vector2> _hideOffset;

        [SerializeField]
        private Transform _pillGeneratePoint;
        
        [SerializeField]
        private string _machineSound;
        private int _currentCount;
        private string _guid;

        private void Awake()
        {
            for (int i = 0; i < _attachAreas.Count; i++)
            {
                // Copying i lets each handler keep its own area instead of sharing the loop's
                // final value.
                int index = i;
                _attachAreas[i].OnAttachItemFinishAttachEvent += (item) =>
                {
                    HandleOnAttachItemFinishAttach(_attachAreas[index],item);
                };
            }
        }

        private void HandleOnAttachItemFinishAttach(AttachArea2D attachArea, AttachItem2D attachItem)
        {
            var bacteria = attachItem.DragParent.GetComponent<Bacteria>();
            if (bacteria != null)
            {
                // Drag stays off until the pill is made, so the bacteria can't be pulled out
                // mid-process.
                bacteria.DragItem.Drag.enabled = false;
                RectTransform rectTransform = bacteria.GetComponent<RectTransform>();

                // Sound starts only at 0, so a second bacteria added while one runs (count 1 to 2)
                // shares the sound already playing.
                if (_currentCount == 0 && !string.IsNullOrEmpty(_machineSound))
                {
                    Util.PlayMusic(_machineSound, guid =>
                    {
                        _guid = guid;
                    });
                }

                _currentCount++;
          
                // _hideOffset is matched to _attachAreas by index, and _pillPrefabs to _bacterias,
                // so each pair of lists must line up.
                rectTransform.DOAnchorPos(rectTransform.anchoredPosition + _hideOffset[_attachAreas.IndexOf(attachArea)],0.5f).OnComplete(()=>
                {
                    StartCoroutine(WaitTwoSeconds(() =>
                    {
                        bacteria.BackToOrigin();
                        bacteria.DragItem.Drag.enabled = true;
                        var pill = Instantiate(_pillPrefabs[_bacterias.IndexOf(bacteria)]);
                        pill.transform.SetParent(_pillGeneratePoint);
                        pill.transform.localPosition = Vector3.zero;
                        pill.transform.localScale = Vector3.one;
                        pill.TriggerFallDownEffect(false);
                        
                        // With two in process, the first to finish takes the count from 2 to 1 and
                        // the sound plays on; the second takes it to 0 and stops it.
                        _currentCount--;

                        if (_currentCount == 0 && !string.IsNullOrEmpty(_guid))
                        {
                            AudioManager.Instance.StopMusicByGUID(_guid);
                        }
                    } ));
                });
            }
        }

        private IEnumerator WaitTwoSeconds(Action callback)
        {
            yield return new WaitForSeconds(2);
            callback?.Invoke();
        }
    }
}
