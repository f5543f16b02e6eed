/*
 * Removes dragged items when they finish attaching to the AttachArea2D on the same object. Awake
 * subscribes to the attach event. Each attached item has its drag turned off and its DragParent
 * shrunk to zero over 0.5 s, then destroyed and dropped from the room save data. The parent's name
 * picks extra steps: names containing "55" or "73" swap the two "zhi" children, and "55" also
 * updates the DrawingPaper bookkeeping. OnDestroy kills every recorded tween.
 */
using MainApp.Script.Drag2D;

using MAINAPP;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using XDPaint;


namespace HotFix.Common
{
    [RequireComponent(typeof(AttachArea2D))]
    public class Garbage_43 : MonoBehaviour
    {

        private AttachArea2D _attachArea;
        /// <summary>
        /// Collects each shrink tween so OnDestroy can stop callbacks that would otherwise run
        /// after this component is gone.
        /// </summary>
        private List<Tweener> _tweeners = new List<Tweener>();
        /// <summary>
        /// Only used by the "55" branch, which edits its AllObj list and Allnumber count.
        /// </summary>
        public DrawingPaper drawing;
        private void Awake()
        {
            _attachArea = GetComponent<AttachArea2D>();

            _attachArea.OnAttachItemFinishAttachEvent += OnAttachItemFinishAttach;
        }

        private void OnAttachItemFinishAttach(AttachItem2D attachItem) 
        {
            attachItem.DragParent.Drag.enabled = false;
            // IndexOf matches anywhere in the name, so "155" or "550" also take this branch; it is
            // checked before "73".
            if (attachItem.transform.parent.name.IndexOf("55") != -1) 
            {

                attachItem.transform.parent.Find("zhi").GetChild(0).gameObject.SetActive(false);
                attachItem.transform.parent.Find("zhi").GetChild(1).gameObject.SetActive(true);
                _tweeners.Add(attachItem.DragParent.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    drawing.AllObj.Remove(attachItem.DragParent.gameObject);
                    drawing.Allnumber--;
                    Destroy(attachItem.DragParent.gameObject);
                    // Destroy is deferred to the end of the frame, so DragParent.transform can
                    // still be read here.
                    RoomSaveManager.Instance.DeleteObjectTransformData(attachItem.DragParent.transform);
                }));
            }
            else if(attachItem.transform.parent.name.IndexOf("73") != -1)
            {
                attachItem.transform.parent.Find("zhi").GetChild(0).gameObject.SetActive(false);
                attachItem.transform.parent.Find("zhi").GetChild(1).gameObject.SetActive(true);
                _tweeners.Add(attachItem.DragParent.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    Destroy(attachItem.DragParent.gameObject);
                    RoomSaveManager.Instance.DeleteObjectTransformData(attachItem.DragParent.transform);
                }));
            }
            else {
                _tweeners.Add(attachItem.DragParent.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() => { Destroy(attachItem.DragParent.gameObject);
                    RoomSaveManager.Instance.DeleteObjectTransformData(attachItem.DragParent.transform);
                }));
            }
        }
        private void OnDestroy()
        {
            for (int i = 0; i < _tweeners.Count; ++i)
            {
                var tweener = _tweeners[i];
                if (tweener == null)
                {
                   
                    continue;
                }
                tweener.Kill();
            }
        }
    }
}
