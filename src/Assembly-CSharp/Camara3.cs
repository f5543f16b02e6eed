/*
 * Rotates a UI element about its z axis by vertical pointer drags, clamping the result to the arc
 * from -50 to 62 degrees, and plays the slide sound in short bursts while dragging. Each OnDrag
 * step turns the element by the vertical movement since the previous step. The side of local x =
 * 45 on which the previous pointer point falls decides the direction. The first drag step starts a
 * looping sound and a coroutine that stops it 0.2 s later and clears IsSound, so the next step
 * starts it again; OnEndDrag stops any sound still playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 城市门转动
/// </summary>
public class Camara3 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private float _rotationFactor = 1;  //旋转系数 
    private bool _isRotating;  
    private Vector2 _dragStartPosition;  
    public string currentSound;
    private bool IsSound;
    public RectTransform canvasRectTransform;

    public void OnBeginDrag(PointerEventData eventData)
    {
        _isRotating = true;
        _dragStartPosition = eventData.position;
        canvasRectTransform = GameObject.Find("GameUI").GetComponent<RectTransform>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (_isRotating)
        {    
            // This is the change since the previous drag event, not since the drag began, because
            // _dragStartPosition is moved to the current position after each step.
            Vector2 offset = eventData.position - _dragStartPosition;
            Vector3 dragWorldPoint = Camera.main.ScreenToWorldPoint(_dragStartPosition);  //世界坐标        
            Vector3 objLocalPos = transform.InverseTransformPoint(dragWorldPoint);  //把世界坐标转到当前物体下的
            // Upward drags turn counterclockwise right of local x = 45 and clockwise left of it; a
            // point exactly at 45 gives no turn.
            if (objLocalPos.x > 45)  
            {
                transform.Rotate(Vector3.forward, offset.y * _rotationFactor);
            }
            else if (objLocalPos.x < 45)
            {
                transform.Rotate(Vector3.forward, -offset.y * _rotationFactor);
            }
            _dragStartPosition = eventData.position;

            // localEulerAngles.z reads back in 0..360, so values between 62 and 90 snap to 62, and
            // values between 90 and 310 snap to -50 (stored as 310), leaving the arc 0..62 plus
            // 310..360.
            if (transform.localEulerAngles.z > 0 && transform.localEulerAngles.z > 62 && transform.localEulerAngles.z < 90)
            {
                transform.localEulerAngles = new Vector3(0, 0, 62);
            }
            if (transform.localEulerAngles.z > 0 && transform.localEulerAngles.z < 310 && transform.localEulerAngles.z > 90)
            {
                transform.localEulerAngles = new Vector3(0, 0, -50);
            }
            if (transform.localEulerAngles.z < 0 && transform.localEulerAngles.z < -50)
            {
                transform.localEulerAngles = new Vector3(0, 0, -50);
            }
        }

        if (!IsSound)
        {
            IsSound = true;           
            Util.PlayMusic("Slide", (str) =>
            {
                currentSound = str;

            }, 1, true);
            StartCoroutine(DelayStopSound());
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _isRotating = false;
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }

    IEnumerator DelayStopSound()
    {        
        yield return new WaitForSeconds(.2f);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        IsSound = false;
    }
}  
