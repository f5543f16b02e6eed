using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Tests
{
    // An older room's scene as its scene file holds it: "GameUI" (UIController and the room's ClickEvent) with the room's content
    // under BG/Scroll View/Viewport/Content, DragParent and the edge check points; the character prefab the people side bar
    // copies; and what the app holds that the controller loads as it starts (the room list, the menu with its side bars and buttons,
    // the item locks, the characters' Spine models, the water splash).
    public static class OlderRoom
    {
        public const string ContentPath = "GameUI/BG/Scroll View/Viewport/Content";
        public const string MenuBundle = "mainapp/mainapp_menu.unity3d";
        public const string LockBundle = "mainapp/mainapp_itemlocked.unity3d";
        public const string ParticleBundle = "mainapp/mainapp_common_particles.unity3d";
        /// <summary>
        /// Counts of the menu's expression icons (named "1" to "15"), action icons ("1" to "8") and
        /// page dots ("dot0" to "dot4"). RegisterMenu builds exactly this many.
        /// </summary>
        public const int Faces = 15, Actions = 8, PageDots = 5;

        // Builds room `level` (UIController.nowLevel; its AppId, the key of its saved state, is "Level" + level) with `clickEvent`
        // (the room's ClickEvent type, e.g. typeof(ClickEventLevel2); null: the base ClickEvent) beside the controller on GameUI.
        // `content` adds the room's objects under Content (given as its argument) before the scene wakes up, as the scene file
        // holds them, fields set; `setup` may set more of GameUI before it wakes. Then the scene wakes and runs until the controller
        // has its menu: Awake and Start of every object run, the buttons and side bars set up, the people side bar filled
        // (the app's default characters, those created in the maker, and the ones saved in this room put back where they were).
        public static UIController Build(int level, Type clickEvent = null, Action<Transform> content = null, Action<UIController> setup = null)
        {
            // A fresh start of the app reads its character list again (and saves the default characters into this install).
            typeof(ModelConfig).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The map saves the room it opens; the controller takes its nowLevel from there (outside the editor).
            PlayerPrefs.SetInt("last_app_id", level);
            // All bundle assets must be registered before GameUI is activated, because the
            // controller loads them as it starts.
            RegisterModels();
            RegisterMenu();
            RegisterLocks();
            EngineHost.RegisterBundleAsset(ParticleBundle, "WaterSurfaceSplash", EngineHost.Prefab("WaterSurfaceSplash", go => go.AddComponent<Particle2DSystem>(), typeof(RectTransform)));
            // Only one EventSystem is made; later builds in the same run reuse it.
            if (GameObject.Find("EventSystem") == null) new GameObject("EventSystem").AddComponent<EventSystem>();

            var root = new GameObject("GameUI");
            // GameUI stays inactive until the end of Build, so no Awake runs before the content,
            // the controller's fields and `setup` are in place.
            root.SetActive(false);
            var rt = root.AddComponent<RectTransform>();
            // The canvas sits at the screen's centre; on a 2048×1536 screen that is (1024, 768),
            // with the rect covering the whole screen.
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            root.AddComponent<Canvas>();
            var bg = Rect("BG", rt, Vector2.zero, rt.sizeDelta);
            var view = Rect("Scroll View", bg, Vector2.zero, rt.sizeDelta);
            var viewport = Rect("Viewport", view, Vector2.zero, rt.sizeDelta);
            var cont = Rect("Content", viewport, Vector2.zero, rt.sizeDelta);
            var scroll = view.gameObject.AddComponent<ScrollRect>();
            scroll.content = cont; scroll.viewport = viewport; scroll.horizontal = true; scroll.vertical = false;
            Rect("DragParent", rt, Vector2.zero, rt.sizeDelta);
            // The edge check points are 10 wide and full height, centred on the left and right
            // screen edges (x = ∓width/2 from the centre).
            Rect("checkPointL", rt, new Vector2(-Screen.width / 2f, 0), new Vector2(10, Screen.height));
            Rect("checkPointR", rt, new Vector2(Screen.width / 2f, 0), new Vector2(10, Screen.height));

            var ui = root.AddComponent<UIController>();
            // A null `clickEvent` adds the base ClickEvent, so the room always has one.
            root.AddComponent(clickEvent ?? typeof(ClickEvent));
            ui.nowLevel = level;
            ui.cont = cont;
            ui.adult = Character();
            // `content` runs before `setup` and both run while GameUI is inactive. Objects they
            // add wake together with the controller.
            content?.Invoke(cont);
            setup?.Invoke(ui);
            root.SetActive(true);
            // This waits at most 2 seconds of engine time. On timeout the exception lists every
            // error logged so far.
            if (!EngineHost.Until(() => ui.Menu != null && ui.peopleContent != null, 2f))
                throw new InvalidOperationException("the room's menu was not set up: " + string.Join(" | ", EngineHost.Errors));
            // Objects made in the frame the menu appeared get their Start only on a later frame,
            // so one more frame runs before returning.
            EngineHost.Frame();
            return ui;
        }

        public static UIController Build<T>(int level, Action<Transform> content = null, Action<UIController> setup = null) where T : ClickEvent
        {
            return Build(level, typeof(T), content, setup);
        }

        // The character prefab (UIController.adult): the drag body the people side bar copies; its Spine model comes from the model bundle.
        public static Transform Character()
        {
            // The body is 200×400 and its collider matches that size. Each named part is a 100×100
            // child with a collider of the same size.
            return EngineHost.Prefab("adult", go =>
            {
                var t = go.AddComponent<RectTransform>();
                t.sizeDelta = new Vector2(200, 400);
                go.AddComponent<Image>();
                go.AddComponent<UGUIDrag>();
                // Kinematic: code moves the body and gravity never does.
                go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                go.AddComponent<BoxCollider2D>().size = t.sizeDelta;
                foreach (var part in new[] { "body", "body_1", "Head", "Hair", "HandL", "HandR" })
                    Rect(part, t, Vector2.zero, new Vector2(100, 100)).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
                Rect("particle_eat", t, Vector2.zero, Vector2.zero).gameObject.AddComponent<Particle2DSystem>();
                Rect("particle_logo", t, Vector2.zero, Vector2.zero);
                // The layer names are comma-separated, with no spaces.
                go.AddComponent<DragToolPlayer>().ColLayers = "room,sitroom,sleeproom,waterroom";
            }).transform;
        }

        // The Spine models of the model bundle (adult, kid, baby), each a SkeletonGraphic whose skeleton holds the slots its class names and the animations it plays,
        // with the node of its emoji effects (DragToolPlayer.PlayEmoji).
        public const string ModelBundle = "mainapp/mainapp_model.unity3d";
        public static void RegisterModels()
        {
            // Reflection on a private static field: if ModelSpineManager renames or drops
            // `animationNames`, this line throws.
            var names = (string[])typeof(ModelSpineManager).GetField("animationNames", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Empty and duplicate names are dropped, and every animation is given a length of 1
            // second.
            var animations = names.Where(n => !string.IsNullOrEmpty(n)).Distinct().Select(n => new KeyValuePair<string, float>(n, 1f)).ToList();
            foreach (var (age, type) in new[] { ("adult", typeof(AdultSpine)), ("kid", typeof(KidSpine)), ("baby", typeof(BabySpine)) })
            {
                // This rig is used only to read the slot list of its class; it is not the
                // registered model.
                var rig = (ModelSpineManager)EngineHost.Prefab("rig", null, type).GetComponent(type);
                rig.InitBoneList();
                var slots = rig.boneList.Select(b => new KeyValuePair<string, string>(b.slotName, b.displayName)).ToList();
                // Each age gets a skeleton with that class's slots, a single "default" skin and
                // every animation name.
                var data = SkeletonDataAsset.Create(age, slots, new[] { "default" }, animations);
                var model = EngineHost.Prefab(age, go =>
                {
                    go.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 600);
                    var graphic = go.AddComponent<SkeletonGraphic>();
                    graphic.skeletonDataAsset = data;
                    // Every slot is also a separator slot.
                    graphic.separatorSlotNames = slots.Select(x => x.Key).ToArray();
                    ((ModelSpineManager)go.AddComponent(type)).age = age;
                    Rect("effect", go.transform, Vector2.zero, Vector2.zero);
                });
                EngineHost.RegisterBundleAsset(ModelBundle, age, model);
            }
        }

        // The menu prefab of the menu bundle, as the controller finds its parts by name: a canvas over the screen, each button anchored
        // to its corner (the controller places them from there), the side bars waiting below the screen's bottom edge.
        static void RegisterMenu()
        {
            // The screen size is read once, so the menu matches the screen as it was when
            // registered.
            float w = Screen.width, h = Screen.height;
            var menu = EngineHost.Prefab("Menu", go =>
            {
                var m = go.AddComponent<RectTransform>();
                m.sizeDelta = new Vector2(w, h);
                m.position = new Vector3(w / 2f, h / 2f, 0f);
                go.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
                // Corner keeps the position as an offset from the new anchor; a button at (0, 0)
                // anchored (1, 1) is centred on the top-right corner.
                var store = Corner(Button("store", m, Vector2.zero), 1, 1);
                // The language tips sit 160 left of and 40 below the store button's centre,
                // hidden.
                foreach (var tip in new[] { "ch", "en" }) Image(tip, store, new Vector2(-160, -40)).gameObject.SetActive(false);
                Corner(Button("home", m, Vector2.zero), 0, 1);
                Corner(Button("people", m, Vector2.zero), 1, 0);
                Corner(Button("expressionaction", m, Vector2.zero), 0, 0);
                foreach (var hidden in new[] { "expression", "action", "create" }) Corner(Button(hidden, m, Vector2.zero), 0, 0).gameObject.SetActive(false);
                Corner(Button("close", m, Vector2.zero), 1, 0).gameObject.SetActive(false);
                // The page arrows are 100 wide, 60 in from their side and 212 up from the bottom,
                // hidden.
                Corner(Button("left", m, new Vector2(60, 212), 100), 0, 0).gameObject.SetActive(false);
                Corner(Button("right", m, new Vector2(-60, 212), 100), 1, 0).gameObject.SetActive(false);
                Corner(Button("[MoreGameButton]", m, Vector2.zero), 1, 0.5f);

                // The bar is anchored at the bottom centre at y = -306. With the pivot moved to
                // its bottom, the 306-tall bar spans -306 to 0, just under the screen.
                var sides = Corner(Rect("expressionactionsidebar", m, new Vector2(0, -306), new Vector2(w, 306)), 0.5f, 0);
                sides.pivot = new Vector2(0.5f, 0);
                var faces = Rect("expression", sides, Vector2.zero, new Vector2(w, 218));
                var faceList = ScrollList(faces, new Vector2(1200, 218));
                faceList.gameObject.AddComponent<HorizontalLayoutGroup>();
                // Face icons "1" to "15" sit at x = 150 to 2250 in the list, each with an "icon"
                // child.
                for (int i = 1; i <= Faces; i++) Image("icon", Image(i.ToString(), faceList, new Vector2(i * 150, 0)), Vector2.zero);
                // Icon "0" sits outside the scrolling list, directly under "expression".
                Image("icon", Image("0", faces, new Vector2(700, 28)), Vector2.zero);
                var actions = Rect("action", sides, new Vector2(0, -250), new Vector2(w, 218));
                // Action icons run from x = -450 (i = 1) to 600 (i = 8), 150 apart.
                for (int i = 1; i <= Actions; i++) Image("icon", Image(i.ToString(), actions, new Vector2(i * 150 - 600, 27)), Vector2.zero);

                var dots = Corner(Rect("pagedot", m, new Vector2(0, 20), new Vector2(200, 20)), 0.5f, 0);
                // The page dots sit 40 apart, at x = 0 to 160.
                for (int i = 0; i < PageDots; i++) Image("dot" + i, dots, new Vector2(i * 40, 0), 20);
                dots.gameObject.SetActive(false);

                var people = Corner(Rect("peoplesidebar", m, Vector2.zero, new Vector2(w, 424)), 0.5f, 0);
                // With the pivot at the top, the 424-tall people bar hangs entirely below the
                // bottom edge.
                people.pivot = new Vector2(0.5f, 1);
                var list = ScrollList(people, new Vector2(w, 424));
                list.name = "Content1";   // the people list, as the drag tools know it
                var hit = list.gameObject.AddComponent<BoxCollider2D>();
                // The list's pivot is its left edge, so the rect spans 0 to w from it. An offset
                // of w/2 centres the collider on that span.
                hit.size = new Vector2(w, 424); hit.offset = new Vector2(w / 2f, 0);
                var mask = Image("mask", people, Vector2.zero);
                mask.sizeDelta = new Vector2(w, 424);
                mask.gameObject.SetActive(false);
            });
            EngineHost.RegisterBundleAsset(MenuBundle, "Menu", menu);
        }

        /// <summary>
        /// Anchors are changed first and the saved position is written back after, so `pos` always
        /// ends up measured from the new anchor point.
        /// </summary>
        static RectTransform Corner(RectTransform rt, float x, float y)
        {
            var pos = rt.anchoredPosition;
            rt.anchorMin = rt.anchorMax = new Vector2(x, y);
            rt.anchoredPosition = pos;
            return rt;
        }

        // The lock badges of the item-lock bundle: an image (tagged for the code that clears them) with a padlock and an unlock button.
        static void RegisterLocks()
        {
            foreach (var (name, tag) in new[] { ("ItemAdsLock", "AdsLock"), ("ItemSubscripLock", "SubscripLock") })
            {
                var badge = EngineHost.Prefab(name, go =>
                {
                    var t = go.AddComponent<RectTransform>();
                    t.sizeDelta = new Vector2(60, 60);
                    go.AddComponent<Image>();
                    go.tag = tag;
                    Image("lock", t, Vector2.zero).gameObject.SetActive(false);
                    Button("unlock", t, Vector2.zero).gameObject.SetActive(false);
                });
                EngineHost.RegisterBundleAsset(LockBundle, name, badge);
            }
            // The lock particles are an empty RectTransform prefab.
            EngineHost.RegisterBundleAsset(LockBundle, "ItemLockedParticles", EngineHost.Prefab("ItemLockedParticles", null, typeof(RectTransform)));
        }

        // A scroll view under `parent` and its content, the list the controller fills: the content grows to the right from the view's left edge.
        static RectTransform ScrollList(RectTransform parent, Vector2 size)
        {
            var view = Rect("Scroll View", parent, Vector2.zero, size);
            var content = Rect("Content", view, Vector2.zero, size);
            // With anchors and pivot at the left middle and position zero, the list's left edge
            // sits on the view's left edge.
            content.anchorMin = content.anchorMax = content.pivot = new Vector2(0, 0.5f);
            content.anchoredPosition = Vector2.zero;
            var scroll = view.gameObject.AddComponent<ScrollRect>();
            // The view is its own viewport. Scrolling is horizontal only.
            scroll.content = content; scroll.viewport = view; scroll.vertical = false;
            return content;
        }

        // UI objects of a scene or prefab: a rect at `pos` (anchored to the parent's centre), an image (a tap target), a button.
        public static RectTransform Rect(string name, Transform parent, Vector2 pos, Vector2 size)
        {
            var go = new GameObject(name);
            var rt = go.AddComponent<RectTransform>();
            // `false` keeps the local values, so `pos` is relative to the parent's centre whatever
            // the parent's world position.
            rt.SetParent(parent, false);
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            return rt;
        }

        /// <summary>
        /// Images default to 120×120 and buttons to 160×160.
        /// </summary>
        public static RectTransform Image(string name, Transform parent, Vector2 pos, float size = 120)
        {
            var rt = Rect(name, parent, pos, new Vector2(size, size));
            rt.gameObject.AddComponent<Image>();
            return rt;
        }

        public static RectTransform Button(string name, Transform parent, Vector2 pos, float size = 160)
        {
            var rt = Image(name, parent, pos, size);
            rt.gameObject.AddComponent<Button>();
            return rt;
        }
    }
}
