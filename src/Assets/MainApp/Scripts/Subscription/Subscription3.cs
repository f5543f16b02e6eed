/*
 * Lays out a split-screen variant: a fixed-width bg panel and an icon that fills the remaining
 * width, with its sprite and scale chosen from the free area's aspect ratio. Next it scales the
 * title and buy button and rewrites text1 and text2 as first-period price offers. This runs after
 * base.Init, so the base texts and the impression event are already done before they are
 * overwritten here.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SQLiteExtension;

public class Subscription3 : SubscriptionBase
{
    protected override void Init()
    {
        base.Init();

        float width = transform.GetComponent<RectTransform>().sizeDelta.x;
        float height = transform.GetComponent<RectTransform>().sizeDelta.y;
        // For a 960-unit height offx is 0, so bgX is 604 and the bg width is 596. For an 800-unit
        // height offx is (1.2 − 1) × 200 = 40, so bgX is 564 and the bg width is 556.
        float offx = (960.0f / height - 1 ) * 200.0f;
        float bgX = 604 - offx;
        float iconX = width - bgX;
        // mode is the aspect ratio (width / height) of the area left for the icon. A value of 1 or
        // less picks the narrower sprite; a wider area picks the 1_1 sprite.
        float mode = iconX / height;
        bg.GetComponent<RectTransform>().sizeDelta = new Vector2(596 - offx, 0);
        if (mode <= 1)
        {
            icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/3/1.png", true);
        }
        else
        {
            icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/3/1_1.png", true);
        }
        // The native size must be set first, so that size below is the sprite's pixel size and the
        // scale ratio is taken from it.
        icon.GetComponent<Image>().SetNativeSize();
        Vector2 size = icon.GetComponent<RectTransform>().sizeDelta;
        float iconRatio = size.x / size.y;
        float ratio = 1.0f;
        // Cover fit. If the free area is narrower than the image, it scales to fill the height and
        // spills sideways; otherwise it scales to fill the width. Example: an area of 400×800
        // (mode 0.5) with a 600×900 image (0.67) gives ratio 800/900 ≈ 0.89.
        if (mode < iconRatio)
        {
            ratio = height / size.y;
        }
        else
        {
            ratio = iconX / size.x;
        }
        icon.localScale = Vector3.one * ratio;
        // Centres the icon in the free area to the left of the bg panel.
        icon.localPosition = new Vector3(-bgX / 2, 0, 0);


        // The title is designed for a height of 940 after 120 units of margin, so a height of 940
        // gives scale 1.0.
        title.localScale = Vector3.one * ((height - 120) / 820.0f);
        // Sizes the buy button from the gap between the terms and privacy labels plus 200,
        // relative to a 459-unit design width at the current title scale.
        btnBuy.transform.localScale = Vector3.one*  ((terms.transform.localPosition.x-privacy.transform.localPosition.x+200)/(459*title.localScale.x));

        // Reads the same subscription entry that base.Init used for analytics, but keeps its own
        // copy of the period so it can be localised separately.
        var conInfo = MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex];
        string p = conInfo.period;
        string c = conInfo.currency;
        float pInfo = conInfo.price;
        if (MainAppUtil.Instance.IsChinese)
        {
            if (p == "weekly")
            {
                p = "周";
            }
            else if (p == "monthly")
            {
                p = "月";
            }
            else if (p == "yearly")
            {
                p = "年";
            }
            else if (p == "daily")
            {
                p = "天";
            }
            text1.text = "第一" + p + "仅需" + c + pInfo;
            text1.fontSize = 40;
            // The trailing spaces pad the offer line inside its Text box.
            text2.text = "超值限时优惠 " + c + pInfo + "        ";
            text2.fontSize = 30;
            RectTransform rt = info.transform.parent.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, 170);

            if (reason == "third_ads_show")
            {
                title.Find("text4").GetComponent<Text>().font = MainAppUtil.Instance.m_ChineseFont;
                title.Find("text4").GetComponent<Text>().text = "<i><color=#38A2FE><size=17>获得所有可爱的角色 解锁所有精彩房间</size></color> <color=#FD2668><size=22>去掉广告</size></color></i>";
            }
        }
        else
        {
            if (p == "weekly")
            {
                p = "week";
            }
            else if (p == "monthly")
            {
                p = "month";
            }
            else if (p == "yearly")
            {
                p = "year";
            }
            else if (p == "daily")
            {
                p = "day";
            }
            text1.text = "1st " + p + " only " + c + pInfo;
            text2.text = "Limited time offer " + c + pInfo + "        ";
        }

        // Damps the buy button's growth above 1.1 by half for this layout: a computed scale of 1.5
        // becomes 1.3, and 1.1 or less is left as it is.
        if (reason == "third_ads_show")
        {
            title.Find("noads").gameObject.SetActive(true);
            title.Find("text4").gameObject.SetActive(true);
            float scale = btnBuy.transform.localScale.x;
            if (scale > 1.1f)
            {
                scale = (scale - 1.1f) * 0.5f + 1.1f;
            }
            btnBuy.transform.localScale = Vector3.one*scale;

        }

    }
}
