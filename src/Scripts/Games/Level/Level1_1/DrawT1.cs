/*
 * Acts as a coloured pencil tool that paints through the paint manager at the screen position of a
 * child point named "drawP". Drag start hides the mask, sets a small brush and the colour at index
 * _color, then presses the paint object. While the tool hovers a collider named "draw1", each
 * hover event continues the stroke, and drag end releases it and shows the mask again. The pencil
 * sound is limited to once per second.
 */
using UnityEngine;
using XDPaint;
using XDPaint.Tools.Raycast;
using UnityEngine.EventSystems;
using System.Collections;

public class DrawT1 : DragToolLevel11
{	
	public PaintManager _mana;
	public PaintGame1 _game;
	public GameObject mask;

	/// <summary>
	/// Index into the colour list, passed on through PaintGame1 to PaintBrush.SetPaintBrushColor.
	/// </summary>
	public int _color;

	private Transform drawP;

	/// <summary>
	/// Set while the one-second sound cooldown runs.
	/// </summary>
	private bool IsSaoMiao = false;

	private void OnEnable()
	{
		// The child must be named "drawP", or the drag handlers below fail.
		drawP = transform.Find("drawP");
	}

	private void Update()
	{
		
	}

 	
	public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
	{
		base.OnBeginDragAction(aDrag, eventData);
		
		mask.gameObject.SetActive(false);

		// A size above zero makes PaintGame1 treat this as drawing, not erasing.
		_game.HandleOnBrushSizeChanged(0.05f);
		_game.HandleOnBrushUIColorChanged(_color);
		_mana.PaintObject.OnMouseDown(Camera.main.WorldToScreenPoint(drawP.position), 1, (Triangle)null);

	}

	public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
	{
		base.OnHoverColliderAction(aDrag, colls);
		for (int ball = 0; ball < colls.Length; ball++)
		{
			if (colls[ball] && colls[ball].transform.parent.gameObject && colls[ball].transform.name == "draw1"){
				_mana.PaintObject.OnMouseButton(Camera.main.WorldToScreenPoint(drawP.position), 1, (Triangle)null);

				if (!IsSaoMiao)
				{
					Util.PlaySoundName("pencil-lines");
					IsSaoMiao = true;
					StartCoroutine(DelayPlaySoundctoion());
					// Returning ends the loop on the first match that starts the sound; during the
					// cooldown the loop goes on and may paint once more for each further match.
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

	private IEnumerator DelayPlaySoundctoion()
	{
		// Clears the flag after one second so the next hover can play the sound again.
		yield return new WaitForSeconds(1);
		IsSaoMiao = false;
	}

}
