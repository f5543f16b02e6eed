/*
 * Drags a UI element sideways inside a container rectangle, keeping the grab point under the
 * pointer and clamping to the container's edges. Start caches the RectTransform, which drag start
 * needs to find the grab offset and work out the bounds for this drag. Each drag event then moves
 * the element to the clamped pointer position. A slide-whistle sound loops from drag start until
 * drag end.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Camara1 : MonoBehaviour,IDragHandler, IBeginDragHandler, IEndDragHandler
{
	private RectTransform rectTransform;
	private Vector3 offset = Vector3.zero;

	/// <summary>
	/// Bounding area; the element's edges are kept inside its rectangle.
	/// </summary>
	public RectTransform container;

	/// <summary>
	/// Limits for the element's pivot position, not its edges, so the whole element stays inside
	/// the container.
	/// </summary>
	private float minX;
	private float maxX;
	private float minY;
	private float maxY;

	public string currentSound;

	public void OnBeginDrag(PointerEventData eventData)
	{
		Vector3 pos;
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, eventData.enterEventCamera, out pos))
		{
			// Offset from the pointer's hit point to the pivot, so the element does not jump to
			// centre on the pointer.
			offset = rectTransform.position - pos;
			// Bounds are recomputed at every drag start, so the current container position and
			// size are used.
			SetDragRange();
		}

		Util.PlayMusic("cartoon-slide-whistle-up-fast-01", (str) => { currentSound = str; }, 1, true);
	}

	public void OnDrag(PointerEventData eventData)
	{
		Vector3 position;
		RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, eventData.enterEventCamera, out position);

		Vector3 processedPos = DragRangeLimit(position + offset);

		// Only the clamped x is applied; y and z keep their current values, so the movement is
		// horizontal only.
		rectTransform.position = new Vector3(processedPos.x, rectTransform.position.y, rectTransform.position.z);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
	}

	private void Start()
	{
		rectTransform = GetComponent<RectTransform>();
	}

	private void Update()
	{
		
	}

	void SetDragRange()
	{
		// Example: container at x 0, pivot 0.5, width 400, and element width 100, pivot 0.5, give
		// minX = 0 - 200 + 50 = -150 and maxX = 0 + 200 - 50 = 150.
		minX = container.position.x - container.pivot.x * container.rect.width + rectTransform.rect.width * rectTransform.pivot.x;
		maxX = container.position.x + (1 - container.pivot.x) * container.rect.width - rectTransform.rect.width * (1 - rectTransform.pivot.x);

		minY = container.position.y - container.pivot.y * container.rect.height + rectTransform.rect.height * rectTransform.pivot.y;
		maxY = container.position.y + (1 - container.pivot.y) * container.rect.height - rectTransform.rect.height * (1 - rectTransform.pivot.y);
	}

	Vector3 DragRangeLimit(Vector3 pos)
	{
		pos.x = Mathf.Clamp(pos.x, minX, maxX);
		pos.y = Mathf.Clamp(pos.y, minY, maxY);

		return pos;
	}
}
