/*
 * Shows a hair sample's four sprite layers on four UI images. Each image is active only when its
 * sprite was loaded and hidden otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class PermMachineHairSample : MonoBehaviour
    {
        [SerializeField] private Image _hair0;
        [SerializeField] private Image _hair1;
        [SerializeField] private Image _hairb0;
        [SerializeField] private Image _hairb1;

        /// <summary>
        /// Expects a non-null HairSpriteData. Each layer is handled on its own, so data holding
        /// only Hair0 and Hairb0 shows two images and hides the other two.
        /// </summary>
        public void ChangeVisual(PermMachineHairLoader.HairSpriteData hairSpriteData)
        {
            if (hairSpriteData.Hair0 != null)
            {
                _hair0.gameObject.SetActive(true);
                _hair0.sprite = hairSpriteData.Hair0;
            }
            else
            {
                _hair0.gameObject.SetActive(false);
            }

            if (hairSpriteData.Hair1 != null)
            {
                _hair1.gameObject.SetActive(true);
                _hair1.sprite = hairSpriteData.Hair1;
            }
            else
            {
                _hair1.gameObject.SetActive(false);
            }

            if (hairSpriteData.Hairb0 != null)
            {
                _hairb0.gameObject.SetActive(true);
                _hairb0.sprite = hairSpriteData.Hairb0;
            }
            else
            {
                _hairb0.gameObject.SetActive(false);
            }

            if (hairSpriteData.Hairb1 != null)
            {
                _hairb1.gameObject.SetActive(true);
                _hairb1.sprite = hairSpriteData.Hairb1;
            }
            else
            {
                _hairb1.gameObject.SetActive(false);
            }
        }
    }
}
