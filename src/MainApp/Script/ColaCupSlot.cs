/*
 * Cup-filling slot. When an item attaches to `_attachArea2D` and its drag parent holds a
 * `ColaCup`, the slot shows its water stream, tints and fills the cup, and loops `_sound` for one
 * second. It then stops the sound and hides the stream.
 */
using System.Collections;
using MainApp.Script.Drag2D;
using UnityEngine;
using AttachArea2D = MainApp.Script.Drag2D.AttachArea2D;

namespace MainApp
{
    public class ColaCupSlot : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _attachArea2D;
        [SerializeField] private Color _waterColor;
        [SerializeField] private GameObject _water;
        [SerializeField] private string _sound;
        
        private void Awake()
        {
            _attachArea2D.OnAttachItemEvent += HandleOnAttachItem;
        }

        private void HandleOnAttachItem(Transform item)
        {
            StartCoroutine(AddWater(item));
        }

        IEnumerator AddWater(Transform item)
        {
            // The attached transform is expected to carry an `AttachItem2D`; the cup is found on
            // that item's drag parent.
            var cup = item.GetComponent<AttachItem2D>().DragParent.GetComponent<ColaCup>();
            if (cup != null)
            {
                _water.SetActive(true);
                cup.SetWaterColor(_waterColor);
                cup.AddWater();
                string sGuid = null;
                Util.PlayMusic(_sound,(guid =>
                {
                    sGuid = guid;
                } ), loop:true);
                // The 1 second wait matches the fill duration in `ColaCup.AddWater`. The sound is
                // stopped only if its guid has arrived through the callback by then.
                yield return new WaitForSeconds(1);
                if (!string.IsNullOrEmpty(sGuid))
                {
                    AudioManager.Instance.StopMusicByGUID(sGuid);
                }
                _water.SetActive(false);
            }
        }
    }
}
