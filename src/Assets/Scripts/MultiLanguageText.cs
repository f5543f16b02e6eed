/*
 * Text that shows the Chinese or English string according to IsChinese and switches to the Chinese
 * font only for Chinese, keeping its current font otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiLanguageText : Text
{
    public void SetMultiLanguageText(MultiLanguageItem<string> multiLanguageText)
    {
        var language =MainAppUtil.Instance.IsChinese?Language.Chinese:Language.English;
        text = multiLanguageText.GetItemByLanguage(language);
        if (MainAppUtil.Instance.IsChinese)
        {
            font = MainAppUtil.Instance.m_ChineseFont;
        }
    }
}
