/*
 * Rotates a UI knob so it follows the pointer's angle around the knob's screen-space centre while
 * it is dragged. Drag start records the knob's current rotation and the pointer's starting angle,
 * and each drag event adds the change in angle to that rotation. A looping slide sound runs from
 * drag start until drag end.
 */
using UnityEngine;
using UnityEngine.EventSystems; // 必须导入这个引用
using UnityEngine.UI;

public class Camara : MonoBehaviour,IBeginDragHandler ,IDragHandler, IEndDragHandler
{
	private Vector2 knobPos;        // 轮盘中心点
	private RectTransform knobRT;   // 轮盘 ui
	private float rotAngle;         // 转动角度
	private float angleRecord;      // 转动角度记录
	private float clickRecord;      // 鼠标点击位置记录

	public string currentSound;

	void Start()
	{
		// The centre is computed once, with no camera, so it is the world position read as a
		// screen point; if the knob moves later this value goes stale.
		knobPos = RectTransformUtility.WorldToScreenPoint(null, transform.position);
		knobRT = GetComponent<RectTransform>();
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		angleRecord = knobRT.localEulerAngles.z;
		clickRecord = Vector2Angle(Input.mousePosition);

		Util.PlayMusic("Slide", (str) => { currentSound = str; }, 1, true);
	}

	public void OnDrag(PointerEventData eventData) // 拖拽
	{
		rotAngle = Vector2Angle(Input.mousePosition);

		// The knob turns by how far the pointer has swept since the click; e.g. knob at 30, click
		// at 90 and pointer now at 120 gives 30 + 120 - 90 = 60 degrees.
		knobRT.localEulerAngles = new Vector3(0, 0, angleRecord + rotAngle - clickRecord);
	}

	float Vector2Angle(Vector2 vector)
	{
		// Atan2 gives radians in -π..π, so the result is in -180..180 degrees, measured
		// counter-clockwise from the +x axis through the centre.
		return Mathf.Atan2(vector.y - knobPos.y, vector.x - knobPos.x) / Mathf.PI * 180;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		// The sound handle only exists if the play callback ran; clearing it prevents a second
		// stop on the next drag end.
		if (!string.IsNullOrEmpty(currentSound))
		{
			AudioManager.Instance.StopMusicByGUID(currentSound);
			currentSound = null;
		}
	}

}
