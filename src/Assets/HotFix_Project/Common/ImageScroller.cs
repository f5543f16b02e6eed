/*
 * Scrolls a row of images sideways without end. When an image passes a border, it moves to the
 * opposite end of the row. _images must be non-empty and ordered left to right, because
 * CheckBorder treats index 0 as the leftmost image and the last index as the rightmost.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix.Common
{
    public class ImageScroller : MonoBehaviour
    {
        [SerializeField] private List<Image> _images;

        [SerializeField] private float _leftBorder;
        [SerializeField] private float _rightBorder;

        public void Move(bool left, float distance)
        {
            foreach (Image image in _images)
            {
                // Every image moves by the same amount, so the gaps between them stay the same.
                image.rectTransform.anchoredPosition += new Vector2(left ? -distance : distance, 0);
            }

            CheckBorder(left);
        }

        private void CheckBorder(bool left)
        {
            Image lrImage;
            if (left)
            {
                lrImage = _images[0];
                // Example: images 100 wide at x 0, 100 and 200, with the left border at -50.
                // Moving left by 60 gives -60, 40 and 140. The first image moves to 140 + 50 + 50
                // = 240 and goes to the end of the list. The recursion repeats this while the new
                // first image is also past the border.
                if (lrImage.rectTransform.anchoredPosition.x < _leftBorder)
                {
                    lrImage.rectTransform.anchoredPosition = _images[_images.Count - 1].rectTransform.anchoredPosition + new Vector2(_images[_images.Count - 1].rectTransform.rect.width / 2 + lrImage.rectTransform.rect.width / 2, 0);

                    _images.Remove(lrImage);
                    _images.Add(lrImage);
                    CheckBorder(true);
                }
            }
            else
            {
                lrImage = _images[_images.Count - 1];
                // Mirror of the left case: the last image goes just left of the first one and
                // moves to index 0, repeating while the new last image is past the right border.
                if (lrImage.rectTransform.anchoredPosition.x > _rightBorder)
                {
                    lrImage.rectTransform.anchoredPosition = _images[0].rectTransform.anchoredPosition - new Vector2(_images[0].rectTransform.rect.width / 2 + lrImage.rectTransform.rect.width / 2, 0);

                    _images.Remove(lrImage);
                    _images.Insert(0, lrImage);
                    CheckBorder(false);
                }
            }
        }
    }
}
