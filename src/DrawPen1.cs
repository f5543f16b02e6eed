/*
 * A draggable pen that paints through the shared PaintManager at the position of its child "drawP"
 * rather than at the pointer. Starting a drag hides the mask, sets brush size and color on the
 * game and presses down. Hovering a collider named "draw1" continues the stroke and starts a
 * looping marker sound once. Ending the drag releases the stroke, shows the mask again and stops
 * the sound.
 */
using UnityEngine;
using XDPaint;
using System.Collections;
using UnityEngine.EventSystems;
using XDPaint.Core;
using XDPaint.Tools;
using XDPaint.Tools.Raycast;

public class DrawPen1 : DragToolLevel38
{
    public PaintManager _mana;
    public PaintGame1 _game;
    public GameObject mask;
    public int _color;
    /// <summary>
    /// Child named "drawP"; its world position, converted to screen space, is the point every paint
    /// call uses; it is looked up again on each enable.
    /// </summary>
    private Transform drawP;
    /// <summary>
    /// True while the marker sound is playing, so repeated hover calls don't start it again;
    /// cleared by the timer coroutine or by drag end.
    /// </summary>
    private bool IsSaoMiao;
    public string currentSound;

    void OnEnable()
    {
        drawP = transform.Find("drawP");
    }

    void Update()
    {
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        base.OnBeginDragAction(aDrag, eventData);
        mask.gameObject.SetActive(false);
        _game.HandleOnBrushSizeChanged(.05f);
        _game.HandleOnBrushUIColorChanged(_color);
     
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
                    // Runs for each collider named draw1 in this hover call, so the stroke only
                    // continues while the tip is over that area.
                    _mana.PaintObject.OnMouseButton(Camera.main.WorldToScreenPoint(drawP.position), 1, null);
                    if (!IsSaoMiao)
                    {
                        // The callback stores the identifier of the started sound, which the later
                        // stop calls need.
                        Util.PlayMusic("marker-2",((v) =>{
                            currentSound =v;
                        }), 1f, true);
                        IsSaoMiao = true;
                        StartCoroutine(StopMarkerSoundAfterDelay());
                        // Leaves the loop once the sound has just started, so remaining colliders
                        // in this call are not painted.
                        return;
                    }
                   
                }
               
            }
        }
    }
    
    /// <summary>
    /// Stops the marker sound after 11 seconds even if the drag goes on, and clears the flag so the
    /// next hover over draw1 starts it again.
    /// </summary>
    IEnumerator StopMarkerSoundAfterDelay()
    {
        yield return new WaitForSeconds(11);
        IsSaoMiao = false;
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }

    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        base.OnEndDragAction(aDrag, eventData);
        _mana.PaintObject.OnMouseUp(Camera.main.WorldToScreenPoint(drawP.position));
        mask.gameObject.SetActive(true);
        // Stops only if an identifier was recorded; clearing it keeps the coroutine from stopping
        // the same sound again.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        IsSaoMiao = false;
    }
}
