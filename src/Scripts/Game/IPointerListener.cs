// The project's pointer-down listener component (written from its callers ClickBtnHK, BaseClickBtn, ClickButton): tells OnDown when the pointer goes down on its object.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class IPointerListener : MonoBehaviour, IPointerDownHandler
{
    public event Action<GameObject, PointerEventData> OnDown;

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDown?.Invoke(gameObject, eventData);
    }
}
