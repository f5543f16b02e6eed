/*
 * A three-layer form of the foot monitor. SwitchImage stacks an up, middle and down image and
 * stores them. Called each frame, FrameSwitchImage fades the up image out and then the middle one,
 * revealing the down image, and plays the effect and sound when the middle image reaches zero.
 * FrameSwitchImage reads the stored images, so SwitchImage has to be called first.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    public class FootMonitorV2 : MonoBehaviour
    {
        [SerializeField]
        private List<Image> _images;
        
        [SerializeField]
        private ParticleSystem _effect;

        [SerializeField]
        private string _effectSoundName = "eye wink";
        
        private Image _upImage;
        private Image _middleImage;
        private Image _downImage;

        public void SetAlpha(Image image, float alpha)
        {
            var c = image.color;
            c.a = alpha;
            image.color = c;
        }

        public void SwitchImage(Image upImage, Image middleImage, Image downImage)
        {
            HideAllImages();
            upImage.gameObject.SetActive(true);
            middleImage.gameObject.SetActive(true);
            downImage.gameObject.SetActive(true);
            // Each call moves its image to the back, so after all three the down image is behind,
            // the middle one is between and the up image is on top.
            upImage.transform.SetAsFirstSibling();
            middleImage.transform.SetAsFirstSibling();
            downImage.transform.SetAsFirstSibling();
            SetAlpha(upImage, 1f);
            SetAlpha(middleImage, 1f);
            SetAlpha(downImage, 1f);
            _upImage = upImage;
            _middleImage = middleImage;
            _downImage = downImage;
        }
        
        public void FrameSwitchImage(float duration)
        {
            if (_upImage.color.a > 0)
            {
                SetAlpha(_upImage, _upImage.color.a - Time.deltaTime / duration);
            }
            else if (_middleImage.color.a > 0)
            {
                // The middle layer starts to fade only in the frame after the up layer reached
                // zero. With duration 1, each layer takes about a second, so the effect fires
                // after about two seconds.
                SetAlpha(_middleImage, _middleImage.color.a - Time.deltaTime / duration);
                if (_middleImage.color.a <= 0)
                {
                    _effect.Play();
                    if (!string.IsNullOrEmpty(_effectSoundName))
                    {
                        Util.PlaySoundName(_effectSoundName);
                    }
                }
            }
        }
        
        public void HideAllImages()
        {
            foreach (var image in _images)
            {
                image.gameObject.SetActive(false);
            }
        }
    }
}
