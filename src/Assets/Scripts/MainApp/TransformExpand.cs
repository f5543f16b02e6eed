/*
 * Extension methods that replace one component of a Transform's local position, world position or
 * local scale, or of a RectTransform's anchored position or size delta, and keep the other
 * components.
 */
using UnityEngine;

public static class TransformExpand
{
    public static void Set_LocalPosX(this Transform t, float newX)
    {
        // Transform properties return Vector3 copies, so the whole vector is rebuilt and assigned;
        // setting a component on the returned copy would not change the transform.
        t.localPosition = new Vector3(newX, t.localPosition.y, t.localPosition.z);
    }

    public static void Set_LocalPosY(this Transform t, float newY)
    {
        t.localPosition = new Vector3(t.localPosition.x, newY, t.localPosition.z);
    }

    public static void Set_LocalPosZ(this Transform t, float newZ)
    {
        t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, newZ);
    }

    public static void Set_PosX(this Transform t, float newX)
    {
        // Works in world space, so the resulting local position depends on the parent's transform.
        t.position = new Vector3(newX, t.position.y, t.position.z);
    }

    public static void Set_PosY(this Transform t, float newY)
    {
        t.position = new Vector3(t.position.x, newY, t.position.z);
    }

    public static void Set_PosZ(this Transform t, float newZ)
    {
        t.position = new Vector3(t.position.x, t.position.y, newZ);
    }

    public static void Set_LocalScaleX(this Transform t, float newX)
    {
        t.localScale = new Vector3(newX, t.localScale.y, t.localScale.z);
    }

    public static void Set_LocalScaleY(this Transform t, float newY)
    {
        t.localScale = new Vector3(t.localScale.x, newY, t.localScale.z);
    }

    public static void Set_LocalScaleZ(this Transform t, float newZ)
    {
        t.localScale = new Vector3(t.localScale.x, t.localScale.y, newZ);
    }

    public static void Set_AnchoredPosX(this RectTransform t, float newX)
    {
        // anchoredPosition is the pivot's offset from the anchors, so the result depends on the
        // anchor setup.
        t.anchoredPosition = new Vector2(newX, t.anchoredPosition.y);
    }

    public static void Set_AnchoredPosY(this RectTransform t, float newY)
    {
        t.anchoredPosition = new Vector2(t.anchoredPosition.x, newY);
    }
    public static void Set_Width(this RectTransform t, float newX)
    {
        // sizeDelta is the size minus the anchor span, so it equals the width only when both
        // anchors share the same x; with stretched anchors this sets extra width.
        t.sizeDelta = new Vector2(newX, t.sizeDelta.y);
    }

    public static void Set_Height(this RectTransform t, float newY)
    {
        t.sizeDelta = new Vector2(t.sizeDelta.x, newY);
    }
}
