/*
 * Each frame copies the local position of the sibling named Content onto this object, so it moves
 * with that scrolled content.
 */
using UnityEngine;
using DG.Tweening;

public class BgFillDebug : MonoBehaviour
{
    private RectTransform mScrollContent;

    private void Start()
    {
        this.mScrollContent = this.transform.parent.Find("Content")
            .GetComponent<RectTransform>();
    }

    private void Update()
    {
        this.transform.localPosition = this.mScrollContent.localPosition;
    }
}
