/*
 * Drives the app shell through EngineHost. Each test first registers the scenes, resources and
 * bundle assets the game code will ask for, then taps, drags and advances frames or seconds. It
 * then checks the active scene, PlayerPrefs, database values and the state of UI objects. The
 * static helpers build pop-up, settings, character, SelectPerson and CreatePerson prefabs in code
 * and register each one under the bundle and asset name the game loads it by, so they must run
 * before the screen that opens them. Every test ends by asserting that EngineHost.Errors is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using Game.Tests.Scenes;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The app shell: loading page, map of rooms, pop-ups, settings, languages, reset, character creation and decoration.
    public class AppShellTests : EngineTest
    {
        /// <summary>
        /// The loading page is where entering a room leads, and the map scene is where a room's
        /// back button returns to; the tests wait on these names through
        /// SceneManager.GetActiveScene().
        /// </summary>
        const string LoadingScene = "MainApp_LoadingPage", MapSceneName = "MainApp_MainPage";

        // An installed scene bundle: it holds its scene.
        static void SceneBundle(string bundle, string scene) { EngineHost.RegisterBundleAsset(bundle, scene, new TextAsset { name = scene }); }

        // The app list the map reads (Resources/DetailConfig): level1 paid, level2 coming soon, level3 free.
        static void Rooms()
        {
            // The tests expect only level2 (isOpen false) to show a lock, grey material and no
            // play button, and a tap on it only records coming_soon. Its version field is what
            // reaches nextAppVersion when level3 is entered, so level3 gives 4.
            EngineHost.RegisterResource("DetailConfig", new TextAsset(@"{""decorateVersion"":1,""appList"":[
                {""name"":""level1"",""isOpen"":true,""version"":2,""isLock"":true},
                {""name"":""level2"",""isOpen"":false,""version"":1,""isLock"":true},
                {""name"":""level3"",""isOpen"":true,""version"":4,""isLock"":false}]}"));
        }

        /// <summary>
        /// Every UI node in these helpers goes through Player.Scenes.Ui, so the prefabs here are
        /// built the same way as the scenes Player.Scenes builds.
        /// </summary>
        static RectTransform Ui(string name, Transform parent, Vector2 size, params System.Type[] components) { return Player.Scenes.Ui(name, parent, size, components); }

        // A pop-up prefab of a bundle: the full-screen root with its BasePopUp, the dimming mask and the container that scales in.
        static void Popup<T>(string bundle, string name, System.Action<T, RectTransform> fill) where T : BasePopUp
        {
            // EngineHost.Prefab runs the callback on the new object with the listed components
            // already on it, so the cast to RectTransform and GetComponent<T> below depend on both
            // types being in that list.
            var go = EngineHost.Prefab(name, g =>
            {
                var root = (RectTransform)g.transform;
                // Sizing the root to the screen lets the mask child, made the same size, cover the
                // whole screen.
                root.sizeDelta = new Vector2(Screen.width, Screen.height);
                var popup = g.GetComponent<T>();
                popup.mask = Ui("mask", root, root.sizeDelta, typeof(Image)).GetComponent<Image>();
                popup.container = Ui("container", root, new Vector2(700, 500));
                // An empty array and three fresh events, so none of these pop-up fields is left
                // null when the pop-up starts.
                popup.animDisables = new Graphic[0];
                popup.onStartEvent = new UnityEvent(); popup.onShowEvent = new UnityEvent(); popup.onCloseEvent = new UnityEvent();
                // Each caller adds its own labels and buttons inside the container, the part of
                // the pop-up that scales in.
                fill(popup, popup.container);
            }, typeof(RectTransform), typeof(T));
            // ShowPopup and the map's menu find the prefab by this bundle and name pair, for
            // example "mainapp/mainapp_setting.unity3d" and "Setting".
            EngineHost.RegisterBundleAsset(bundle, name, go);
        }

        // A button with its Text child "text", calling the handler the inspector set, with its argument.
        static GameObject Button(string name, Transform parent, Vector2 pos, Object target, string call, params object[] args)
        {
            // 160 by 80 with an Image, so the button is a target that EngineHost.Tap can press.
            var b = Ui(name, parent, new Vector2(160, 80), typeof(Image), typeof(Button));
            b.anchoredPosition = pos;
            // The child is named "text" and sized like the button; GetComponentInChildren<Text> on
            // the button finds it.
            Ui("text", b, b.sizeDelta, typeof(Text));
            // The click is bound to the named method on target with args as its argument: false or
            // true, 0f or 1f, or an int, depending on the call.
            EngineHost.Wire(b.GetComponent<Button>().onClick, target, call, args);
            return b.gameObject;
        }
        /// <summary>
        /// A bare 400 by 60 Text with no Button, used for titles and info lines.
        /// </summary>
        static Text Label(string name, Transform parent) { return Ui(name, parent, new Vector2(400, 60), typeof(Text)).GetComponent<Text>(); }

        // The settings pop-up (bundle mainapp/mainapp_setting.unity3d): each switch's two buttons lie on one spot, one shown at a time.
        static void SettingsPrefab()
        {
            // The settings test, the language test and the map's setting button all open this one
            // prefab.
            Popup<SettingController>("mainapp/mainapp_setting.unity3d", "Setting", (s, c) =>
            {
                Label("title", Ui("titlebg", c, new Vector2(400, 80)));
                // notifiOn and notifiOff share the point (150, 120), as musicOn and musicOff share
                // (150, 20). Which one is active shows the current state, and tapping it sends the
                // value that flips that state.
                s.notifiOnBtn = Button("notifiOn", c, new Vector2(150, 120), s, "OnClickNofifi", false).transform;
                s.notifiOffBtn = Button("notifiOff", c, new Vector2(150, 120), s, "OnClickNofifi", true).transform;
                // The sound test taps musicOn, which sends 0f, and expects audio off with musicOff
                // shown. musicOff then sends 1f and turns it back on.
                s.musicOnBtn = Button("musicOn", c, new Vector2(150, 20), s, "OnClickMusic", 0f).transform;
                s.musicOffBtn = Button("musicOff", c, new Vector2(150, 20), s, "OnClickMusic", 1f).transform;
                s.rateusBtn = Button("rateus", c, new Vector2(-200, -80), s, "OnClickRateus").transform;
                s.termsBtn = Button("terms", c, new Vector2(-200, -160), s, "OnClickTerms").transform;
                s.privacyBtn = Button("privacy", c, new Vector2(0, -160), s, "OnClickPrivacy").transform;
                Ui("Image", s.termsBtn, new Vector2(100, 10)); Ui("Image", s.privacyBtn, new Vector2(100, 10));
                s.restoreBtn = Button("restore", c, new Vector2(200, -160), s, "OnClickRestore").transform;
                s.premiumBtn = Button("premium", c, new Vector2(0, -230), s, "OnClickPremium").transform;
                s.closeBtn = Button("close", c, new Vector2(320, 220), s, "OnClickClose").transform;
                // The block hangs from the pop-up's root, not the container, covers the whole
                // screen and starts hidden.
                s.block = Ui("block", s.transform, new Vector2(Screen.width, Screen.height), typeof(Image));
                s.block.gameObject.SetActive(false);
            });
        }

        // The character prefabs of mainapp/mainapp_model.unity3d: a Spine skeleton holding the slots its ModelSpineManager names.
        static void Models()
        {
            // One prefab per age, each paired with its own ModelSpineManager subtype.
            foreach (var (age, type) in new[] { ("adult", typeof(AdultSpine)), ("kid", typeof(KidSpine)), ("baby", typeof(BabySpine)) })
            {
                // This "rig" object is not registered. It only lets InitBoneList fill boneList so
                // the slot names can be read from it.
                var rig = (ModelSpineManager)EngineHost.Prefab("rig", null, type).GetComponent(type);
                rig.InitBoneList();
                // Slot name paired with display name, in boneList order; the same list feeds the
                // skeleton data and the separator slots below.
                var slots = rig.boneList.Select(b => new KeyValuePair<string, string>(b.slotName, b.displayName)).ToList();
                // The skeleton is built from that slot list, so it holds every slot its
                // ModelSpineManager names, with one skin, "default".
                var data = SkeletonDataAsset.Create(age, slots, new[] { "default" }, new Dictionary<string, float> { { "20huanzhuang1", 1f }, { "21huanzhuang2", 1f } });
                var prefab = EngineHost.Prefab(age, g =>
                {
                    var graphic = g.AddComponent<SkeletonGraphic>();
                    graphic.skeletonDataAsset = data;
                    // Every slot is a separator slot, keyed by slot name.
                    graphic.separatorSlotNames = slots.Select(x => x.Key).ToArray();
                    // With raycastTarget off, the character never catches a press, so taps land on
                    // the pedestal or button under it.
                    graphic.raycastTarget = false;
                    ((ModelSpineManager)g.AddComponent(type)).age = age;
                }, typeof(RectTransform));
                // Each prefab is registered under its age name; after a character is created,
                // SelectPerson holds one as lift/PersonPos/kid.
                EngineHost.RegisterBundleAsset("mainapp/mainapp_model.unity3d", age, prefab);
            }
        }

        // SelectPerson (mainapp/mainapp_select_person.unity3d): a row of pedestals made from one template, each lifting the character standing on it.
        static void SelectPersonPrefab()
        {
            // The prefab root is sized to the screen, like the pop-ups.
            var go = EngineHost.Prefab("SelectPerson", g =>
            {
                var root = (RectTransform)g.transform;
                root.sizeDelta = new Vector2(Screen.width, Screen.height);
                var sp = g.GetComponent<SelectPerson>();
                // An exit button near the top-left corner, calling OnClickReturn.
                Button("Exit", root, new Vector2(-900, 650), sp, "OnClickReturn");
                sp.content = Ui("content", root, new Vector2(2000, 300));
                var person = Ui("Person", root, new Vector2(300, 400), typeof(Image), typeof(Button));
                // The click argument is the template's own RectTransform.
                EngineHost.Wire(person.GetComponent<Button>().onClick, sp, "OnClickPerson", person);
                // lift holds both the placeholder image "person" and the anchor "PersonPos". After
                // a character is made, the tests expect the placeholder hidden and the model under
                // PersonPos.
                var lift = Ui("lift", person, new Vector2(300, 300), typeof(Image));
                Ui("person", lift, new Vector2(200, 300), typeof(Image));
                Ui("PersonPos", lift, new Vector2(10, 10));
                // Hidden at first; the tests expect it shown once the pedestal holds a created
                // character.
                Button("delete", person, new Vector2(120, 180), sp, "OnClickDelete").SetActive(false);
                Ui("behind", person, person.sizeDelta, typeof(Image)); Ui("front", person, person.sizeDelta, typeof(Image));
                // The template stays inactive. After the map's person button, the tests expect
                // content to hold three pedestals, the first named "1".
                person.gameObject.SetActive(false);
                sp.personPrefab = person;
                sp.btnIap = Button("iap", root, Vector2.zero, sp, "OnClickIap").transform;
                sp.btnBanner = Button("banner", root, new Vector2(0, 600), sp, "OnClickBanner").transform;
                sp.moregame = Ui("moregame", root, new Vector2(160, 160), typeof(Image));
            }, typeof(RectTransform), typeof(SelectPerson));
            EngineHost.RegisterBundleAsset("mainapp/mainapp_select_person.unity3d", "SelectPerson", go);
        }

        // CreatePerson (mainapp/mainapp_create_person.unity3d), a screen-space canvas: the character's background, the first side bar
        // (its groups and the type button "0"), the lists of the second side bar (content[0]: adult, kid, baby) and the round buttons.
        static void CreatePersonPrefab()
        {
            // CreatePerson carries its own Canvas.
            var go = EngineHost.Prefab("CreatePerson", g =>
            {
                var root = (RectTransform)g.transform;
                // The root is centred on the screen. Screen points map one to one onto world
                // points, so positions under it read as screen pixels.
                root.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                root.sizeDelta = new Vector2(Screen.width, Screen.height);
                var cp = g.GetComponent<CreatePerson>();
                cp.bg = Ui("bg", root, root.sizeDelta, typeof(Image));
                Ui("shadow", root, new Vector2(600, 1200), typeof(Image));
                var panel = Ui("panel", root, new Vector2(600, 1200), typeof(Image));
                // The side panel sits 600 to the right of centre.
                panel.anchoredPosition = new Vector2(600, 0);
                cp.panel = panel;
                cp.btnReturn = Button("return", root, new Vector2(-900, 650), cp, "OnClickReturn").transform;
                // The complete button calls the same OnClickReturn as the return button.
                cp.btnComplete = Button("complete", root, new Vector2(-900, 450), cp, "OnClickReturn").transform;
                cp.btnReset = Button("reset", root, new Vector2(-900, -650), cp, "OnClickReset").transform;
                cp.firstSidebar = Ui("firstSidebar", cp.panel, new Vector2(600, 140));
                // Both the particle node and the block start hidden.
                cp.particle = Ui("particle", root, new Vector2(10, 10)); cp.particle.gameObject.SetActive(false);
                cp.block = Ui("block", root, root.sizeDelta); cp.block.gameObject.SetActive(false);
                cp.moregame = Ui("moregame", root, new Vector2(160, 160), typeof(Image));
                cp.slide = Ui("slide", cp.panel, new Vector2(400, 40), typeof(Slider)).GetComponent<Slider>();
                cp.ribbon = Ui("ribbon", cp.slide.transform, new Vector2(400, 40), typeof(Image)).GetComponent<Image>();
                var first = cp.firstContent = Ui("firstContent", cp.firstSidebar, new Vector2(600, 135));
                // Each path is walked part by part, and a part is only made where Find finds none,
                // so shared prefixes are built once. For example, "2/bg/1/bg/1" makes 2, bg, 1, bg
                // and 1, and the following "2/bg/1/bg/2" adds only the last node, 2.
                foreach (var path in new[] { "0/bg", "1/bg", "2/bg/1/bg/1", "2/bg/1/bg/2", "2/bg/2", "2/bg/3", "2/bg/4", "3/bg/1/bg/18", "3/bg/2", "3/bg/3", "3/bg/25", "3/bg/26", "3/bg/27" })
                {
                    Transform t = first;
                    foreach (var part in path.Split('/')) t = t.Find(part) ?? Ui(part, t, new Vector2(128, 128));
                }
                // The type button "0", the female hair button "2" and the royal clothes button "22", side by side.
                foreach (var (name, group, x) in new[] { ("0", "0/bg", 0), ("2", "1/bg", 140), ("22", "3/bg/3", 280) })
                {
                    // Each button goes into the group its path names, so "22" ends up at
                    // 3/bg/3/22, where the clothes test taps it.
                    var button = Ui(name, first.Find(group), new Vector2(128, 128), typeof(Image), typeof(Button));
                    button.anchoredPosition = new Vector2(x, 0);
                    // Every one of these buttons gets a "bg" child the size of the button.
                    Ui("bg", button, button.sizeDelta, typeof(Image));
                }
                // There are four lists under one scroll view, and content[0] is the one the scroll
                // view shows first.
                cp.secondScroll = Ui("secondScroll", cp.panel, new Vector2(600, 900), typeof(ScrollRect)).GetComponent<ScrollRect>();
                cp.content = new RectTransform[4];
                for (int i = 0; i < 4; i++) cp.content[i] = Ui("content" + i, cp.secondScroll.transform, new Vector2(600, 900));
                cp.secondScroll.content = cp.content[0];
                for (int i = 0; i < 3; i++)
                {
                    // The buttons are named "0", "1" and "2" and placed at x = -200, 0 and 200.
                    // The tests tap "0" for the adult and "1" for the kid.
                    var b = Ui(i.ToString(), cp.content[0], new Vector2(180, 240), typeof(Image), typeof(Button));
                    b.anchoredPosition = new Vector2(-200 + 200 * i, 300);
                    Ui("select", b, b.sizeDelta, typeof(Image));
                }
                // content[1], the item list: "0" takes the item off, the others preview an item in their mask.
                for (int i = 0; i < 4; i++)
                {
                    var b = Ui(i.ToString(), cp.content[1], new Vector2(180, 240), typeof(Image), typeof(Button));
                    // Three buttons per row: i = 0 to 2 lie at y = 300 with x = -200, 0 and 200. i
                    // = 3 wraps to x = -200, y = 300 - 260 = 40.
                    b.anchoredPosition = new Vector2(-200 + 200 * (i % 3), 300 - 260 * (i / 3));
                    Ui("select", b, b.sizeDelta, typeof(Image));
                    // The previews are expected under "mask" as copies named after the age, such
                    // as mask/kid, next to the "icon" image.
                    Ui("icon", Ui("mask", b, b.sizeDelta), b.sizeDelta, typeof(Image));
                }
            }, typeof(RectTransform), typeof(Canvas), typeof(CreatePerson));
            // CreatePerson is only found after SelectPerson opens it from this bundle.
            EngineHost.RegisterBundleAsset("mainapp/mainapp_create_person.unity3d", "CreatePerson", go);
        }

        [Fact]
        public void LoadingPageFillsItsBarAndAsksForTheNextAppsScene()
        {
            LoadingPage page = null;
            // page is only set when the loading scene is built, so waiting for it to be non-null
            // means the scene is up.
            EngineHost.RegisterScene(LoadingScene, () => page = Player.Scenes.Loading());
            // The target scene is empty; only its name becoming active is checked.
            EngineHost.RegisterScene("Level7Page", () => { });
            SceneBundle("mainapp/mainapp_loadingpage.unity3d", LoadingScene);
            SceneBundle("level7/level7_level7page_scene.unity3d", "Level7Page");

            // The arguments are the app, the bundle and scene name of the room, and version 1, and
            // they lead through the loading page.
            MainAppUtil.Instance.EnterApp("level7", "level7/level7_level7page_scene.unity3d", "Level7Page", 1);
            Assert.True(EngineHost.Until(() => page != null, 1f));
            // After 0.3 seconds the bar must be partly filled but not done, and the room not yet
            // active, so loading is expected to take time.
            EngineHost.Seconds(0.3f);
            Assert.InRange(page.progress.fillAmount, 0.05f, 0.95f);
            Assert.NotEqual("Level7Page", SceneManager.GetActiveScene().name);

            // Once the room scene is active, the bar is expected completely full.
            Assert.True(EngineHost.Until(() => SceneManager.GetActiveScene().name == "Level7Page", 5f));
            Assert.Equal(1f, page.progress.fillAmount);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void MapShowsComingSoonRoomsLockedAndATapOnAnOpenRoomEntersIt()
        {
            Rooms();
            // Every test that opens the map sets this key to 1 first.
            PlayerPrefs.SetInt("first_enter_room", 1);
            // An empty loading scene gives the room that is entered a scene to switch to.
            EngineHost.RegisterScene(LoadingScene, () => { });
            SceneBundle("mainapp/mainapp_loadingpage.unity3d", LoadingScene);
            var map = Player.Scenes.Map();
            EngineHost.Frames(2);
            // Rooms are children of map.level named by number, so Room(2) is level2 of the app
            // list.
            Transform Room(int n) => map.level.Find(n.ToString());

            // Without a subscription, the store button is expected shown.
            Assert.False(MainAppUtil.Instance.isSubscription);
            Assert.True(map.btnStore.gameObject.activeSelf);
            Assert.True(Room(2).Find("lock").gameObject.activeSelf);
            Assert.False(Room(2).Find("play").gameObject.activeSelf);
            Assert.Same(map.grayMat, Room(2).GetComponent<Image>().material);
            Assert.False(Room(1).Find("lock").gameObject.activeSelf);
            Assert.False(Room(3).Find("lock").gameObject.activeSelf);

            // After the tap, 1.5 seconds pass; entering nothing is checked by nextApp staying
            // empty.
            EngineHost.Tap(Room(2).gameObject);
            EngineHost.Seconds(1.5f);
            Assert.Equal("coming_soon", PlayerPrefs.GetString("sub_app_status", ""));
            Assert.Equal("", PlayerPrefs.GetString("nextApp", ""));

            // The free, open room leads into the loading scene, with its name, scene name, version
            // and status saved for that page.
            EngineHost.Tap(Room(3).gameObject);
            Assert.True(EngineHost.Until(() => SceneManager.GetActiveScene().name == LoadingScene, 2f));
            Assert.Equal("level3", PlayerPrefs.GetString("nextApp", ""));
            Assert.Equal("Level3Page", PlayerPrefs.GetString("nextAppSceneName", ""));
            Assert.Equal(4, PlayerPrefs.GetInt("nextAppVersion", 0));
            Assert.Equal("unlocked", PlayerPrefs.GetString("sub_app_status", ""));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AnAlertOpensAndItsButtonsCallBack()
        {
            // The answers are 1 for left, 2 for right, 3 for middle and 0 for close; the middle
            // and close buttons start hidden.
            Popup<AlertController>("mainapp/mainapp_alerts.unity3d", "Alert", (a, c) =>
            {
                a.title = Label("title", c); a.info = Label("info", c);
                a.leftBtn = Button("left", c, new Vector2(-150, -150), a, "OnClickBtn", 1);
                a.rightBtn = Button("right", c, new Vector2(150, -150), a, "OnClickBtn", 2);
                a.middleBtn = Button("middle", c, new Vector2(0, -150), a, "OnClickBtn", 3);
                a.closeBtn = Button("close", c, new Vector2(300, 200), a, "OnClickBtn", 0);
                a.middleBtn.SetActive(false); a.closeBtn.SetActive(false);
                // middleText needs the true argument because middleBtn is inactive, and
                // GetComponentInChildren without it skips inactive children.
                a.leftText = a.leftBtn.GetComponentInChildren<Text>(); a.rightText = a.rightBtn.GetComponentInChildren<Text>(); a.middleText = a.middleBtn.GetComponentInChildren<Text>(true);
            });
            var answers = new List<int>();

            // The callback adds each answer to the list, so the list shows how many times and with
            // what it was called.
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.DownloadCancel, answers.Add);
            EngineHost.Seconds(1f);
            // The shown alert is looked up by its object name "[Alert]".
            var alert = GameObject.Find("[Alert]").GetComponent<AlertController>();
            Assert.Equal("CANCEL NOW", alert.title.text);
            Assert.Equal("NO", alert.rightText.text);

            EngineHost.Tap(alert.rightBtn);
            // Right after the tap nothing is answered. The answer 2 comes after a second, when the
            // alert is also gone.
            Assert.Empty(answers);
            EngineHost.Seconds(1f);
            Assert.Equal(new[] { 2 }, answers);
            Assert.Null(GameObject.Find("[Alert]"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SwipesOnTheMapHoldEveryPageAndWrapPastBothEnds()
        {
            PlayerPrefs.SetInt("first_enter_room", 1);
            var map = Player.Scenes.Map();
            EngineHost.Frames(2);
            // A finger drags sideways from the room icon nearest the screen's centre.
            void Swipe(float dx)
            {
                // A drag starts from the room whose screen x is closest to the screen's middle, so
                // it begins on an icon and not on empty space.
                var from = map.level.Cast<Transform>().Select(t => EngineHost.ScreenPoint(t.gameObject)).OrderBy(p => Mathf.Abs(p.x - Screen.width / 2f)).First();
                EngineHost.Drag(from, from + new Vector2(dx, 0));
                EngineHost.Seconds(0.4f);
            }
            // The precision argument compares to one decimal place. The map starts at -2810, the
            // page of room 5, not at the first page.
            Assert.Equal(-2810, map.content.localPosition.x, 1);   // the page of room 5, the first one entered
            // Each swipe of -400 moves one page on, and the steps are uneven: 1820, 2170, 2100,
            // then 1980.
            foreach (var page in new[] { -4630, -6800, -8900, -10880 })
            {
                Swipe(-400);
                Assert.Equal(page, map.content.localPosition.x, 1);
            }
            // The first page is at -940, so wrapping past the last page lands at -940, not at the
            // starting -2810.
            Swipe(-800);   // past the last page: the first
            Assert.Equal(-940, map.content.localPosition.x, 1);
            Swipe(800);    // past the first page: the last
            Assert.Equal(-10880, map.content.localPosition.x, 1);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheBackButtonOfARoomReturnsToTheMap()
        {
            Rooms();
            PlayerPrefs.SetInt("first_enter_room", 1);
            MapController map = null;
            EngineHost.RegisterScene(MapSceneName, () => map = Player.Scenes.Map());
            SceneBundle("mainapp/mainapp_mainpage.unity3d", MapSceneName);
            // The back button is built inactive under the test canvas. It is activated only after
            // its Image, Button and a _roomIndex of 1 are set, so it starts with all of them in
            // place.
            var back = Inactive("BackButton", Player.Scenes.Canvas());
            back.AddComponent<RectTransform>().sizeDelta = new Vector2(160, 160);
            back.AddComponent<Image>();
            back.AddComponent<Button>();
            Set(back.AddComponent<MainApp.UIBackButton>(), "_roomIndex", 1);
            back.SetActive(true);
            EngineHost.Frame();

            EngineHost.Tap(back);
            // The map is expected back within a second, loaded from its registered bundle.
            Assert.True(EngineHost.Until(() => SceneManager.GetActiveScene().name == MapSceneName, 1f));
            EngineHost.Frames(2);
            // This compares with Unity's == null, which is true for a destroyed object, so the old
            // scene's button is gone.
            Assert.True(back == null);
            // The fresh map still reads the app list, so room 2 is locked again; sub_app_id goes
            // back to mainapp.
            Assert.True(map.level.Find("2/lock").gameObject.activeSelf);
            Assert.Equal("mainapp", PlayerPrefs.GetString("sub_app_id", ""));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SettingsSwitchSoundOffAndOnAndUtilObeys()
        {
            Rooms();
            PlayerPrefs.SetInt("first_enter_room", 1);
            // Both clips are registered under Util.SoundFolder: the map's 30-second music and a
            // 0.2-second button sound.
            EngineHost.RegisterResource(Util.SoundFolder + "map", EngineHost.Clip("map", 30f));
            EngineHost.RegisterResource(Util.SoundFolder + "Button", EngineHost.Clip("Button", 0.2f));
            SettingsPrefab();
            var map = Player.Scenes.Map();
            EngineHost.Frames(2);
            // Among AudioManager's AudioSources, the one holding the map clip is the music.
            var bgm = System.Array.Find(AudioManager.Instance.GetComponents<AudioSource>(), a => a.clip != null && a.clip.name == "map");
            Assert.True(bgm.isPlaying);

            EngineHost.Tap(map.transform.Find("Menu/setting").gameObject);
            EngineHost.Seconds(1f);
            // The instance is found by its "(Clone)" name, which instantiating the "Setting"
            // prefab gives it.
            var settings = GameObject.Find("Setting(Clone)").GetComponent<SettingController>();
            Assert.True(settings.musicOnBtn.gameObject.activeSelf);

            EngineHost.Tap(settings.musicOnBtn.gameObject);
            Assert.False(Util.gGetAudioIsOn());
            Assert.False(bgm.isPlaying);
            Assert.True(settings.musicOffBtn.gameObject.activeSelf);
            // While audio is off, PlaySoundName("Button") must add nothing to EngineHost.Played.
            int played = EngineHost.Played.Count;
            Util.PlaySoundName("Button");
            Assert.Equal(played, EngineHost.Played.Count);

            EngineHost.Tap(settings.musicOffBtn.gameObject);
            Assert.True(Util.gGetAudioIsOn());
            Assert.True(bgm.isPlaying);
            Util.PlaySoundName("Button");
            // After audio is back on, the newest entry in Played is the button clip.
            Assert.Equal("Button", EngineHost.Played[EngineHost.Played.Count - 1].clip);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TextsImagesAndSettingsFollowTheSystemLanguage()
        {
            // The system language is set before anything reads it; finally restores English for
            // whatever runs next.
            Application.systemLanguage = SystemLanguage.ChineseSimplified;
            try
            {
                SettingsPrefab();
                var canvas = Player.Scenes.Canvas();
                // Tip stays inactive until its text child and ATips are on it.
                var tip = Inactive("Tip", canvas);
                tip.AddComponent<RectTransform>();
                tip.AddComponent<Image>();
                Ui("Text", tip.transform, new Vector2(300, 60), typeof(MultiLanguageText));
                var tips = tip.AddComponent<ATips>();
                tip.SetActive(true);
                var badge = Ui("Badge", canvas, new Vector2(10, 10), typeof(MultiLanguageImage)).GetComponent<MultiLanguageImage>();

                // The first argument is the Chinese text and the second the English one; with
                // Chinese, "欢迎" is expected.
                tips.OnCreate(new MultiLanguageItem<string>("欢迎", "Welcome"));
                // The image is expected to take the Chinese sprite's size, 300 by 120, rather than
                // the English one's 280 by 90.
                badge.SetMultiLanguageSprite(new MultiLanguageItem<Sprite>(EngineHost.Sprite("badge_cn", 300, 120), EngineHost.Sprite("badge_en", 280, 90)));
                MainAppUtil.Instance.ShowPopup("mainapp/mainapp_setting.unity3d", "Setting");
                EngineHost.Seconds(1f);

                Assert.True(MainAppUtil.Instance.IsChinese);
                Assert.Equal("欢迎", tip.GetComponentInChildren<MultiLanguageText>().text);
                Assert.Equal("badge_cn", badge.sprite.name);
                Assert.Equal(new Vector2(300, 120), badge.rectTransform.sizeDelta);
                // The title sits at container/titlebg/title, the path SettingsPrefab built, and is
                // expected in Chinese.
                Assert.Equal("设置", GameObject.Find("Setting(Clone)").transform.Find("container/titlebg/title").GetComponent<Text>().text);
                Assert.Empty(EngineHost.Errors);
            }
            finally { Application.systemLanguage = SystemLanguage.English; }
        }

        [Fact]
        public void ResetClearsTheRoomsSavedStateAndKeepsTheRest()
        {
            Rooms();
            PlayerPrefs.SetInt("first_enter_room", 1);
            // The reset button answers 1 and close answers 0.
            Popup<ResetController>("mainapp/mainapp_reset.unity3d", "Reset", (r, c) =>
            {
                r.title = Label("title", c); r.info = Label("info", c);
                r.btn = Button("reset", c, new Vector2(0, -150), r, "OnClickBtn", 1);
                r.closeBtn = Button("close", c, new Vector2(320, 220), r, "OnClickBtn", 0);
                r.btnText = r.btn.GetComponentInChildren<Text>();
            });
            var db = SQLiteExtension.SQLite.Instance;
            // These values are set before the map opens, so the reset has something to clear.
            PlayerPrefs.SetString("create_model_0_age", "kid");
            PlayerPrefs.SetInt("create_model_0_room", 2);
            PlayerPrefs.SetString("create_model_0_35", "casual-3-0");
            PlayerPrefs.SetString("default_model_0_35", "casual-2-0");
            PlayerPrefs.SetInt("default_model_0_emotion", 3);
            PlayerPrefs.SetInt("Level1_table", 1);
            db.SetValue("Level1", "doll_position", "12,40");
            db.SetValue("Level3", "doll_position", "7,9");
            var map = Player.Scenes.Map();
            EngineHost.Frames(2);

            EngineHost.Tap(map.transform.Find("Menu/reset").gameObject);
            EngineHost.Seconds(1f);
            // The reset is confirmed by tapping the button that answers 1.
            EngineHost.Tap(GameObject.Find("Reset(Clone)").GetComponent<ResetController>().btn);
            EngineHost.Seconds(1f);

            Assert.Null(GameObject.Find("Reset(Clone)"));
            // Afterwards create_model_0_age and create_model_0_room are emptied, create_model_0_35
            // is deleted, and default_model_0_35 is set to "royal-16-0". Emotion and Level1_table
            // become 0, Level1's doll_position row goes, and Level3's stays "7,9".
            Assert.Equal("", PlayerPrefs.GetString("create_model_0_age", "?"));
            Assert.Equal(0, PlayerPrefs.GetInt("create_model_0_room", -1));
            Assert.False(PlayerPrefs.HasKey("create_model_0_35"));
            Assert.Equal("royal-16-0", PlayerPrefs.GetString("default_model_0_35", ""));
            Assert.Equal(0, PlayerPrefs.GetInt("default_model_0_emotion", -1));
            Assert.Equal(0, PlayerPrefs.GetInt("Level1_table", -1));
            Assert.Null(db.GetValue("Level1", "doll_position"));
            Assert.Equal("7,9", db.GetValue("Level3", "doll_position"));
            Assert.Empty(EngineHost.Errors);
        }

        // The map's person button opens SelectPerson; its first pedestal, tapped twice, opens CreatePerson on it.
        static (SelectPerson, Transform, CreatePerson) OpenCreatePerson()
        {
            Rooms();
            PlayerPrefs.SetInt("first_enter_room", 1);
            // Models and both screens must be registered before the map's person button loads
            // them.
            Models(); SelectPersonPrefab(); CreatePersonPrefab();
            var map = Player.Scenes.Map();
            EngineHost.Frames(2);

            EngineHost.Tap(map.transform.Find("Menu/pinchPerson").gameObject);
            // Three frames let SelectPerson build its pedestals.
            EngineHost.Frames(3);
            var select = GameObject.Find("SelectPerson(Clone)").GetComponent<SelectPerson>();
            var first = select.content.Find("1");
            Assert.Equal(3, select.content.childCount);
            // The first tap and, 0.6 seconds later, a second tap on the same pedestal; four frames
            // then let CreatePerson appear.
            EngineHost.Tap(first.gameObject);
            EngineHost.Seconds(0.6f);
            EngineHost.Tap(first.gameObject);
            EngineHost.Frames(4);
            return (select, first, GameObject.Find("CreatePerson(Clone)").GetComponent<CreatePerson>());
        }

        [Fact]
        public void ACharacterMadeInCreatePersonIsKeptAndStandsChosenInSelectPerson()
        {
            var (select, first, create) = OpenCreatePerson();
            // The first pedestal's character is index 0.
            Assert.Equal(0, create.restoreIndex);

            // "1" in the type list is the kid; the return button then saves and closes.
            EngineHost.Tap(create.content[0].Find("1").gameObject);
            EngineHost.Frames(2);
            EngineHost.Tap(create.btnReturn.gameObject);
            EngineHost.Seconds(1.2f);

            // create is destroyed, so Unity's == null is true; the character is saved as
            // create_model_0 with create_model_current set to 0.
            Assert.True(create == null);
            Assert.Equal("kid", PlayerPrefs.GetString("create_model_0_age", ""));
            Assert.Equal(0, PlayerPrefs.GetInt("create_model_current", -1));
            // The pedestal now shows the kid model at scale one in place of the placeholder, with
            // its delete button shown.
            Assert.False(first.Find("lift/person").gameObject.activeSelf);
            var kid = first.Find("lift/PersonPos/kid").GetComponent<ModelSpineManager>();
            Assert.Equal("create_model_0", kid.modelName);
            Assert.Equal(Vector3.one, kid.transform.localScale);
            Assert.True(first.Find("delete").gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CreatePersonPreviewsEachHairAndClothesItemOnACopyOfTheCharacter()
        {
            var (_, _, create) = OpenCreatePerson();
            var items = create.content[1];
            EngineHost.Tap(create.content[0].Find("1").gameObject);   // kid
            EngineHost.Frames(2);
            EngineHost.Tap(create.firstContent.Find("1/bg/2").gameObject);   // female hair
            EngineHost.Seconds(0.6f);
            // Items 1 to 3 each hold a kid copy at scale 0.47, lowered by 91. Item 0 takes the
            // item off and is not checked.
            for (int i = 1; i < 4; i++)
            {
                var preview = items.GetChild(i).Find("mask/kid");
                Assert.Equal(Vector3.one * 0.47f, preview.localScale);
                Assert.Equal(new Vector3(0, -91, 0), preview.localPosition);
            }
            // "0/bg/0" is the type button, which brings back the list of types.
            EngineHost.Tap(create.firstContent.Find("0/bg/0").gameObject);   // back to the types
            EngineHost.Seconds(0.6f);
            EngineHost.Tap(create.content[0].Find("0").gameObject);   // adult
            EngineHost.Frames(2);
            EngineHost.Tap(create.firstContent.Find("3/bg/3/22").gameObject);   // royal clothes
            EngineHost.Seconds(0.6f);
            for (int i = 1; i < 4; i++)
            {
                // After switching to the adult, the adult copies are at 0.3 and the kid copies
                // remain but at zero scale.
                Assert.Equal(Vector3.one * 0.3f, items.GetChild(i).Find("mask/adult").localScale);
                Assert.Equal(Vector3.zero, items.GetChild(i).Find("mask/kid").localScale);
            }
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ADecorationDraggedIntoTheRoomIsKept()
        {
            const string pics = "decorate/dec_pic_texture.unity3d", pic = "Assets/ElsaDex/Decorate/Texture/pic/type5/";
            // Ten 200 by 200 sprites, each named by its full asset path within the pics bundle.
            for (int i = 1; i <= 10; i++) EngineHost.RegisterBundleAsset(pics, pic + i + ".png", EngineHost.Sprite(pic + i + ".png", 200, 200));
            EngineHost.RegisterBundleAsset("decorate/dec_itemmenu.unity3d", "ItemMenu", EngineHost.Prefab("ItemMenu", g =>
            {
                var menu = g.GetComponent<ItemMenu>();
                foreach (var b in new[] { "deleteBtn1", "deleteBtn2", "flipBtn1", "flipBtn2", "topBtn1", "topBtn2" })
                    typeof(ItemMenu).GetField(b).SetValue(menu, Ui(b, g.transform, new Vector2(60, 60), typeof(Image), typeof(Button)));
            }, typeof(RectTransform), typeof(ItemMenu)));
            EngineHost.RegisterScene("DecoratePage", () => DecorateScene.Build());
            EngineHost.LoadScene("DecoratePage");
            // 1.6 seconds let the decorate page finish starting before the tab is tapped.
            EngineHost.Seconds(1.6f);
            var dc = Object.FindObjectOfType<DecorateController>();
            // Tab "4" opens the pictures whose item the test later expects to have DragItem type
            // 5.
            EngineHost.Tap(dc.content1.Find("4").gameObject);
            EngineHost.Frames(2);

            var item = dc.content4.Find("1");
            Vector3 home = item.position;
            // Screen points are world points here, so the placed copy under content/common is
            // expected at (800, 600, 0) while the menu item returns home.
            EngineHost.DragObject(item.gameObject, new Vector2(800, 600));
            EngineHost.Seconds(0.2f);
            var placed = dc.content.Find("common/1");
            Assert.Equal(new Vector3(800, 600, 0), placed.position);
            Assert.Equal(home, item.position);

            // Loading the scene again builds it from scratch, so the copy found there must come
            // from saved state: position, sprite name, enabled Image and type.
            EngineHost.LoadScene("DecoratePage");
            EngineHost.Seconds(0.5f);
            dc = Object.FindObjectOfType<DecorateController>();
            var kept = dc.content.Find("common/1");
            Assert.Equal(new Vector3(800, 600, 0), kept.position);
            Assert.Equal(pic + "1.png", kept.GetComponent<Image>().sprite.name);
            Assert.True(kept.GetComponent<Image>().enabled);
            Assert.Equal(5, kept.GetComponent<DragItem>().type);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
