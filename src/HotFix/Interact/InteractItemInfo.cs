/*
 * Attaches an item ID and index to a GameObject as plain public fields.
 */
using UnityEngine;

namespace HotFix.Interact
{
    public class InteractItemInfo : MonoBehaviour
    {
        public int ItemId;
        public int ItemIndex;
    }
}
