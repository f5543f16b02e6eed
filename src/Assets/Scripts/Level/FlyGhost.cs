/*
 * Makes an object drift sideways by 2 local units each frame, turning back at x = ±3300. Dragging
 * it with UGUIDrag pauses the drift until the drag ends.
 */
using UnityEngine;

public class FlyGhost : MonoBehaviour
{
    public bool isStartLeft = true;
    public bool isNeedTurnOver;

    Vector3 speed = new Vector3(-2, 0, 0);
    UGUIDrag drag;

    bool isMove;
    // Start is called before the first frame update
    void Start()
    {
        drag = transform.GetComponent<UGUIDrag>();
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnEndDragAction += OnEndDragAction;

        // The default speed is leftward (-2), so starting on the left reverses it to +2.
        if (isStartLeft)
        {
            speed = new Vector3(2, 0, 0);
        }

        isMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(isMove)
        {
            // Past +3300 the object heads left, and below -3300 it heads right. With
            // isNeedTurnOver it mirrors its x scale, and whether the flip is +1 or -1 depends on
            // isStartLeft, so the sprite faces its direction of travel.
            if (transform.localPosition.x > 3300)
            {
                speed = new Vector3(-2, 0, 0);
                if (isNeedTurnOver)
                {
                    if (isStartLeft)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                }
            }
            else if (transform.localPosition.x < -3300)
            {
                speed = new Vector3(2, 0, 0);

                if (isNeedTurnOver)
                {
                    if (isStartLeft)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                }
            }

            transform.localPosition += speed;
        }
    }

    /// <summary>
    /// Grabbing the object stops its drift and releasing it resumes it, both with a sound.
    /// </summary>
    void OnPrevBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        Util.PlaySoundName("Drag1");

        isMove = false;
    }

    void OnEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        Util.PlaySoundName("Drag2");
        isMove = true;
    }
}
