// The app shell's scenes as their scene files hold them (the tests' copy of player/Scenes.cs: tests cannot reference the player).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests.Scenes
{
    public static class MapScene
    {
        // A UI object: a RectTransform of that size under `parent`, with the components given.
        public static RectTransform Ui(string name, Transform parent, Vector2 size, params Type[] components)
        {
            var rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
            foreach (var c in components) rt.gameObject.AddComponent(c);
            rt.SetParent(parent, false);
            rt.sizeDelta = size;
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

        // MainApp_LoadingPage: the loading bar, the back button and the animation that LoadingPage points at.
        public static LoadingPage Loading()
        {
            var canvas = Canvas();
            var page = canvas.gameObject.AddComponent<LoadingPage>();
            var bar = Ui("LoadingBar", canvas, new Vector2(500, 40), typeof(CanvasGroup));
            page.loadingBarGroup = bar.GetComponent<CanvasGroup>();
            page.progress = Ui("progress", bar, new Vector2(450, 30), typeof(Image)).GetComponent<Image>();
            page.progress.fillAmount = 0f;
            page.cursor = Ui("cursor", bar, new Vector2(40, 40), typeof(Image));
            page.backBtn = Ui("backBtn", canvas, new Vector2(72, 72), typeof(Image), typeof(Button));
            EngineHost.Wire(page.backBtn.GetComponent<Button>().onClick, page, "OnClickBackBtn");
            page.ani = Ui("ani", canvas, new Vector2(600, 600), typeof(LoadingAnim));
            return page;
        }

        // MainApp_MainPage: MapController on the canvas, one icon a room of the app list (the first ones on screen), the menu and the store buttons.
        public static MapController Map()
        {
            var canvas = Canvas();
            canvas.gameObject.SetActive(false);
            var map = canvas.gameObject.AddComponent<MapController>();
            var scroll = Ui("Scroll View", canvas, canvas.sizeDelta, typeof(ScrollRect));
            var content = Ui("Content", scroll, new Vector2(14000, 1536));
            scroll.GetComponent<ScrollRect>().content = content;
            var level = Ui("level", content, content.sizeDelta);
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
            canvas.gameObject.SetActive(true);
            return map;
        }
    }
}
