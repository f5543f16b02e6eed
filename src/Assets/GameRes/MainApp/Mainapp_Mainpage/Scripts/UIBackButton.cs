/*
 * Back-to-map button. A click plays a button sound and reports a "play" analytics event with the
 * room and the floored time spent. It then loads the main page asset bundle and, once the bundle
 * is available, frees memory and loads the main page scene. After the scene load is requested, it
 * sends a second event, marked locked or unlocked, for rooms that have a matching entry in the
 * detail config. The time spent comes from whoever subscribes to GetUsedTime.
 */
using MainApp;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace MainApp
{
    [RequireComponent(typeof(Button))]
    public class UIBackButton : MonoBehaviour
    {
        /// <summary>
        /// Room number used in the analytics labels and, minus one, as the index into the config's
        /// app list.
        /// </summary>
        [SerializeField]
        private int _roomIndex;
        private Button _button;
        /// <summary>
        /// Invoked once per back action. With several subscribers the C# delegate returns the last
        /// subscriber's value, and with none the time is 0.
        /// </summary>
        public event Func<float> GetUsedTime;

        private void Awake()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(HandleOnClick);
        }

        private void HandleOnClick()
        {
            Util.PlaySoundName("button_pop2", 1f, 0f, null);
            BackToMap();
        }

        //自制混淆代码 勿动
        void pricessworld()
        {

            int worldskill = 111;

            if (worldskill != 1 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2)
            {

            }
            else
            {

            }

        }

        //自制混淆代码 勿动

        public void BackToMap()
        {
            // For example, a subscriber returning 73.8 makes time_spent "73" after Math.Floor.
            float usedTime = GetUsedTime?.Invoke() ?? 0f;
            AnalyticsManager.SendEvent("play", new Dictionary<string, string>
            {
                { "room", $"room{_roomIndex}" },
                {
                    "tool",
                    "back_to_map"
                },
                {
                    "time_spent",
                    Math.Floor(usedTime).ToString()
                }
            }, false);
            AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_mainpage.unity3d", delegate (AssetBundle obj)
            {
                // If the bundle is null, nothing else happens: there is no scene change and no
                // second event.
                if (obj != null)
                {
                    Util.ClearMemory();
                    // SceneManager.LoadScene in single mode completes on the next frame, so the
                    // code after it in this callback still runs in the current scene.
                    SceneManager.LoadScene("MainApp_MainPage");
                    // Only rooms 1 to Length - 1 qualify, so with 5 entries rooms 1 to 4 pass and
                    // read entries 0 to 3.
                    if (_roomIndex > 0 && _roomIndex < MainAppUtil.Instance.detailConfig.appList.Length)
                    {
                        DetailConfig.SubAppConfig subAppConfig = MainAppUtil.Instance.detailConfig.appList[_roomIndex - 1];
                        // status is "locked" only on iOS or Android when the entry's isLock is
                        // set, and on any other platform it is "unlocked".
                        AnalyticsManager.SendEvent("subapp_back_to_map", new Dictionary<string, string>
                        {
                            { "sub_app_id", $"room{_roomIndex}" },
                            { "times", SQLiteExtension.SQLite.Instance.GetValue("mainapp", "subapp_click", 0).ToString() },
                            { "placement", "map_button" },
                            { "show", "none" },
                            { "status", (Util.IsIOS() && subAppConfig.isLock) || (Util.IsAndroid() && subAppConfig.isLock) ? "locked" : "unlocked" }
                        }, false);
                    }
                }
            });
        }
    }
}
