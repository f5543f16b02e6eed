/*
 * Drags an eraser-style tool whose "drawP" child marks where a stroke on the PaintManager's paint
 * object begins, continues over any "draw1" collider, and ends. Unlike the pen tools it uses a 0.5
 * brush size and the inspector-set _color index. Its "Eraser" sound replays at most once per
 * second of hovering.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using UnityEngine;
using UnityEngine.EventSystems;
using XDPaint.Controllers;
using XDPaint;
using XDPaint.Core;

public class DrawT11 : DragToolLevel17
{
    public PaintManager _mana;
    public PaintGame1 _game;
    public GameObject mask;
    public int _color = 0;
    private Transform drawP;
    private bool IsSaoMiao = false;
    void OnEnable()
    {
        // drawP is found again on every enable; all three drag handlers convert its position to
        // screen space with the main camera.
        drawP = transform.Find("drawP");
    }

    void Update()
    {

    }
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        base.OnBeginDragAction(aDrag, eventData);
        mask.gameObject.SetActive(false);
        _game.HandleOnBrushSizeChanged(0.5f);
        // The color comes from the _color field rather than the object's name, so each instance
        // keeps the index it was given.
        _game.HandleOnBrushUIColorChanged(_color);
        _mana.PaintObject.OnMouseDown(Camera.main.WorldToScreenPoint(drawP.position), 1, null);
    }
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        base.OnHoverColliderAction(aDrag, colls);
        for (int i = 0; i < colls.Length; i++)
        {
            // Hovering adds a stroke point for each collider named draw1, and returns after the
            // first match that starts the sound.
            if (colls[i] && colls[i].transform.parent.gameObject && colls[i].transform.name == "draw1")
            {
                _mana.PaintObject.OnMouseButton(Camera.main.WorldToScreenPoint(drawP.position), 1, null);
                if (!IsSaoMiao) {
                    Util.PlaySoundName("Eraser");
                    IsSaoMiao = true;
                    StartCoroutine(ResetSoundFlag());
                    return;
                }
            }
        }
    }

    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        base.OnEndDragAction(aDrag, eventData);
        _mana.PaintObject.OnMouseUp(Camera.main.WorldToScreenPoint(drawP.position));
        mask.gameObject.SetActive(true);
    }
    IEnumerator ResetSoundFlag()
    {
        yield return new WaitForSeconds(1);
        IsSaoMiao = false;
    }
}
