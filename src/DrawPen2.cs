/*
 * Works like DrawPen1 but sets brush size to 0 with no color change, and plays a short one-shot
 * "Eraser" sound instead of a looping one. Strokes follow the screen position of the child
 * "drawP", continue only while over a collider named "draw1", and the mask stays hidden for the
 * duration of the drag.
 */
using UnityEngine;
using XDPaint;
using System.Collections;
using UnityEngine.EventSystems;
using XDPaint.Core;
using XDPaint.Tools;
using XDPaint.Tools.Raycast;

public class DrawPen2 : DragToolLevel38
{
    public PaintManager _mana;
    public PaintGame1 _game;
    public GameObject mask;
    private Transform drawP;
    private bool IsSaoMiao;

    void Start()
    {
        // Looked up once in Start, unlike DrawPen1, which repeats the lookup on each enable.
        drawP = transform.Find("drawP");
    }

    void Update()
    {
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        base.OnBeginDragAction(aDrag, eventData);
        mask.gameObject.SetActive(false);
        _game.HandleOnBrushSizeChanged(0);
   
        _mana.PaintObject.OnMouseDown(Camera.main.WorldToScreenPoint(drawP.position), 1, null);
       
    }

    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        base.OnHoverColliderAction(aDrag, colls);
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (colls[i].transform.name == "draw1")
                {
                    _mana.PaintObject.OnMouseButton(Camera.main.WorldToScreenPoint(drawP.position), 1, null);
                    // The flag limits the sound to one start per second while the stroke keeps
                    // painting on each hover call.
                    if (!IsSaoMiao)
                    {
                        Util.PlaySoundName("Eraser", 1f, 0f, null);
                        IsSaoMiao = true;
                        StartCoroutine(ResetEraserSoundFlag());
                        // Stops the loop after starting the sound, so other matching colliders in
                        // this call are skipped.
                        return;
                    }
                   
                }
               
            }
        }
    }
    
    IEnumerator ResetEraserSoundFlag()
    {
        yield return new WaitForSeconds(1);
        IsSaoMiao = false;
    }

    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        base.OnEndDragAction(aDrag, eventData);
        _mana.PaintObject.OnMouseUp(Camera.main.WorldToScreenPoint(drawP.position));
        // No sound is stopped here; the one-shot clip and the one-second timer are left to finish
        // on their own.
        mask.gameObject.SetActive(true);


    }
}
