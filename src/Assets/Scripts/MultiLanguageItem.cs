/*
 * Holds one value per language, filled only for Chinese and English; looking up any other Language
 * throws KeyNotFoundException from the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiLanguageItem<T>
{
    private readonly IDictionary<Language, T> m_LanguageToItem;

    public MultiLanguageItem(T chineseItem, T englistItem)
    {
        m_LanguageToItem = new Dictionary<Language, T>(2);
        m_LanguageToItem.Add(Language.Chinese, chineseItem);
        m_LanguageToItem.Add(Language.English, englistItem);
    }


    public T GetItemByLanguage(Language language)
    {
        return m_LanguageToItem[language];
    }
}
