/*
 * Shows a star-rating popup that slides up from below the screen, stores the player's pick of up
 * to three stars, and slides back down before destroying itself. Start counts each opening in
 * PlayerPrefs under "like_game_popup_times", and every later analytics event carries that count.
 * OnCSCall lights the stars and records the choice in index. Submit, skip, close and a three-star
 * pick all end in Co_CloseAnim, which passes index to closeBack once the slide-out tween finishes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class LikeGameController : MonoBehaviour
{
    public Transform mask;
    public RectTransform container;
    public Button btnOK;
    public Text info;
    public Text skip;
    public Transform starContainer;
    public Transform topContainer;
    public GameObject block;
    public Sprite[] sprites;
    public Animator likeAnim;

    /// <summary>
    /// Receives the chosen star count after the slide-out finishes, or 0 after skip or close; it
    /// may be left null.
    /// </summary>
    public Action<int> closeBack;

    /// <summary>
    /// Number of stars chosen; it stays 0 until OnCSCall runs.
    /// </summary>
    int index;

    private void Awake()
    {
        // Submit stays disabled until OnCSCall enables it, so a rating cannot be sent with no star
        // chosen.
        btnOK.interactable = false;
    }

    void Start()
    {
        transform.localScale = Vector3.one;
        // Uses the height of the root "/Canvas", or of "/GameUI" if there is none, and places the
        // container one full height down so it starts off-screen.
        float countScreenHeight;
        if (GameObject.Find("/Canvas"))
        {
            countScreenHeight = GameObject.Find("/Canvas").GetComponent<RectTransform>().sizeDelta.y;
        }
        else
        {
            countScreenHeight = GameObject.Find("/GameUI").GetComponent<RectTransform>().sizeDelta.y;
        }
        container.anchoredPosition = new Vector2(container.anchoredPosition.x, -countScreenHeight);

        Util.PlaySoundName("Window pop up");
        // block stays active for the whole slide-in and is hidden only when the tween completes;
        // Co_CloseAnim turns it back on before sliding out.
        container.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            block.SetActive(false);
        });

        if (MainAppUtil.Instance.IsChinese)
        {
            btnOK.transform.GetChild(0).GetComponent<Text>().text = "提     交";
            info.text = "请给我们的游戏打个分吧！";
            skip.text = "跳过";
            btnOK.transform.GetChild(0).GetComponent<Text>().fontSize = 80;
            info.fontSize = 80;
            skip.fontSize = 50;
        }

        // The count is incremented and saved before the event is sent, so the first showing
        // reports "1".
        int c = PlayerPrefs.GetInt("like_game_popup_times", 0);
        c++;
        PlayerPrefs.SetInt("like_game_popup_times", c);

        AnalyticsManager.SendEvent("do_you_like_this_game_popup", new System.Collections.Generic.Dictionary<string, string>()
        {
            { "times",c.ToString()}
        });
    }

    public void OnCSCall(int idx)
    {
        Util.PlaySoundName("Button");
        btnOK.interactable = true;
        // Star i (0-based) gets sprites[1] when i < idx; for example, idx 2 fills stars 0 and 1
        // and gives star 2 sprites[0].
        for (int i = 0; i < 3; i++)
        {
            var image = starContainer.GetChild(i).GetComponent<Image>();
            if (i < idx)
            {
                image.sprite = sprites[1];
            }
            else
            {
                image.sprite = sprites[0];
            }           
        }

        index = idx;

        AnalyticsManager.SendEvent("do_you_like_this_game_click", new System.Collections.Generic.Dictionary<string, string>()
        {
            { "choice","stars_"+index.ToString() },
            { "times",PlayerPrefs.GetInt("like_game_popup_times",0).ToString()},
            { "sub_app_id",PlayerPrefs.GetString("sub_app_id","")}
        });

        // A three-star pick closes at once without waiting for Submit, and no
        // "do_you_like_this_game" event is sent on this path.
        if (idx == 3)
        {
            StartCoroutine(Co_CloseAnim());
        }
    }

    public void OnClickSubmit()
    {
        Util.PlaySoundName("Button");
        AnalyticsManager.SendEvent("do_you_like_this_game", new System.Collections.Generic.Dictionary<string, string>()
        {
            { "choice","stars_"+index.ToString() },
            { "times",PlayerPrefs.GetInt("like_game_popup_times",0).ToString()},
            { "sub_app_id",PlayerPrefs.GetString("sub_app_id","")}
        });

        StartCoroutine(Co_CloseAnim());
    }

    public void OnClickSkip()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        // Reset so that closeBack receives 0 even if a star was picked earlier.
        index = 0;
        AnalyticsManager.SendEvent("do_you_like_this_game", new System.Collections.Generic.Dictionary<string, string>()
        {
            { "choice","skip" },
            { "times",PlayerPrefs.GetInt("like_game_popup_times",0).ToString()},
            { "sub_app_id",PlayerPrefs.GetString("sub_app_id","") }
        });

        StartCoroutine(Co_CloseAnim());
    }

    public void OnClickClose()
    {
        Util.PlaySoundName("popup close");
        index = 0;
        AnalyticsManager.SendEvent("do_you_like_this_game", new System.Collections.Generic.Dictionary<string, string>()
        {
            { "choice","close" },
            { "times",PlayerPrefs.GetInt("like_game_popup_times",0).ToString()},
            { "sub_app_id",PlayerPrefs.GetString("sub_app_id","")}
        });

        StartCoroutine(Co_CloseAnim());
    }

    IEnumerator Co_CloseAnim()
    {
        block.SetActive(true);
        // The popup waits briefly before it measures the screen and starts the slide-out.
        yield return new WaitForSeconds(0.1f);
        float countScreenHeight;
        if (GameObject.Find("/Canvas"))
        {
            countScreenHeight = GameObject.Find("/Canvas").GetComponent<RectTransform>().sizeDelta.y;
        }
        else
        {
            countScreenHeight = GameObject.Find("/GameUI").GetComponent<RectTransform>().sizeDelta.y;
        }
        // Slides back to the same off-screen offset used in Start with InBack easing; closeBack
        // runs before the object is destroyed.
        container.DOAnchorPosY(-countScreenHeight, 0.5f).SetEase(Ease.InBack).OnComplete(() => {
            if (closeBack != null)
                closeBack(index);
            Destroy(gameObject);
        });
    }
}
