/*
 * Turns a UI knob around its center as the pointer drags, keeping the knob's angle relative to
 * where the drag began so it never snaps to the pointer. OnBeginDrag records both starting angles
 * and starts a looping slide sound, OnDrag applies the pointer's angular change, and OnEndDrag
 * stops the sound by its stored id.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 扬声器转动
/// </summary>
public class Camara2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Read once in Start with a null camera, so pointer angles are measured from where the knob
    /// sat at that moment.
    /// </summary>
    private Vector2 knobPos;  //旋钮位置
    private RectTransform knobRT;
    private float rotAngle;  //旋转角度
    private float angleRecord;  //记录旋钮旋转角度
    private float clickRecord;  //记录手指点击点
    public string currentSound;

    void Start()
    {
        knobPos = RectTransformUtility.WorldToScreenPoint(null, this.transform.position);
        knobRT = GetComponent<RectTransform>();
    }

    /// <summary>
    /// 开始拖动旋钮
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        angleRecord = knobRT.localEulerAngles.z;
        clickRecord = Vector2Angle(Input.mousePosition);
        Util.PlayMusic("Slide", (str) =>
        {
            currentSound = str;

        }, 1, true);
    }


    /// <summary>
    /// 拖动中
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        rotAngle = Vector2Angle(Input.mousePosition);
        // Example: knob at 30, pointer starts above the knob (90) and moves to its right (0): 30 +
        // 0 - 90 = -60, a clockwise turn. When Atan2 jumps from 180 to -180 the sum shifts by 360,
        // which is the same orientation.
        knobRT.localEulerAngles = new Vector3(0, 0, angleRecord + rotAngle - clickRecord);  //只能绕z轴旋转

    }


    /// <summary>
    /// 结束拖动旋钮
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }

    /// <summary>
    /// 旋钮中心到指定点的向量与水平轴的夹角（角度）
    /// </summary>
    private float Vector2Angle(Vector2 vector)  //求出向量与水平轴方向的夹角
    {
        //      4 \    ↑    / 1
        //         \   |   /
        //          \  |  /
        //     ---------|---------→
        //          /  |  \
        //         /   |   \
        //      3 /    |    \ 2
        return Mathf.Atan2(vector.y - knobPos.y, vector.x - knobPos.x) / Mathf.PI * 180;
    }
}
