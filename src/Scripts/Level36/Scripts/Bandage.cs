/*
 * Extends the character cloth controller so a bandage shape stands in whenever the image in use
 * has no sprite. After the base toggle, it checks the sprite of the folded or suspend image,
 * depending on the state. With a sprite, the bandage is hidden; without one, the bandage is shown
 * and the controller's rect takes the bandage's size.
 */
using HotFix.Common;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level36.Scripts
{
    public class Bandage : MAINAPP.ElsaDex.Level13.Common.Common.CharacterClothController
    {
        [SerializeField]
        private RectTransform _bandage;
        
        protected override void ToggleVisual(bool isShowFoldedVisual)
        {
            base.ToggleVisual(isShowFoldedVisual);
            
            if (isShowFoldedVisual)
            {
                if (_foldedRectTransform.GetComponent<Image>().sprite != null)
                {
                    _bandage.gameObject.SetActive(false);
                }
                else
                {
                    _bandage.gameObject.SetActive(true);
                    _rectTransform.sizeDelta = _bandage.sizeDelta;
                }
            }
            else
            {
                if (_suspendRectTransform.GetComponent<Image>().sprite != null)
                {
                    _bandage.gameObject.SetActive(false);
                }
                else
                {
                    _bandage.gameObject.SetActive(true);
                    _rectTransform.sizeDelta = _bandage.sizeDelta;
                }
            }
        }
    }
}
