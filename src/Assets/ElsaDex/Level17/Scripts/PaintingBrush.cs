/*
 * Drives an XDPaint paint object from a dragged brush. Beginning a drag hides the mask, sends
 * brush size and color to _game, and presses paint at the screen position of the drawP child.
 * While dragging, hovering a collider named draw1 paints at that position; ending the drag
 * releases the paint and shows the mask again. brushHoverStay reads isopen and drawP to paint the
 * same way, and IsSaoMiao limits the eraser sound to once per second.
 */
using MainApp.Script.Drag2D;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP
{
    public class PaintingBrush : MonoBehaviour
    {
        public DragItem2D Item2D;
        public UGUIDrag uGUI;
        public XDPaint.PaintManager _mana;
        public PaintGame1 _game;
        public GameObject mask;
        public int _color;
        public Transform drawP;
        public bool isopen;
        public bool IsSaoMiao;

        private void Awake()
        {
            // Overwrites any Inspector value with the child named drawP, from which every paint
            // position is taken.
            drawP = transform.Find("drawP");
            Item2D.OnBeginDragEvent += Item2D_OnBeginDragEvent;
            Item2D.OnEndDragEvent += Item2D_OnEndDragEvent;
            uGUI.OnHoverColliderAction += UGUI_OnHoverColliderAction;
        }

        private void UGUI_OnHoverColliderAction(UGUIDrag arg1, Collider2D[] colls)
        {
            for (int i = 0; i < colls.Length; i++)
            {
                // Every draw1 hover paints, but only the first one while IsSaoMiao is clear plays
                // the sound; that case returns early and skips the remaining colliders.
                if (colls[i] && colls[i].transform.parent.gameObject&&colls[i].transform.name=="draw1")
                {
                    _mana.PaintObject.OnMouseButton(Camera.main.WorldToScreenPoint(drawP.position), 1);
                    if (!IsSaoMiao)
                    {
                        Util.PlaySoundName("Eraser");
                        IsSaoMiao = true;
                        StartCoroutine(bcb());
                        return;
                    }
                }
            }
        }

        private void Item2D_OnBeginDragEvent(DragItem2D obj)
        {
            isopen = true;
            uGUI.sendHoverEvent = true;
            mask.gameObject.SetActive(false);
            // Size 0.05 and the _color index are sent before the press below, so the first stroke
            // already uses them.
            _game.HandleOnBrushSizeChanged(0.05f);
            _game.HandleOnBrushUIColorChanged(_color);
            _mana.PaintObject.OnMouseDown(Camera.main.WorldToScreenPoint(drawP.position), 1);
        }

        private void Item2D_OnEndDragEvent(DragItem2D obj)
        {
            isopen = false;
            uGUI.sendHoverEvent = false;
            _mana.PaintObject.OnMouseUp(Camera.main.WorldToScreenPoint(drawP.position));
            mask.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clears IsSaoMiao one second after the sound, allowing it to play again.
        /// </summary>
        IEnumerator bcb()
        {
            yield return new WaitForSeconds(1);
            IsSaoMiao = false;
        }
    }
}
