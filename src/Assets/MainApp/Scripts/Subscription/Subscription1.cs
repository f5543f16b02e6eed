/*
 * Resizes a subscription popup to the height of its RectTransform after the shared setup in
 * base.Init has run. When the popup opens for the "third_ads_show" reason, it also swaps the
 * headline for a rich-text no-ads message and reveals the "noads" child under bg.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SQLiteExtension;

public class Subscription1 : SubscriptionBase
{
    protected override void Init()
    {
        base.Init();

        // Shrinks for 80 units of chrome, then normalises to a 680-unit design height: a height of
        // 760 gives ratio 1.0 and 420 gives 0.5; bg is then raised by 65 times that ratio.
        float ratio = (transform.GetComponent<RectTransform>().sizeDelta.y - 80) / 680;

        bg.localScale = Vector3.one * ratio;
        bg.localPosition = new Vector3(0, 65 * ratio, 0);
        scroll.localScale = Vector3.one * ratio;

        // Page 12 is the default chosen in Start when the remote creative letter is missing or out
        // of range.
        if (page == 12)
        {
            icon.localScale = Vector3.one;
        }

        if (reason == "third_ads_show")
        {
            if (MainAppUtil.Instance.IsChinese)
            {
                text1.text = "<i><color=#38A2FE><size=20>获得所有可爱的角色 解锁所有精彩房间</size></color> <color=#FD2668><size=28>去掉广告</size></color></i>";
            }
            else
            {
                text1.text = "<i><color=#38A2FE><size=20>UNLOCK ALL HOUSES & PRINCESSES</size></color> <color=#FD2668><size=28>REMOVE ADS</size></color></i>";
            }
            bg.Find("noads").gameObject.SetActive(true);
        }
    }
}
