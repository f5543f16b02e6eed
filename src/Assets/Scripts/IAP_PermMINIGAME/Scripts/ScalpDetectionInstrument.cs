/*
 * While hovering a head area, shows the has-scalp visual if the area lacks a HeadWashTag, and the
 * no-scalp visual if it has one. Only the last entered area is tracked.
 */
using UnityEngine;
using MainApp.Script.Drag2D;
using UnityEngine.UI;

namespace MainApp
{
    public class ScalpDetectionInstrument : MonoBehaviour
    {
        [SerializeField] private HoverItem2D        _hoverItem2D;
        [SerializeField] private GameObject         _hasScalpVisual;
        [SerializeField] private GameObject         _noScalpVisual;

        private HoverArea2D                         _currentHeadArea;

        private void Awake()
        {
            _hoverItem2D.OnHoverEnterEvent += HandleOnHoverEnter;
            _hoverItem2D.OnHoverExitEvent += HandleOnHoverExit;
        }

        private void HandleOnHoverExit(HoverArea2D headArea)
        {
            // Guard for overlapping areas: leaving an area entered earlier leaves the newer area's
            // readout alone.
            if(_currentHeadArea == headArea)
            {
                _currentHeadArea = null;
                _hasScalpVisual.SetActive(false);
                _noScalpVisual.SetActive(false);
            }
        }

        private void HandleOnHoverEnter(HoverArea2D headArea)
        {
            _currentHeadArea = headArea;
            HeadWashTag headWashTag = headArea.GetComponent<HeadWashTag>();
            _hasScalpVisual.SetActive(headWashTag == null);
            _noScalpVisual.SetActive(headWashTag != null);
        }
    }
}
