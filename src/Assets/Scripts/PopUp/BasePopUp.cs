/*
 * Base for animated popups. Start fades in a dimming mask and hides the container, PreLoadComplete
 * runs subclass setup and animates the container in, and Close animates it out, raises
 * onCloseEvent and destroys the object. Graphics listed in animDisables ignore raycasts while the
 * entry animation runs. Show instantiates a popup prefab from Resources under the Canvas-tagged
 * object and passes an optional scaleCenter that the scale animation grows from and shrinks
 * toward.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BasePopUp : MonoBehaviour
{
    public Graphic mask;
    public RectTransform container;
    public Graphic[] animDisables;
    public UnityEvent onStartEvent;
    public UnityEvent onShowEvent;
    public UnityEvent onCloseEvent;
    public enum AnimType
    {
        TopToCenter,
        Scale,
    }
    public AnimType animType = AnimType.Scale;
    /// <summary>
    /// Reference height: the target scale is popup height divided by this, e.g. a popup 1520 high
    /// gets scale 1520 / 760 = 2.
    /// </summary>
    public float maxHeight = 760f;

    [HideInInspector]
    public Transform scaleCenter;
    [HideInInspector]
    public bool isclosing;
    private Vector3 m_ContainerPos;
    private Vector3 m_ContainerScale;
    /// <summary>
    /// Unity runs this as a coroutine: the mask's alpha is saved, the mask is made transparent, and
    /// it is faded back to that alpha over 0.2s before StartPreLoad.
    /// </summary>
    protected virtual IEnumerator Start()
    {
        // World position captured before any movement and used as the end point when growing from
        // scaleCenter.
        m_ContainerPos = container.position;
        m_ContainerScale = Vector3.one * (transform.GetComponent<RectTransform>().sizeDelta.y / maxHeight);
        foreach (var graphic in animDisables)
        {
            if (graphic != null)
            {
                graphic.raycastTarget = false;
            }
        }
        var tmpMask = mask.color.a;
        mask.color = new Color(0, 0, 0, 0);
        if (animType == AnimType.TopToCenter)
        {
            // Start offset for TopToCenter, which animates to 0; _Close moves it back to 1200.
            container.anchoredPosition = new Vector2(container.anchoredPosition.x, 1200);
        }
        else
        {
            container.localScale = Vector3.zero;
        }
        
        yield return mask.DOFade(tmpMask, 0.2f).WaitForCompletion();
        StartPreLoad();
    }

    public virtual void StartPreLoad()
    {
        StartCoroutine(PreLoadComplete());
    }
    IEnumerator PreLoadComplete()
    {
        OnStart();

        yield return new WaitForSeconds(0.05f);
        Util.PlaySoundName("Window pop up");

        if (animType == AnimType.TopToCenter)
        {
            yield return container
                .DOAnchorPosY(0f, 0.6f)
                .SetEase(Ease.OutBack)
                .WaitForCompletion();
        }
        else
        {
            if (scaleCenter)
            {
                container.position = scaleCenter.position;
                // The move is not awaited: it runs alongside the 0.5s scale and ends 0.3s later,
                // possibly after OnShow.
                container.DOMove(m_ContainerPos,0.8f).SetEase(Ease.OutQuart);
            }
            yield return container.DOScale(m_ContainerScale, 0.5f).SetEase(Ease.OutQuart).WaitForCompletion();
        }

        // Raycasts are restored only after the entry animation, so these graphics can't be clicked
        // mid-animation.
        foreach (var graphic in animDisables)
        {
            if (graphic != null)
            {
                graphic.raycastTarget = true;
            }
        }
        
        OnShow();
    }

    protected virtual void OnStart()
    {
        onStartEvent.Invoke();
    }

    protected virtual void OnShow()
    {
        onShowEvent.Invoke();
    }

    public virtual void Close()
    {
        Util.PlaySoundName("Hint");
        StartCoroutine(_Close());
    }

    IEnumerator _Close()
    {
        isclosing = true;

        // BlockLayer covers input during the exit animation and is removed just before OnClose.
        BlockLayer.Show("BlockLayer");
        yield return new WaitForSeconds(0.1f);

        Util.PlaySoundName("popup close");
        if (animType == AnimType.TopToCenter)
        {
            yield return container
            .DOAnchorPosY(1200f, .5f)
            .SetEase(Ease.InBack)
            .WaitForCompletion();
        }
        else
        {
            if (scaleCenter)
            {
                container.DOMove(scaleCenter.position, 0.6f).SetEase(Ease.OutQuart);
            }
            yield return container.DOScale(0f, 0.5f).SetEase(Ease.OutQuart).WaitForCompletion();
        }

        yield return mask.DOFade(0, 0.1f).WaitForCompletion();

        BlockLayer.Remove(0f);
        // OnClose fires after every exit tween and before Destroy, so listeners such as
        // AlertController's run while the object still exists.
        OnClose();
        Destroy(gameObject);
    }

    protected virtual void OnClose()
    {
        onCloseEvent.Invoke();
    }

    protected virtual void OnDestroy()
    {
    }

    /// <summary>
    /// Returns the T component of the new instance, or null when it has none; scaleCenter is
    /// assigned only if a BasePopUp is found.
    /// </summary>
    public static T Show<T>(string name, Transform scaleCenter = null)
    {
        Transform obj = Instantiate(Resources.Load<Transform>(name));
        GameObject go = GameObject.FindGameObjectWithTag("Canvas");

        obj.SetParent(go.transform);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        BasePopUp popup = obj.GetComponent<BasePopUp>();
        if (popup)
        {
            popup.scaleCenter = scaleCenter;
        }
        return obj.GetComponent<T>();
    }
}
