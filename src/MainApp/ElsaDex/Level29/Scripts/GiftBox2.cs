/*
 * Tapping the box plays a sound and spawns a particle effect and a gift at the gift parent's
 * origin. Both are moved under the input manager's release node, and the gift plays its fall-down
 * effect. If the box is attached to a character holder it is released from it, and then the box is
 * destroyed.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    public class GiftBox2 : MonoBehaviour
    {
        [SerializeField]
        private DragItem2D _GiftPrefab;
        
        [SerializeField]
        private InteractButton _interactButton;

        [SerializeField]
        private Transform _giftParent;

        [SerializeField]
        private ParticleSystem _effectPrefab;
        
        [SerializeField]
        private DragItem2D _dragItem2D;

        [SerializeField]
        string _soundName;
        
        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTap;
        }

        private void HandleOnTap()
        {
            if (!string.IsNullOrEmpty(_soundName))
            {
                Util.PlaySoundName(_soundName, 1f, 0f, null);
            }
            var effect = Instantiate(_effectPrefab, _giftParent);
            effect.transform.localPosition = Vector3.zero;
            // SetParent keeps the world position by default, so the effect stays where it was
            // spawned after it leaves _giftParent.
            effect.transform.SetParent(HotFix.Common.InputManager.Instance.ReleaseParentNode);
            effect.Play();
            var gift = Instantiate(_GiftPrefab, _giftParent);
            var rectTransform = gift.GetComponent<RectTransform>();
            rectTransform.anchoredPosition = Vector2.zero;
            gift.transform.SetParent(HotFix.Common.InputManager.Instance.ReleaseParentNode);
            gift.TriggerFallDownEffect();
            if (_dragItem2D != null)
            {
                // Each step is null-checked: with no drag item, no attached area or no
                // CharacterItemHolder on that area, the release is simply skipped.
                var attachArea = _dragItem2D.AttachItem.AttachedArea;
                if (attachArea != null)
                {
                    var characterItemHolder = attachArea.GetComponent<HotFix.Common.CharacterItemHolder>();
                    if (characterItemHolder != null)
                    {
                        characterItemHolder.ReleaseItem();
                    }
                }
            }
            // The box is destroyed last, after the effect and the gift have left _giftParent.
            Destroy(gameObject);
        }
    }
}
