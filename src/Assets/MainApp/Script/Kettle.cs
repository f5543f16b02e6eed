/*
 * Kettle that pours into a cola cup once it has been dropped onto an attach area. When the attach
 * finishes, a coroutine locks both items and tints and fills the cup. The kettle tilts and shows
 * the water stream for one second with a looping sound. It then restores the kettle, unlocks both
 * items and drops the kettle off the area with the fall-down effect.
 */
using HotFix.Common;
using System.Collections;
using System.Collections.Generic;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using AttachArea2D = MainApp.Script.Drag2D.AttachArea2D;
using AttachInteract = MainApp.Script.Drag2D.AttachArea2D.AttachInteract;
using AttachItem2D = MainApp.Script.Drag2D.AttachItem2D;
using DragItem2D = MainApp.Script.Drag2D.DragItem2D;

namespace MainApp
{
    public class Kettle : MonoBehaviour
    {
        [SerializeField] private DragItem2D _dragItem2D;
        [SerializeField] private Color _waterColor;
        [SerializeField] private GameObject _water;
        [SerializeField] private string _waterSound;

        private void Awake()
        {
            _dragItem2D.OnAttachFinishedEvent += HandleOnAttachFinished;
        }

        private void HandleOnAttachFinished(int layerMask, DragItem2D item, AttachArea2D attachArea2D)
        {
            StartCoroutine(AddWaterCoroutine());
        }

        private IEnumerator AddWaterCoroutine()
        {
            // The cup is expected on the parent of the area the kettle attached to. If there is no
            // `ColaCup` there, nothing happens and the kettle stays attached.
            var colaCup = _dragItem2D.AttachItem.AttachedArea.transform.parent.GetComponent<ColaCup>();
            if (colaCup != null)
            {
                colaCup.ToggleDrag(false);
                _dragItem2D.Drag.enabled = false;
                colaCup.SetWaterColor(_waterColor);
                string guid = null;
                if(!string.IsNullOrEmpty(_waterSound))
                {
                    // The guid arrives through the callback. The looping sound is stopped later
                    // only if a guid has been stored by then.
                    Util.PlayMusic(_waterSound, m_guid => { guid = m_guid; }, loop:true);
                }
                    
                colaCup.AddWater();
                _water.SetActive(true);
                // The -45 degree tilt is held for 1 second, matching the 1 second fill tween in
                // `ColaCup.AddWater`.
                this.transform.transform.eulerAngles = new Vector3(0, 0, -45);
                yield return new WaitForSeconds(1f);
                if(!string.IsNullOrEmpty(guid))
                {
                    AudioManager.Instance.StopMusicByGUID(guid);
                }
                this.transform.transform.eulerAngles = new Vector3(0, 0, 0);
                _water.SetActive(false);
                colaCup.ToggleDrag(true);
                _dragItem2D.Drag.enabled = true;
                if (InputManager.Instance != null)
                {
                    // Reparenting to the input manager's release node detaches the kettle from the
                    // cup before it falls away.
                    transform.SetParent(InputManager.Instance.ReleaseParentNode);
                }
                _dragItem2D.TriggerFallDownEffect(false);
            }
        }
    }
}
