/*
 * Each test registers fake bundle assets or scenes with EngineHost before building the component
 * under test, because loading starts once the component is active. It then advances simulated time
 * with Frames, Seconds or Until and checks sprites, log lines, live objects or the active scene.
 * The hair tests share Sample and differ only in whether the bundle holds the hair images. The
 * back button tests call BackToMapFrom once per room on a phone platform.
 */
using MAINAPP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Project classes that load their art from asset bundles through AssetBundleManager, and read the app's room list (DetailConfig).
    public class ServicesTests : EngineTest
    {
        /// <summary>
        /// The first hair test registers its sprites under this bundle name, and the missing-bundle
        /// test expects the same name in the log.
        /// </summary>
        const string HairBundle = "level17/level17_person_texture.unity3d";
        /// <summary>
        /// The index picks a folder: HairAsset(3, "hair_b_0") gives
        /// ".../hairmale/adult/3/hair_b_0.png".
        /// </summary>
        static string HairAsset(int index, string part) { return $"Assets/ElsaDex/Level17/Texture/CreatePerson/hairmale/adult/{index}/{part}.png"; }

        // Level 17's hair sample: four hair images, room 17.
        static HairSample Sample(out Image[] images)
        {
            var go = Inactive("HairSample");
            images = new Image[4];
            // The field order matches the images array, so images[2] goes under "_hairb0" and
            // images[3] under "_hairb1".
            string[] fields = { "_hair0", "_hair1", "_hairb0", "_hairb1" };
            var sample = go.AddComponent<HairSample>();
            for (int i = 0; i < 4; i++)
            {
                images[i] = Make<Image>(fields[i], go.transform);
                Set(sample, fields[i], images[i]);
            }
            Set(sample, "_roomID", 17);
            // The object is activated only after the four images and room 17 are set, so its
            // startup code runs with them in place.
            go.SetActive(true);
            return sample;
        }

        [Fact]
        public void HairSampleLoadsItsHairSpritesFromTheBundle()
        {
            // Only three of the four parts are registered, with no "hair_b_1", so the fourth image
            // is expected to end up hidden.
            EngineHost.RegisterBundleAsset(HairBundle, HairAsset(3, "hair_0"), EngineHost.Sprite("hair3_0", 200, 300));
            EngineHost.RegisterBundleAsset(HairBundle, HairAsset(3, "hair_1"), EngineHost.Sprite("hair3_1", 200, 300));
            EngineHost.RegisterBundleAsset(HairBundle, HairAsset(3, "hair_b_0"), EngineHost.Sprite("hair3_b_0", 200, 300));
            var sample = Sample(out var images);
            bool loaded = false;

            sample.StartCoroutine(sample.LoadFromAssetBundleAsync(3, () => loaded = true));
            // The completion callback sets loaded, and Until must report it true within 2
            // simulated seconds.
            Assert.True(EngineHost.Until(() => loaded, 2f));
            sample.ChangeHairVisual(3);
            Assert.Equal(3, sample.CurrentHairIndex);
            Assert.Equal("hair3_0", images[0].sprite.name);
            Assert.Equal("hair3_1", images[1].sprite.name);
            Assert.Equal("hair3_b_0", images[2].sprite.name);
            Assert.False(images[3].gameObject.activeSelf);
        }

        [Fact]
        public void HairSampleHasNoHairWhenItsBundleIsMissing()
        {
            var sample = Sample(out var images);
            bool loaded = false;

            sample.StartCoroutine(sample.LoadFromAssetBundleAsync(3, () => loaded = true));
            // This waits a fixed second instead of using Until, because the callback is not
            // expected to fire.
            EngineHost.Seconds(1f);
            sample.ChangeHairVisual(3);
            Assert.False(loaded);
            // Nothing loaded, so ChangeHairVisual(3) leaves the index at 0 and the first image
            // keeps no sprite.
            Assert.Equal(0, sample.CurrentHairIndex);
            Assert.Null(images[0].sprite);
            // The log line must name both the failure and the bundle, so a message about some
            // other bundle does not count.
            Assert.Contains(EngineHost.Lines, l => l.Contains("bundle not found") && l.Contains("level17_person_texture"));
        }

        [Fact]
        public void DecorationImageHiddenTheFrameItsUrlIsSetLoadsWhenShownAgain()
        {
            // As DragToolDeco does: the url of its image "a" is set, then "a" is hidden for a folded cloth, and shown when it is hung.
            var file = System.IO.Path.Combine(Application.persistentDataPath, "mainappraw/cloth/a.png");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            // The file only has to exist under persistentDataPath at the path the url below points
            // to.
            System.IO.File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            var image = Make<Image>("a");
            var asset = image.gameObject.AddComponent<DynamicAsset>();
            int inited = 0;
            asset.onInited.AddListener(() => inited++);
            asset.url = "/mainappraw/cloth/a.png";
            image.gameObject.SetActive(false);
            // Two frames pass while the image is hidden, so any load tied to the url being set
            // cannot finish yet.
            EngineHost.Frames(2);
            image.gameObject.SetActive(true);
            EngineHost.Frames(2);
            Assert.NotNull(image.sprite);
            // Exactly one onInited call shows the image was loaded once, after it was shown again,
            // and not twice.
            Assert.Equal(1, inited);
        }

        [Fact]
        public void ClosingPopUpPutsUpTheBlockLayerFromItsBundleUntilItIsGone()
        {
            // The prefab is registered under the name "BlockLayer" in the mainapp_block bundle,
            // which Close is expected to instantiate.
            var blockPrefab = EngineHost.Prefab("BlockLayer", null, typeof(RectTransform), typeof(Image), typeof(BlockLayer));
            EngineHost.RegisterBundleAsset("mainapp/mainapp_block.unity3d", "BlockLayer", blockPrefab);
            var go = Inactive("RatePopUp");
            ((RectTransform)go.AddComponent<RectTransform>()).sizeDelta = new Vector2(1024f, 760f);
            var popup = go.AddComponent<BasePopUp>();
            Set(popup, "mask", Make<Image>("Mask", go.transform));
            Set(popup, "container", Make<RectTransform>("Container", go.transform));
            Set(popup, "animDisables", new Graphic[0]);
            Set(popup, "onStartEvent", new UnityEvent());
            Set(popup, "onShowEvent", new UnityEvent());
            Set(popup, "onCloseEvent", new UnityEvent());
            go.SetActive(true);
            // 1.5 seconds lets the popup finish opening. No block layer may exist while it is
            // shown.
            EngineHost.Seconds(1.5f);
            Assert.Null(Object.FindObjectOfType<BlockLayer>());

            popup.Close();
            EngineHost.Seconds(0.1f);
            var block = Object.FindObjectOfType<BlockLayer>();
            Assert.NotNull(block);
            // The "(Clone)" suffix shows the layer was instantiated from the registered prefab and
            // was not created some other way.
            Assert.Equal("BlockLayer(Clone)", block.name);
            EngineHost.Seconds(1f);
            Assert.Null(Object.FindObjectOfType<BlockLayer>());
            // Unity's overloaded == treats a destroyed object as null, so this checks that closing
            // destroyed the popup itself.
            Assert.True(popup == null);
        }
    
        // A room's back button (UIBackButton, its room number set), tapped on a phone: it goes back to the map and reports the room's lock state.
        static string BackToMapFrom(int room)
        {
            var go = Inactive("BackButton");
            ((RectTransform)go.AddComponent<RectTransform>()).sizeDelta = new Vector2(120f, 120f);
            go.transform.position = new Vector3(100f, 1400f, 0f);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            Set(go.AddComponent<MainApp.UIBackButton>(), "_roomIndex", room);
            go.SetActive(true);
            EngineHost.Frame();
            // The log is cleared after the button's first frame, so the Single check later sees
            // only what the tap reported.
            EngineHost.Lines.Clear();

            EngineHost.Tap(go);
            EngineHost.Frames(3);
            Assert.Equal("MainApp_MainPage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // Assert.Single fails unless exactly one analytics line matches, and it returns that
            // line so the caller can check the status.
            return Assert.Single(EngineHost.Lines, l => l.StartsWith("[Analytics] subapp_back_to_map"));
        }

        [Fact]
        public void BackButtonReportsItsRoomsLockStateFromTheAppsRoomList()
        {
            // The main page is registered both as a bundle asset and as a scene, so going back to
            // the map can load it.
            EngineHost.RegisterBundleAsset("mainapp/mainapp_mainpage.unity3d", "MainApp_MainPage", new TextAsset("scene"));
            EngineHost.RegisterScene("MainApp_MainPage", () => { });
            var platform = Application.platform;
            // The platform is set to Android for the taps and restored in finally, so later tests
            // see the real platform even if an assert fails.
            Application.platform = RuntimePlatform.Android;
            try
            {
                // Room 5 is expected to be unlocked and room 6 locked in the app's room list.
                Assert.Contains("status=unlocked", BackToMapFrom(5));
                Assert.Contains("status=locked", BackToMapFrom(6));
            }
            finally { Application.platform = platform; }
            Assert.Empty(EngineHost.Errors);
        }
    }
}
