/*
 * Tip panel: OnCreate sets the localized text of its "Text" child, and OnShow swaps the background
 * sprite and recolors that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ATips : BaseUIPanel
{
    static readonly string Text = "Text";

    public void OnCreate(MultiLanguageItem<string> text)
    {
        FindComponentByPath<MultiLanguageText>(Text, true).SetMultiLanguageText(text);
    }

    public void OnShow(Sprite starSprite, Color textColor)
    {
        GetComponent<Image>().sprite = starSprite;
        FindComponentByPath<MultiLanguageText>(Text, true).color = textColor;
    }
}
