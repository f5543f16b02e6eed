// The project's transform helpers (from the GameKit library, written from their callers): set one coordinate or one side of a rect.
using UnityEngine;

public static class TransformExtension
{
    public static void SetLocalPosX(this Transform t, float x) { var p = t.localPosition; p.x = x; t.localPosition = p; }
    public static void SetLocalPosY(this Transform t, float y) { var p = t.localPosition; p.y = y; t.localPosition = p; }
    public static void SetPosX(this Transform t, float x) { var p = t.position; p.x = x; t.position = p; }
    public static void SetPosY(this Transform t, float y) { var p = t.position; p.y = y; t.position = p; }
    public static void SetAnchoredPosX(this RectTransform t, float x) { var p = t.anchoredPosition; p.x = x; t.anchoredPosition = p; }
    public static void SetWidth(this RectTransform t, float width) { t.sizeDelta = new Vector2(width, t.sizeDelta.y); }
    public static void SetHeight(this RectTransform t, float height) { t.sizeDelta = new Vector2(t.sizeDelta.x, height); }
}
