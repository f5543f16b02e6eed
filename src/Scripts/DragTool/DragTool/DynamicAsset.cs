// A decoration image whose sprite comes from a raw file named by its url (MainAppUtil.LoadSprite); once the load is done, found or not, onInited fires.
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DynamicAsset : MonoBehaviour
{
    public UnityEvent onInited = new UnityEvent();
    string m_Url;
    bool m_Loaded = true;

    public string url
    {
        get { return m_Url; }
        set
        {
            m_Url = value;
            m_Loaded = false;
            StopAllCoroutines();
            if (isActiveAndEnabled) StartCoroutine(Load());
        }
    }

    void OnEnable()
    {
        if (!m_Loaded) StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        yield return null;
        m_Loaded = true;
        Sprite sprite = string.IsNullOrEmpty(m_Url) ? null : MainAppUtil.LoadSprite(m_Url.TrimStart('/'));
        Image image = GetComponent<Image>();
        if (sprite != null && image != null) image.sprite = sprite;
        onInited.Invoke();
    }
}
