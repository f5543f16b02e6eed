/*
 * A PaintingBrush driven by dragging: drag start and end press and release a pointer on
 * PaintObject at the screen position of the drawP child. While dragging, hover callbacks over
 * colliders named draw1 send held-button events and play a pencil sound at most once per second.
 */
using MainApp.Script.Drag2D;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP
{
    public class WhiteboardEraser : PaintingBrush
    {
        private void Awake()
        {
            // drawP must be a direct child named drawP. Its world position, converted to screen
            // space with Camera.main, is the pointer position for every paint call.
            drawP = transform.Find("drawP");
            Item2D.OnBeginDragEvent +=Item2D_OnBeginDragEvent;
            Item2D.OnEndDragEvent += Item2D_OnEndDragEvent;
            uGUI.OnHoverColliderAction += UGUI_OnHoverColliderAction;
        }

        private void UGUI_OnHoverColliderAction(UGUIDrag arg1, Collider2D[] colls)
        {
            for (int i = 0; i < colls.Length; i++)
            {
                // Every collider named draw1 sends a held-button event at drawP. The first one
                // found while no sound cooldown runs also plays the sound, starts the one-second
                // cooldown and ends the loop.
                if (colls[i] && colls[i].transform.parent.gameObject && colls[i].transform.name == "draw1")
                {
                    _mana.PaintObject.OnMouseButton(Camera.main.WorldToScreenPoint(drawP.position), 1,null);

                    if (!IsSaoMiao)
                    {
                        Util.PlaySoundName("pencil-lines");
                        IsSaoMiao = true;
                        StartCoroutine(bci());
                        return;
                    } 
                }
            }
        }

        /// <summary>
        /// Turns on hover events, hides the mask, calls HandleOnBrushSizeChanged(0) and presses the
        /// pointer at drawP; drag end reverses these and releases the pointer.
        /// </summary>
        private void Item2D_OnBeginDragEvent(DragItem2D obj)
        {
            isopen = true;
            uGUI.sendHoverEvent = true;
            mask.gameObject.SetActive(false);

            _game.HandleOnBrushSizeChanged(0);

            _mana.PaintObject.OnMouseDown(Camera.main.WorldToScreenPoint(drawP.position), 1, null);
        }

        private void Item2D_OnEndDragEvent(DragItem2D obj)
        {
            isopen = false;
            uGUI.sendHoverEvent = false;
            _mana.PaintObject.OnMouseUp(Camera.main.WorldToScreenPoint(drawP.position));

            mask.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clears IsSaoMiao after one second, which limits the sound to once per second.
        /// </summary>
        IEnumerator bci()
        {
            yield return new WaitForSeconds(1);
            IsSaoMiao = false;
        }
    }
}
