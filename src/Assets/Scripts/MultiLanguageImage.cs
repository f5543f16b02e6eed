/*
 * Image that shows the sprite for the current app language and, unless told not to, resizes itself
 * to that sprite's texture pixel size.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiLanguageImage : Image
{
    public void SetMultiLanguageSprite(MultiLanguageItem<Sprite> multiLanguageText, bool needResetImageSize = true)
    {
        var language = MainAppUtil.Instance.Language;
        var sprite = multiLanguageText.GetItemByLanguage(language);
        this.sprite=sprite;
        var rect = (RectTransform)transform;
        if (needResetImageSize)
        {
            rect.Set_Width(sprite.texture.width);
            rect.Set_Height(sprite.texture.height);
        }

    }
}
