/*
 * Reacts to the assigned UGUIDrag's begin and end events. It marks the UIController as dragging,
 * plays the drag sounds, zeroes the local rotation on pick-up and calls CheckRateUs on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TipTool : MonoBehaviour
{
    public UGUIDrag drag;
    UIController uiController;
    void Awake()
    {
        // The drag field must already be assigned in the inspector when Awake subscribes to it.
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnEndDragAction += OnEndDragAction;
    }
    void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        uiController.isDraging = true;
        Util.PlaySoundName("Drag1", 1f, 0f, (System.Action<UnityEngine.AudioClip>)null);
        transform.localEulerAngles = Vector3.zero;
    }
    public void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        MainAppUtil.Instance.CheckRateUs();
        Util.PlaySoundName("Drag2", 1f, 0f, (System.Action<UnityEngine.AudioClip>)null);
        uiController.isDraging = false;
    }
}
