/*
 * When a character attaches to the check area, the bed shows the light and panel and resets every
 * touch point so that each can be tapped again. When that character is next dragged, the handler
 * unsubscribes itself and hides the light and panel.
 */
using System.Collections.Generic;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;
namespace MAINAPP.ElsaDex.Level36.Scripts
{
    public class NMRBed : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _characterCheckArea;
        [SerializeField] private GameObject _light;
        [SerializeField] private GameObject _panel;
        [SerializeField] private List<TouchPoint> _touchPoints;
        
        private void Awake()
        {
            _characterCheckArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }
        
        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            // Items without a CharacterController are ignored, so only characters turn the bed on.
            if (obj.DragParent.GetComponent<CharacterController>() == null) return;
            
            obj.DragParent.OnBeginDragEvent += HandleOnBeginDragEvent;
            _light.SetActive(true);
            _panel.SetActive(true);
            foreach (var touchPoint in _touchPoints)
                touchPoint.ResetState();
        }

        private void HandleOnBeginDragEvent(DragItem2D obj)
        {
            obj.OnBeginDragEvent -= HandleOnBeginDragEvent;
            _light.SetActive(false);
            _panel.SetActive(false);
        }
        
    }
}
