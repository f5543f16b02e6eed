/*
 * Drives a settings pop-up. OnStart can switch every label to Chinese text and font, then reads
 * the notification and audio state to pick which button of each on/off pair is visible. Button
 * handlers play a sound and forward to InterfaceManager, Util or Subscription. OnClickRestore
 * disables the restore button, raises the blocking overlay and hands OnRestore to the purchase
 * component. Restore gets the result, undoes both and reports the outcome, and OnDisable detaches
 * the handler. A coroutine started when the app pauses re-reads the notification state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingController : BasePopUp
{
    public Transform notifiOnBtn;
    public Transform notifiOffBtn;
    public Transform musicOnBtn;
    public Transform musicOffBtn;
    public Transform rateusBtn;
    public Transform termsBtn;
    public Transform privacyBtn;
    public Transform restoreBtn;
    public Transform premiumBtn;
    public Transform closeBtn;
    public Transform block;


    /// <summary>
    /// Notifications count as on only when both the system permission and the in-app user switch
    /// are true.
    /// </summary>
    private bool notifiSysStatus;
    private bool notifiUserStatus;
    private bool musicStatus;
    /// <summary>
    /// Kept so that a later pause can stop a pending re-check before starting another.
    /// </summary>
    private Coroutine co_delayCheckNoti;

    protected override void OnStart()
    {
        base.OnStart();
        // Chinese mode replaces each label's font, text and size, and moves some labels or icons
        // to new local positions.
        if (MainAppUtil.Instance.IsChinese)
        {
            UnityEngine.UI.Text title = container.Find("titlebg/title").GetComponent<UnityEngine.UI.Text>();
            title.font = MainAppUtil.Instance.m_ChineseFont;
            title.text = "设置";
            title.transform.localPosition = new Vector3(0, 15, 0);

            UnityEngine.UI.Text notifiOnText = notifiOnBtn.Find("text").GetComponent<UnityEngine.UI.Text>();
            notifiOnText.font = MainAppUtil.Instance.m_ChineseFont;
            notifiOnText.text = "打开";
            notifiOnText.fontSize = 28;
            notifiOnText.transform.localPosition = new Vector3(15, -4, 0);

            UnityEngine.UI.Text notifiOffText = notifiOffBtn.Find("text").GetComponent<UnityEngine.UI.Text>();
            notifiOffText.font = MainAppUtil.Instance.m_ChineseFont;
            notifiOffText.text = "关闭";
            notifiOffText.fontSize = 28;
            notifiOffText.transform.localPosition = new Vector3(-15, -4, 0);

            UnityEngine.UI.Text musicOnText = musicOnBtn.Find("text").GetComponent<UnityEngine.UI.Text>();
            musicOnText.font = MainAppUtil.Instance.m_ChineseFont;
            musicOnText.text = "打开";
            musicOnText.fontSize = 28;
            musicOnText.transform.localPosition = new Vector3(15, -4, 0);

            UnityEngine.UI.Text musicOffText = musicOffBtn.Find("text").GetComponent<UnityEngine.UI.Text>();
            musicOffText.font = MainAppUtil.Instance.m_ChineseFont;
            musicOffText.text = "关闭";
            musicOffText.fontSize = 28;
            musicOffText.transform.localPosition = new Vector3(-18, -4, 0);

            UnityEngine.UI.Text rateusText = rateusBtn.Find("text").GetComponent<UnityEngine.UI.Text>();
            rateusText.font = MainAppUtil.Instance.m_ChineseFont;
            rateusText.text = "评价我们";
            rateusText.fontSize = 35;
            rateusText.transform.localPosition = new Vector3(0, 3, 0);

            UnityEngine.UI.Text termsText = termsBtn.Find("text").GetComponent<UnityEngine.UI.Text>();
            termsText.font = MainAppUtil.Instance.m_ChineseFont;
            termsText.text = "使用条款";
            termsText.fontSize = 30;
            termsBtn.Find("Image").localPosition = new Vector3(0, -20, 0);

            UnityEngine.UI.Text privacyText = privacyBtn.Find("text").GetComponent<UnityEngine.UI.Text>();
            privacyText.font = MainAppUtil.Instance.m_ChineseFont;
            privacyText.text = "隐私政策";
            privacyText.fontSize = 30;
            privacyBtn.Find("Image").localPosition = new Vector3(0, -20, 0);

            UnityEngine.UI.Text restoreText = restoreBtn.Find("text").GetComponent<UnityEngine.UI.Text>();
            restoreText.font = MainAppUtil.Instance.m_ChineseFont;
            restoreText.text = "恢复购买";
            restoreText.fontSize = 35;
            restoreText.transform.localPosition = new Vector3(0, 3, 0);

            UnityEngine.UI.Text premiumText = premiumBtn.Find("text").GetComponent<UnityEngine.UI.Text>();
            premiumText.font = MainAppUtil.Instance.m_ChineseFont;
            premiumText.text = "开始订阅";
            premiumText.fontSize = 65;
            premiumText.transform.localPosition = new Vector3(0, 3, 0);
        }

        notifiSysStatus = InterfaceManager.isSysNotificationEnabled();
        notifiUserStatus = InterfaceManager.isUserNotificationEnabled();
        // Example: permission granted but user switch off gives on = false, so only the off button
        // is shown.
        bool on = notifiSysStatus && notifiUserStatus;
        notifiOnBtn.gameObject.SetActive(on);
        notifiOffBtn.gameObject.SetActive(!on);

        musicStatus = Util.gGetAudioIsOn();
        musicOnBtn.gameObject.SetActive(musicStatus);
        musicOffBtn.gameObject.SetActive(!musicStatus);

        // Wrapped here and passed to the purchase component in OnClickRestore, so a restore result
        // is routed into Restore.
        OnRestore = (ret) =>
        {
            Restore(ret);
        };
    }
    /// <summary>
    /// On iPhone the first tap only requests permission and records IsGetNotification, ignoring
    /// isOn. Later taps toggle the user switch when the system permission is granted and otherwise
    /// open system settings. Every tap opens system settings on other platforms.
    /// </summary>
    public void OnClickNofifi(bool isOn)
    {
        Util.PlaySoundName("Button");
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("IsGetNotification", 0) == 0)
            {
                InterfaceManager.registerNotification();
                PlayerPrefs.SetInt("IsGetNotification", 1);
            }
            else
            {
                if (notifiSysStatus)
                {
                    InterfaceManager.switchNotificationStatus(isOn);
                    notifiUserStatus = isOn;
                    notifiOnBtn.gameObject.SetActive(notifiUserStatus);
                    notifiOffBtn.gameObject.SetActive(!notifiUserStatus);
                }
                else
                {
                    InterfaceManager.goToNotificationSettings();
                }
            }

        }
        else
        {
            InterfaceManager.goToNotificationSettings();
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // A coroutine cannot be started on an inactive GameObject, so a hidden pop-up skips
            // the re-check.
            if (!gameObject.activeSelf) return;
            // Stopping the previous coroutine keeps at most one re-check pending.
            if (co_delayCheckNoti != null)
            {
                StopCoroutine(co_delayCheckNoti);
            }

            co_delayCheckNoti = StartCoroutine(DelayCheckNoti());
        }
    }

    IEnumerator DelayCheckNoti()
    {
        // Waits a second, then repeats the read from OnStart so that changes made in system
        // settings while the app was away show on the buttons.
        yield return new WaitForSeconds(1);
        notifiSysStatus = InterfaceManager.isSysNotificationEnabled();
        notifiUserStatus = InterfaceManager.isUserNotificationEnabled();
        bool on = notifiSysStatus && notifiUserStatus;
        notifiOnBtn.gameObject.SetActive(on);
        notifiOffBtn.gameObject.SetActive(!on);
        co_delayCheckNoti = null;
    }

    public void OnClickMusic(float volume)
    {
        Util.PlaySoundName("Button");
        // The slider value works as a switch: anything above 0.1 is on, so 0.05 turns sound off
        // and 0.5 turns it on.
        musicStatus = volume > 0.1f;
        Util.gSetAudio(musicStatus);
        musicOnBtn.gameObject.SetActive(musicStatus);
        musicOffBtn.gameObject.SetActive(!musicStatus);
    }
    public void OnClickRateus()
    {
        Util.PlaySoundName("Button");
        InterfaceManager.goToAppStore();
    }
    public void OnClickTerms()
    {
        Util.PlaySoundName("button_pop2");
        InterfaceManager.openUrlInAPP(MainAppUtil.TermsURL);
    }
    public void OnClickPrivacy()
    {
        Util.PlaySoundName("button_pop2");
        InterfaceManager.openUrlInAPP(MainAppUtil.Instance.PrivacyURL);
    }

    public Action<bool> OnRestore;
    public void OnClickRestore()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        // Without a network the alert is shown and the method returns before the button is
        // disabled or the overlay raised.
        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
        // The button stays disabled and the overlay stays up until Restore runs, which undoes
        // both.
        restoreBtn.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        // When subscriptions were never initialised, the purchase component is skipped and the
        // failure message is shown at once.
        if (MainAppUtil.Instance.initSubscription)
        {
            MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = OnRestore;
            MainAppUtil.Instance.inAppPurchase.Restore();
        }
        else
        {
            Restore(false);
        }
    }
    public void OnClickPremium()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        Subscription.OpenUI("setting", () =>
        {
            RefreshStore();
        });
    }
    public void OnClickClose()
    {
        Close();
    }



    /// <summary>
    /// Refreshes the store through a MapController on the object named Canvas; when none is found
    /// nothing happens.
    /// </summary>
    private void RefreshStore()
    {
        GameObject go = GameObject.Find("Canvas");
        if (go != null && go.GetComponent<MapController>() != null)
        {
            go.GetComponent<MapController>().RefreshStore();
        }
    }

    /// <summary>
    /// Success needs ret to be true and, after UpdateSubscription, isSubscription to be set. ret
    /// true without an active subscription still falls through to the failure message.
    /// </summary>
    private void Restore(bool ret)
    {
        restoreBtn.GetComponent<Button>().enabled = true;
        if (ret)
        {
            MainAppUtil.Instance.UpdateSubscription();
            if (MainAppUtil.Instance.isSubscription)
            {
                RefreshStore();
                MainAppUtil.Instance.SubscriptChange();
                block.gameObject.SetActive(false);
                Debug.Log("Subscription RestoreSuccess");
                if (MainAppUtil.Instance.IsChinese)
                {
                    InterfaceManager.popAlertDialog("恢复购买成功！");
                }
                else
                {
                    InterfaceManager.popAlertDialog("Restore successfully!");
                }
                return;
            }
        }

        block.gameObject.SetActive(false);
        Debug.Log("Subscription RestoreFail");
        if (MainAppUtil.Instance.IsChinese)
        {
            InterfaceManager.popAlertDialog("没有恢复购买。");
        }
        else
        {
            InterfaceManager.popAlertDialog("No purchases were restored.");
        }
    }
    private void OnDisable()
    {
        // Detaching the handler keeps a late restore result from calling Restore on a closed
        // pop-up.
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
    }
}
