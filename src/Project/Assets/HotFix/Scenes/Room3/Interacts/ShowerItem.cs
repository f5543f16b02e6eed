/*
 * When the hovering item enters a hover area, makes sure that area has a ShowerEffectPlayer and
 * turns its effect on. An existing player found in the area or its children is reused. Otherwise
 * the prefab is instantiated under the area with its local transform reset and IsOn set.
 */
using MainApp.Script.Drag2D;
using UnityEngine;

namespace HotFix.Room3
{
    public class ShowerItem : MonoBehaviour
    {
        [SerializeField] private HoverItem2D _hoverItem;
        [SerializeField] private ShowerEffectPlayer _showerEffectPlayer;

        private void Awake()
        {
            _hoverItem.OnHoverEnterEvent += HandleOnHoverEnterEvent;
        }

        private void HandleOnHoverEnterEvent(HoverArea2D obj)
        {
            var cc = obj.GetComponentInChildren<ShowerEffectPlayer>();
            if (cc == null)
            {
                cc = Instantiate(_showerEffectPlayer, obj.transform);
                cc.transform.localPosition = Vector3.zero;
                cc.transform.localRotation = Quaternion.identity;
                cc.transform.localScale = Vector3.one;
                cc.IsOn = true;
            }

            cc.ToggleEffect(true);
        }
    }
}
