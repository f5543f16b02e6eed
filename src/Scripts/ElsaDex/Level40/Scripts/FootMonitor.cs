/*
 * Shows a pair of stacked images and, frame by frame, fades the front one out to reveal the one
 * behind, then plays a particle effect and a sound. SwitchImage sets up the pair before
 * FrameSwitchImage is called each frame, and HideAllImages clears them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level40.Scripts
{
    public class FootMonitor : MonoBehaviour
    {
        [SerializeField]
        private List<Image> _images;
        
        [SerializeField]
        private ParticleSystem _effect;

        [SerializeField]
        private string _effectSoundName = "eye wink";
        
        private Tweener _previousImageTweener;
        private Tweener _nextImageTweener;

        public void SetAlpha(Image image, float alpha)
        {
            var c = image.color;
            c.a = alpha;
            image.color = c;
        }

        public void SwitchImage(Image previousImage, Image nextImage)
        {
            HideAllImages();
            previousImage.gameObject.SetActive(true);
            nextImage.gameObject.SetActive(true);
            // Each SetAsFirstSibling puts its image behind the others, so nextImage ends up at the
            // back and previousImage is drawn over it.
            previousImage.transform.SetAsFirstSibling();
            nextImage.transform.SetAsFirstSibling();
            SetAlpha(previousImage, 1f);
            SetAlpha(nextImage, 1f);
        }
        
        public void FrameSwitchImage(Image previousImage, Image nextImage, float duration)
        {
            if (previousImage.color.a > 0)
            {
                // Alpha drops by the frame time divided by duration, so with duration 3 it reaches
                // zero after about three seconds of calls. At zero, the outer check stops further
                // changes, so the effect and sound fire once per pair.
                SetAlpha(previousImage, previousImage.color.a - Time.deltaTime / duration);
                if (previousImage.color.a <= 0)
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
