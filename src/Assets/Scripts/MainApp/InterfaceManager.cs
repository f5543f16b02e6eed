// Stand-in for the phone's native interface: each call is logged; no network, no notification permission, no store update; links open through Application.OpenURL.
using UnityEngine;

public static class InterfaceManager
{
    static bool s_UserNotification;

    // Test-only switch: the phone has no network unless a test sets this (and resets it itself). Nothing in src/ or player/ sets it.
    public static bool TestNetAvailable;

    public static bool netAvailable { get { return TestNetAvailable; } }

    public static void popAlertDialog(string message) { Debug.Log("[Native] alert: " + message); }

    public static void openUrlInAPP(string url) { Debug.Log("[Native] open url in app: " + url); Application.OpenURL(url); }

    public static bool isTablet()
    {
        float inches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
        return inches >= 7f;
    }

    public static void goToNotificationSettings() { Debug.Log("[Native] notification settings"); }

    public static void autoRateUs() { Debug.Log("[Native] rate us"); }

    public static void goToAppStore()
    {
        Debug.Log("[Native] app store");
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public static bool isSysNotificationEnabled() { return false; }

    public static bool isUserNotificationEnabled() { return s_UserNotification; }

    public static bool getUpdateStatus() { return false; }

    public static void QuitGame() { Debug.Log("[Native] quit"); Application.Quit(); }

    public static void goNetworkSetting() { Debug.Log("[Native] network settings"); }

    public static void registerNotification() { Debug.Log("[Native] register notification"); }

    public static void switchNotificationStatus(bool isOn) { Debug.Log("[Native] notification " + (isOn ? "on" : "off")); s_UserNotification = isOn; }
}
