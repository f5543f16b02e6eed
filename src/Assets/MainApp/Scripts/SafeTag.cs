/*
 * Marks an item as safe or unsafe through the public IsSafe flag. The inspection machine, the
 * security gate and the unsafe-item checker read this flag, and a Suitcase rewrites it from its
 * contents.
 */
using System.Collections.Generic;
using HotFix.Common;
using UnityEngine;

namespace MainApp
{
    [RequireComponent(typeof(Script.Drag2D.HoverItem2D))]
    public class SafeTag : MonoBehaviour
    {
        public bool IsSafe;

        /// <summary>
        /// Editor context-menu helper: puts the hover item on layers 1 and 2, pins the rect to its
        /// parent's bottom centre with a bottom-centre pivot at zero offset, and makes an attached
        /// BoxCollider2D as wide as the rect while keeping its height.
        /// </summary>
        [ContextMenu("SetColliderBound")]
        private void SetColliderBound()
        {
            var hover = GetComponent<Script.Drag2D.HoverItem2D>();
            hover.SetLayer(new List<int>() { 1, 2 });
            GetComponent<Script.Drag2D.HoverItem2D>().Init_Edt();
            GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0);
            GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0);
            GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0);
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            var collider = GetComponent<BoxCollider2D>();
            if (collider != null)
            {
                var size = GetComponent<RectTransform>().sizeDelta;
                collider.size = new Vector2(size.x, collider.size.y);
            }
        }
    }
}
