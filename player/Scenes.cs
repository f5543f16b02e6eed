// What the game's scenes hold (Unity keeps this in scene files): objects built with their serialized fields set.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        public const string First = "MainApp_LoadingPage";
        const string MapScene = "MainApp_MainPage";

        static Image s_Progress;
        static MapController s_Map;

        public static void Register()
        {
            EngineHost.RegisterScene(First, () => Loading());
            EngineHost.RegisterScene(MapScene, () => Map());
            // The app's installed scene bundles (each holds its scene; no other asset is needed here).
            foreach (var (bundle, scene) in new[] { ("mainapp/mainapp_mainpage.unity3d", MapScene), ("mainapp/mainapp_loadingpage.unity3d", First) })
                EngineHost.RegisterBundleAsset(bundle, scene, new TextAsset { name = scene });
        }

        // A UI object of the scene: a RectTransform of that size under `parent`, with the components given.
        public static RectTransform Ui(string name, Transform parent, Vector2 size, params Type[] components)
        {
            var rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
            foreach (var c in components) rt.gameObject.AddComponent(c);
            rt.SetParent(parent, false);
            rt.sizeDelta = size;
            return rt;
        }

        // Anchors and pivot at the parent's left edge, half way up.
        static RectTransform LeftEdge(RectTransform rt)
        {
            rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0f, 0.5f);
            rt.anchoredPosition = Vector2.zero;
            return rt;
        }

        // The scene's canvas, laid out in screen pixels and centred on the screen.
        public static RectTransform Canvas()
        {
            var rt = new GameObject("Canvas").AddComponent<RectTransform>();
            rt.gameObject.AddComponent<Canvas>();
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            return rt;
        }

        // MainApp_LoadingPage: the canvas with the loading bar, the back button and the animation; LoadingPage points at them.
        public static LoadingPage Loading()
        {
            var canvas = Canvas();
            var page = canvas.gameObject.AddComponent<LoadingPage>();
            var bar = Ui("LoadingBar", canvas, new Vector2(500, 40), typeof(CanvasGroup));
            page.loadingBarGroup = bar.GetComponent<CanvasGroup>();
            page.progress = Ui("progress", bar, new Vector2(450, 30), typeof(Image)).GetComponent<Image>();
            page.cursor = Ui("cursor", bar, new Vector2(40, 40), typeof(Image));
            page.backBtn = Ui("backBtn", canvas, new Vector2(72, 72), typeof(Image), typeof(Button));
            EngineHost.Wire(page.backBtn.GetComponent<Button>().onClick, page, "OnClickBackBtn");
            page.ani = Ui("ani", canvas, new Vector2(600, 600), typeof(LoadingAnim));
            page.progress.fillAmount = 0f;
            s_Progress = page.progress;
            return page;
        }

        // MainApp_MainPage: MapController on the canvas, one icon a room of the app list (the first ones on screen), the menu and the store buttons.
        public static MapController Map()
        {
            var canvas = Canvas();
            canvas.gameObject.SetActive(false);
            var map = canvas.gameObject.AddComponent<MapController>();
            // The view, its content and the rooms' layer hang from their left edges, as MapController's page positions imply: the
            // content's left edge moves between the view's (x = 0) and the view's width less the content's, which holds every page.
            var scroll = LeftEdge(Ui("Scroll View", canvas, canvas.sizeDelta, typeof(ScrollRect)));
            var content = LeftEdge(Ui("Content", scroll, new Vector2(14000, 1536)));
            scroll.GetComponent<ScrollRect>().content = content;
            var level = LeftEdge(Ui("level", content, canvas.sizeDelta));
            for (int i = 1; i <= MainAppUtil.Instance.detailConfig.appList.Length; i++)
            {
                var room = Ui(i.ToString(), level, new Vector2(240, 240), typeof(Image), typeof(Button));
                room.anchoredPosition = new Vector2(140 + 300 * i, 400);
                var icon = Ui("icon", room, room.sizeDelta, typeof(Image));
                Ui("en", icon, room.sizeDelta, typeof(Image));
                Ui("ch", icon, room.sizeDelta, typeof(Image)).gameObject.SetActive(false);
                Ui("lock", room, new Vector2(80, 100), typeof(Image)).gameObject.SetActive(false);
                Ui("play", room, new Vector2(100, 100), typeof(Image));
            }
            var menu = Ui("Menu", canvas, canvas.sizeDelta);
            // The menu's buttons, anchored to the screen's corners, each calling MapController's handler; the store button opens the shop.
            foreach (var (b, corner, call) in new[] { ("reset", 0, "OnClickReset"), ("store", 0, "OnClickStore"), ("setting", 0, "OnClickSetting"),
                ("pinchPerson", 1, "OnClickCreate"), ("decorate", 1, "OnClickDecorate"), ("[MoreGameButton]", 2, null) })
            {
                var btn = Ui(b, menu, new Vector2(160, 160), typeof(Image), typeof(Button));
                btn.anchorMin = btn.anchorMax = corner == 0 ? new Vector2(0, 1) : corner == 1 ? new Vector2(1, 1) : new Vector2(1, 0);
                if (call != null) EngineHost.Wire(btn.GetComponent<Button>().onClick, map, call);
            }
            ((RectTransform)menu.Find("setting")).anchoredPosition = new Vector2(111, -480);
            var store = menu.Find("store");
            Ui("en", store, new Vector2(200, 80), typeof(Image)).gameObject.SetActive(false);
            Ui("ch", store, new Vector2(200, 80), typeof(Image)).gameObject.SetActive(false);
            var buyAds = Ui("BuyAds", canvas, new Vector2(300, 300), typeof(Button));
            buyAds.anchorMin = buyAds.anchorMax = Vector2.zero;
            buyAds.anchoredPosition = new Vector2(200, 200);
            EngineHost.Wire(buyAds.GetComponent<Button>().onClick, map, "OnClickBuyAds");
            var offer = Ui("Image", buyAds, buyAds.sizeDelta, typeof(Image));
            foreach (var t in new[] { "tips", "tips_1" }) Ui("cn", Ui(t, offer, new Vector2(200, 60)), new Vector2(200, 60)).gameObject.SetActive(false);
            foreach (var c in "ABCDE") Ui("img" + c, offer, buyAds.sizeDelta, typeof(Image)).gameObject.SetActive(false);
            Ui("mask", canvas, canvas.sizeDelta, typeof(Image)).gameObject.SetActive(false);
            map.content = content;
            map.level = level;
            map.btnStore = store;
            map.btnBuyAds = buyAds;
            map.newSprite = EngineHost.Sprite("new", 120, 60);
            map.grayMat = new Material(Shader.Find("UI/Gray"));
            s_Map = map;
            canvas.gameObject.SetActive(true);
            return map;
        }

        // Runs the frames of the start and reports what happened.
        public static void Play()
        {
            Console.WriteLine("scene " + First + ": next app " + PlayerPrefs.GetString("nextApp", "mainapp"));
            int shown = -25;
            bool done = EngineHost.Until(() =>
            {
                int pct = (int)(s_Progress != null ? s_Progress.fillAmount * 100f : 0f);
                if (s_Progress != null && pct / 25 != shown / 25) { shown = pct; Console.WriteLine($"loading {pct}% at {Time.time:F2} s"); }
                return SceneManager.GetActiveScene().name == MapScene;
            }, 10f);
            if (!done) { Console.WriteLine("the loading page did not ask for " + MapScene); return; }
            Console.WriteLine($"scene asked for: {MapScene} at {Time.time:F2} s");

            EngineHost.Frames(2);
            var apps = MainAppUtil.Instance.detailConfig.appList;
            int locked = 0, paid = 0;
            var free = new System.Collections.Generic.List<string>();
            for (int i = 0; i < apps.Length; i++)
            {
                if (s_Map.level.Find((i + 1).ToString()).Find("lock").gameObject.activeSelf) locked++;
                else if (apps[i].isLock) paid++;
                else free.Add(apps[i].name);
            }
            Console.WriteLine($"map: {apps.Length} rooms, {apps.Length - locked} shown open, {locked} shown locked (coming soon); free: {string.Join(", ", free)}; paid: {paid} (a tap enters them with status \"locked\"); subscribed: {(MainAppUtil.Instance.isSubscription ? "yes" : "no")}; store button {(s_Map.btnStore.gameObject.activeSelf ? "shown" : "hidden")}");

            if (EngineHost.Until(() => SceneManager.GetActiveScene().name == First, 5f))
                Console.WriteLine($"first visit: the map enters {PlayerPrefs.GetString("nextApp", "")} (scene {PlayerPrefs.GetString("nextAppSceneName", "")}, status {PlayerPrefs.GetString("sub_app_status", "")}) through {First} at {Time.time:F2} s");
        }
    }
}
