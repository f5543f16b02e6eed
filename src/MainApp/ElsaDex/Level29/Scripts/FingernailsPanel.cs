/*
 * Runs the nail-editing screen: a finger that slides in, plus three option groups for style,
 * colour and texture, of which ShowVisual brings in one. Style and colour selections set the nail
 * image's sprite. Texture selections set a second overlay image whose size comes from the sprite's
 * aspect ratio, and a null selection hides the matching image. ResetState puts the finger and all
 * three groups back at their hidden positions and clears their selections. The back button is only
 * passed on to listeners as OnBackButtonClicked.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    public class FingernailsPanel : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _finger;

        [SerializeField]
        private Image _fingerNailImage;
        
        [SerializeField]
        private Image _fingernailTexture;

        [SerializeField]
        private Button _backButton;

        [SerializeField]
        private FingernailButtonGroup _fingernailStyleButtonGroup;

        [SerializeField]
        private FingernailButtonGroup _fingernailColorButtonGroup;

        [SerializeField]
        private FingernailButtonGroup _fingernailTextureButtonGroup;

        [SerializeField]
        private Vector2 _fingerShowPosition;

        [SerializeField]
        private Vector2 _fingerHidePosition;
        
        [SerializeField]
        private Vector2 _buttonGroupShowPosition;

        [SerializeField]
        private Vector2 _buttonGroupHidePosition;
        
        /// <summary>
        /// This is the fixed display width of the texture overlay; its height follows the chosen
        /// sprite's proportions.
        /// </summary>
        [SerializeField]
        private float _fingernailTextureWidth = 230;

        [SerializeField]
        private string _showSoundName;
        
        [SerializeField]
        private string _selectSoundName;

        public event Action OnBackButtonClicked;

        private Tweener _fingerTweener;
        private Tweener _buttonGroupTweener;
        
        public void ResetState()
        {
            // Each group reset raises a null selection, so these calls also hide the nail image
            // and the texture overlay.
            _fingernailStyleButtonGroup.ResetState();
            _fingernailColorButtonGroup.ResetState();
            _fingernailTextureButtonGroup.ResetState();
            _finger.anchoredPosition = _fingerHidePosition;
            // All three groups share one hidden position and one shown position.
            _fingernailColorButtonGroup.RectTransform.anchoredPosition = _buttonGroupHidePosition;
            _fingernailStyleButtonGroup.RectTransform.anchoredPosition = _buttonGroupHidePosition;
            _fingernailTextureButtonGroup.RectTransform.anchoredPosition = _buttonGroupHidePosition;
        }

        public void ShowVisual(ManicureGamePanel.ChangeType changeType)
        {
            if (!string.IsNullOrEmpty(_showSoundName))
            {
                Util.PlaySoundName(_showSoundName, 1f, 0f, null);
            }
            // Killing the running finger slide lets a new call start from wherever the finger is
            // now.
            _fingerTweener?.Kill();
            _fingerTweener = _finger.DOAnchorPos(_fingerShowPosition, 0.2f).SetEase(Ease.InOutQuad);
            FingernailButtonGroup targetButtonGroup = null;
            switch (changeType)
            {
                case ManicureGamePanel.ChangeType.Style:
                    targetButtonGroup = _fingernailStyleButtonGroup;
                    break;
                case ManicureGamePanel.ChangeType.Color:
                    targetButtonGroup = _fingernailColorButtonGroup;
                    break;
                case ManicureGamePanel.ChangeType.Texture:
                    targetButtonGroup = _fingernailTextureButtonGroup;
                    break;
                default:
                    // Only the three ChangeType values are handled; any other value throws.
                    throw new ArgumentOutOfRangeException(nameof(changeType), changeType, null);
            }

            // Only one group tween is tracked, so starting a new group slide stops the previous
            // group's slide where it is.
            _buttonGroupTweener?.Kill();
            _buttonGroupTweener = targetButtonGroup.RectTransform.DOAnchorPos(_buttonGroupShowPosition, 0.2f)
                .SetEase(Ease.InOutQuad).OnComplete(() =>
                {
                    // The show sound plays a second time as the group arrives, just before its
                    // inner visual slides in.
                    if (!string.IsNullOrEmpty(_showSoundName))
                    {
                        Util.PlaySoundName(_showSoundName, 1f, 0f, null);
                    }
                    targetButtonGroup.ShowVisual();
                });
        }

        private void Awake()
        {
            _backButton.onClick.AddListener(HandleOnBackButtonClicked);
            _fingernailStyleButtonGroup.OnSelectedFingernailButtonChanged += HandleOnSelectedFingernailButtonChanged;
            _fingernailColorButtonGroup.OnSelectedFingernailButtonChanged += HandleOnSelectedFingernailButtonChanged;
            // The texture group gets its own handler, which drives the overlay image instead of
            // the nail image.
            _fingernailTextureButtonGroup.OnSelectedFingernailButtonChanged += HandleOnSelectedFingernailStyleButtonChanged;
        }

        private void HandleOnBackButtonClicked()
        {
            OnBackButtonClicked?.Invoke();
        }

        private void HandleOnSelectedFingernailStyleButtonChanged(FingernailButton button)
        {
            if (button == null)
            {
                _fingernailTexture.gameObject.SetActive(false);
                return;
            }
            if (!string.IsNullOrEmpty(_selectSoundName))
            {
                Util.PlaySoundName(_selectSoundName, 1f, 0f, null);
            }
            _fingernailTexture.gameObject.SetActive(true);
            _fingernailTexture.sprite = button.FingernailSprite;
            // Width stays fixed and height scales by the sprite's height over its width. With the
            // default 230 and a 100 by 150 sprite, the overlay becomes 230 by 345.
            _fingernailTexture.rectTransform.sizeDelta = new Vector2(_fingernailTextureWidth,
                _fingernailTextureWidth * button.FingernailSprite.rect.height / button.FingernailSprite.rect.width);
        }

        private void HandleOnSelectedFingernailButtonChanged(FingernailButton button)
        {
            
            if (button == null)
            {
                _fingerNailImage.gameObject.SetActive(false);
                return;
            }
            if (!string.IsNullOrEmpty(_selectSoundName))
            {
                Util.PlaySoundName(_selectSoundName, 1f, 0f, null);
            }
            _fingerNailImage.gameObject.SetActive(true);
            _fingerNailImage.sprite = button.FingernailSprite;
        }

        private void OnDestroy()
        {
            _fingerTweener?.Kill();
            _buttonGroupTweener?.Kill();
        }
    }
}
