/*
 * Drives the shop code through the engine test host. Each test starts MainAppUtil and waits for
 * its store, then registers the prefab that a page loads from its asset bundle. It then opens the
 * page, or lets a locked room open it, and taps its buttons as a player would. Buy and restore
 * taps run inside WithNetwork, which clears InterfaceManager.TestNetAvailable again afterwards.
 * Results are read back from the host's logged lines, its error list and the flags on MainAppUtil
 * and InAppPurchase.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The shop (InAppPurchase started by MainAppUtil, the subscription page the program opens, a room's SceneLock, IapScene) over the billing stand-in, which answers unpaid.
    public class ShopTests : EngineTest
    {
        /// <summary>
        /// Bundle path that the Subscription7 prefab is registered under, so that opening the
        /// subscription page can load it from there.
        /// </summary>
        const string SubscriptionBundle = "mainapp/mainapp_subscription.unity3d";
        /// <summary>
        /// Size in pixels of every full-screen rect built here; Screen / 2, which is (1024, 768),
        /// is its centre, where pages are placed.
        /// </summary>
        static readonly Vector2 Screen = new Vector2(2048, 1536);

        // The program's start reaches MainAppUtil, which starts InAppPurchase; the store answers a frame later.
        static MainAppUtil StartShop()
        {
            var util = MainAppUtil.Instance;
            // Waits up to one second of engine time for initSubscription to become true; the
            // assert fails the test if the store has not reported back by then.
            Assert.True(EngineHost.Until(() => util.initSubscription, 1f));
            return util;
        }

        /// <summary>
        /// Makes a T under parent, adds a RectTransform when the new object has none, then sets the
        /// size and the position (for example (1024, 768) is the centre of Screen).
        /// </summary>
        static T Ui<T>(string name, Transform parent, Vector2 at, Vector2 size) where T : Component
        {
            var c = Make<T>(name, parent);
            var rt = c.GetComponent<RectTransform>() ?? c.gameObject.AddComponent<RectTransform>();
            rt.sizeDelta = size;
            rt.position = at;
            return c;
        }

        /// <summary>
        /// Builds the block overlay that a page's block field points at, with an inactive "ani"
        /// child; it starts hidden, and the unpaid-buy test expects it hidden again after the
        /// failed purchase.
        /// </summary>
        static Transform Block(Transform parent)
        {
            var block = Make<RectTransform>("block", parent);
            Inactive("ani", block);
            block.gameObject.SetActive(false);
            return block;
        }

        // The page "Subscription7" of the subscription bundle, as its prefab holds it.
        static void RegisterSubscription7()
        {
            // The page's object tree is built inside the callback, and the prefab is only
            // instantiated when the subscription page is opened from the bundle.
            var prefab = EngineHost.Prefab("Subscription7", go =>
            {
                var rt = go.AddComponent<RectTransform>();
                rt.sizeDelta = Screen;
                rt.position = Screen / 2;
                var page = go.AddComponent<Subscription7>();
                // The container is a full-screen Image whose CanvasGroup starts at alpha 0, so the
                // page begins invisible.
                page.container = Ui<Image>("container", go.transform, Screen / 2, Screen).gameObject.AddComponent<CanvasGroup>();
                page.container.alpha = 0;
                var c = page.container.transform;
                page.bg = Ui<RectTransform>("bg", c, Screen / 2, new Vector2(1060, 600));
                page.icon = Ui<Image>("icon", page.bg, Screen / 2, new Vector2(400, 400)).transform;
                page.btnBuy = Ui<Image>("btnBuy", page.bg, new Vector2(1024, 300), new Vector2(400, 120)).transform;
                // Only btnBuy, restore and btnClose get Button components; ShownPage wires their
                // clicks on the shown instance.
                page.btnBuy.gameObject.AddComponent<Button>();
                page.unlock = Ui<Image>("unlock", page.bg, new Vector2(1024, 450), new Vector2(300, 100)).transform;
                // unlocktext, under unlock, is where the page writes the trial and price line that
                // the price test compares exactly.
                page.unlocktext = Ui<Text>("unlocktext", page.unlock, new Vector2(1024, 450), new Vector2(300, 100));
                page.unlocktext.fontSize = 22;
                page.privacy = Ui<Text>("privacy", c, new Vector2(300, 100), new Vector2(200, 40));
                page.terms = Ui<Text>("terms", c, new Vector2(700, 100), new Vector2(200, 40));
                page.restore = Ui<Text>("restore", c, new Vector2(1700, 100), new Vector2(200, 40));
                page.restore.gameObject.AddComponent<Button>();
                page.scroll = Ui<RectTransform>("scroll", c, new Vector2(1024, 60), new Vector2(1600, 100));
                // info, under scroll, receives the long billing text whose beginning the price
                // test checks.
                page.info = Ui<Text>("info", page.scroll, new Vector2(1024, 60), new Vector2(1600, 100));
                var close = Ui<Image>("btnClose", c, Vector2.zero, new Vector2(100, 100));
                // Both anchors at (0, 1) pin the close button to the parent's top-left corner.
                close.rectTransform.anchorMin = close.rectTransform.anchorMax = new Vector2(0, 1);
                page.btnClose = close.transform;
                page.btnClose.gameObject.AddComponent<Button>();
                page.block = Block(go.transform);
            });
            EngineHost.RegisterBundleAsset(SubscriptionBundle, "Subscription7", prefab);
        }

        // The page once shown, its buttons calling it as the prefab's persistent calls do.
        static Subscription7 ShownPage()
        {
            // Polls for up to one second until a page exists, then looks it up a second time,
            // because Until only reports whether the condition held.
            Assert.True(EngineHost.Until(() => UnityEngine.Object.FindObjectOfType<Subscription7>() != null, 1f));
            var page = UnityEngine.Object.FindObjectOfType<Subscription7>();
            page.btnBuy.GetComponent<Button>().onClick.AddListener(page.OnClickBuy);
            page.btnClose.GetComponent<Button>().onClick.AddListener(page.OnClickClose);
            page.restore.GetComponent<Button>().onClick.AddListener(page.OnClickRestore);
            // Runs 0.8 seconds of engine time before handing the page back, so the tests' taps
            // land after whatever the page does when it first appears.
            EngineHost.Seconds(0.8f);
            return page;
        }

        // A locked room: GameUI with its scrolling background and menu, the SceneLock prefab put in the menu as UIController puts it.
        static SceneLock LockedRoom()
        {
            var ui = new GameObject("GameUI");
            var bg = Make<RectTransform>("BG", ui.transform);
            var scroll = Make<RectTransform>("Scroll View", bg).gameObject.AddComponent<ScrollRect>();
            scroll.content = Make<RectTransform>("Content", scroll.transform);
            var menu = Make<RectTransform>("Menu", ui.transform);
            var prefab = EngineHost.Prefab("SceneLock", go =>
            {
                var rt = go.AddComponent<RectTransform>();
                rt.sizeDelta = Screen;
                rt.position = Screen / 2;
                var sl = go.AddComponent<SceneLock>();
                var mask = Ui<Image>("mask", go.transform, Screen / 2, Screen);
                // The mask is fully transparent and its Button starts disabled; LockShown expects
                // it to be enabled once the subscription page has been closed, so SceneLock itself
                // must turn it on.
                mask.color = new Color(0, 0, 0, 0);
                mask.gameObject.AddComponent<Button>().enabled = false;
                sl.mask = mask.transform;
                // lockImg starts inactive, with "open" and "close" children; the locked-room tests
                // expect it to be active once the lock has shown its page.
                sl.lockImg = Inactive("lockImg", go.transform).transform;
                sl.lockImg.gameObject.AddComponent<CanvasGroup>();
                new GameObject("open").transform.SetParent(sl.lockImg, false);
                new GameObject("close").transform.SetParent(sl.lockImg, false);
                sl.label = new GameObject("label").transform;
                sl.label.SetParent(go.transform, false);
                sl.countDown = Inactive("countDown", go.transform).transform;
                sl.loading = Inactive("loading", go.transform).transform;
                sl.time = Make<Text>("time", sl.countDown);
            });
            // The lock is instantiated and put under Menu by hand, and its mask click is wired to
            // OnClickBuy on the instance, which is what the tests tap.
            var inst = UnityEngine.Object.Instantiate(prefab).transform;
            inst.SetParent(menu);
            var sceneLock = inst.GetComponent<SceneLock>();
            sceneLock.mask.GetComponent<Button>().onClick.AddListener(sceneLock.OnClickBuy);
            return sceneLock;
        }

        // The lock after its subscription page was shown and closed without buying.
        SceneLock LockShown()
        {
            // The order matters here: the shop is started and the page registered before the lock
            // exists. Within the following two seconds the page appears without any call from the
            // test, and ShownPage waits for it.
            StartShop();
            RegisterSubscription7();
            var sceneLock = LockedRoom();
            EngineHost.Seconds(2f);
            var page = ShownPage();
            EngineHost.Tap(page.btnClose.gameObject);
            EngineHost.Seconds(1f);
            // Unity's overloaded == makes a destroyed object compare equal to null, so this checks
            // that closing destroyed the page.
            Assert.True(page == null);
            return sceneLock;
        }

        static void WithNetwork(Action run)
        {
            // The flag is cleared in finally, so a failing assert inside run cannot leave it set
            // for later tests; the error check only runs when run did not throw.
            InterfaceManager.TestNetAvailable = true;
            try { run(); }
            finally { InterfaceManager.TestNetAvailable = false; }
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheStoreStartsWithEverySubscriptionAndPurchaseIdMainAppUtilLists()
        {
            var util = StartShop();
            // The ids the store was started with, in its product order, compared element by
            // element with MainAppUtil's subscriptions followed by its iaps.
            var ids = util.inAppPurchase.m_StoreController.products.all.Select(p => p.definition.id).ToList();
            var listed = util.subscriptions.Select(s => s.id).Concat(util.iaps.Select(i => i.id)).ToList();
            // The expected total is 1 + 1 + 53 + 4 = 59 listed ids.
            Assert.Equal(1 + 1 + 53 + 4, listed.Count);
            Assert.Equal(listed, ids);
            // Spot-checks the product types: the first subscription is registered as Subscription,
            // and iaps[5] as NonConsumable.
            Assert.Equal(ProductType.Subscription, util.inAppPurchase.m_StoreController.products.WithID(util.subscriptions[0].id).definition.type);
            Assert.Equal(ProductType.NonConsumable, util.inAppPurchase.m_StoreController.products.WithID(util.iaps[5].id).definition.type);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ThePageShowsThePriceAndPeriodOfItsSubscription()
        {
            StartShop();
            RegisterSubscription7();
            Subscription.OpenUI("test");
            var page = ShownPage();
            // An exact comparison, so the two leading spaces and the line break after the comma
            // are part of what the page must write.
            Assert.Equal("  3-day free trial,\nthen $4.99/week", page.unlocktext.text);
            Assert.StartsWith("$4.99 per week will be charged", page.info.text);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ABuyOnTheSubscriptionPageIsAnsweredUnpaidAndReported()
        {
            var util = StartShop();
            RegisterSubscription7();
            Subscription.OpenUI("test");
            var page = ShownPage();
            WithNetwork(() =>
            {
                EngineHost.Tap(page.btnBuy.gameObject);
                // The declined answer has to be logged within these three frames, because nothing
                // else runs before the asserts.
                EngineHost.Frames(3);
            });
            // The failure must appear both in the purchasing log, with PaymentDeclined, and as a
            // native alert. Both subscription flags stay false, and the page stays open with its
            // buy button enabled and its block hidden.
            Assert.Contains(EngineHost.Lines, l => l.Contains("Purchase failed - Product: 'princess.life.daycare.games.weekly.4.99'") && l.Contains("PaymentDeclined"));
            Assert.Contains("[Native] alert: Purchases Fail.", EngineHost.Lines);
            Assert.False(util.isSubscription);
            Assert.False(util.inAppPurchase.IsSubscribedTo());
            Assert.True(page != null && page.btnBuy.GetComponent<Button>().enabled);
            Assert.False(page.block.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ALockedRoomStaysLockedWhenTheBuyIsAnsweredUnpaid()
        {
            var sceneLock = LockShown();
            // LockShown leaves lockImg active and the mask button enabled; the unpaid tap below
            // must change neither.
            Assert.True(sceneLock.lockImg.gameObject.activeSelf);
            Assert.True(sceneLock.mask.GetComponent<Button>().enabled);

            WithNetwork(() =>
            {
                EngineHost.Tap(sceneLock.mask.gameObject);
                // After 1.5 seconds the lock must be unchanged and its loading object hidden
                // again.
                EngineHost.Seconds(1.5f);
            });
            Assert.Contains("[Native] alert: Purchases Fail.", EngineHost.Lines);
            Assert.True(sceneLock != null && sceneLock.lockImg.gameObject.activeSelf);
            Assert.True(sceneLock.mask.GetComponent<Button>().enabled);
            Assert.False(sceneLock.loading.gameObject.activeSelf);
            Assert.False(MainAppUtil.Instance.isSubscription);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void APaidBuyUnlocksTheRoom()
        {
            var sceneLock = LockShown();
            // Makes the purchasing module answer paid; it is reset in finally so that later tests
            // get unpaid answers again.
            StandardPurchasingModule.TestAnswersPaid = true;
            try
            {
                WithNetwork(() =>
                {
                    EngineHost.Tap(sceneLock.mask.gameObject);
                    EngineHost.Seconds(1.5f);
                });
            }
            finally { StandardPurchasingModule.TestAnswersPaid = false; }
            // A paid buy removes the lock, whose destroyed SceneLock compares equal to null, and
            // both MainAppUtil and InAppPurchase then report the subscription.
            Assert.True(sceneLock == null);
            Assert.True(MainAppUtil.Instance.isSubscription);
            Assert.True(MainAppUtil.Instance.inAppPurchase.IsSubscribedTo());
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void RestoreWithNothingToRestoreChangesNothing()
        {
            var util = StartShop();
            RegisterSubscription7();
            Subscription.OpenUI("test");
            var page = ShownPage();
            WithNetwork(() =>
            {
                EngineHost.Tap(page.restore.gameObject);
                EngineHost.Frames(3);
            });
            // Restore logs success even with nothing to restore, then a native alert says so; no
            // iap becomes isIaped and the restore button stays enabled.
            Assert.Contains("Restore Successful", EngineHost.Lines);
            Assert.Contains("[Native] alert: No purchases were restored.", EngineHost.Lines);
            Assert.False(util.isSubscription);
            Assert.DoesNotContain(util.iaps, i => i.isIaped);
            Assert.True(page != null && page.restore.GetComponent<Button>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheRoomShopShowsItsPriceAndNoPicturesWithoutNetwork()
        {
            StartShop();
            // IapScene as built here: a price Text at btnBuy1/mask/price, an icon inside an
            // inactive iconFrame, four label images and twelve sprites.
            var prefab = EngineHost.Prefab("IapScene", go =>
            {
                var rt = go.AddComponent<RectTransform>();
                rt.sizeDelta = Screen;
                rt.position = Screen / 2;
                go.AddComponent<Canvas>();
                go.AddComponent<Image>();
                var iap = go.AddComponent<IapScene>();
                iap.container = Make<RectTransform>("container", go.transform);
                iap.content = Make<RectTransform>("content", iap.container);
                var iconFrame = Inactive("iconFrame", iap.content);
                iap.icon = Make<Image>("icon", iconFrame.transform).transform;
                iap.labelName = Make<Image>("labelName", iap.content).transform;
                iap.labelName.gameObject.SetActive(false);
                iap.evaluate = Make<Image>("evaluate", iap.content).transform;
                iap.evaluate.gameObject.SetActive(false);
                iap.btnBuy1 = Make<Image>("btnBuy1", iap.content).transform;
                iap.btnBuy1.gameObject.AddComponent<Button>();
                var mask = Make<Image>("mask", iap.btnBuy1);
                Make<Text>("price", mask.transform);
                iap.btnBuy2 = Make<Image>("btnBuy2", go.transform).transform;
                iap.btnBuy2.gameObject.AddComponent<Button>();
                iap.btnClose = Make<Image>("btnClose", go.transform).transform;
                iap.restore = Make<Image>("restore", go.transform).transform;
                iap.privacy = Make<Image>("privacy", go.transform).transform;
                iap.terms = Make<Image>("terms", go.transform).transform;
                iap.block = Block(go.transform);
                iap.label = Enumerable.Range(1, 4).Select(i => Make<Image>("label" + i, iap.content).transform).ToArray();
                iap.sprites = Enumerable.Range(0, 12).Select(i => EngineHost.Sprite("iap" + i, 100, 100)).ToArray();
            });
            EngineHost.RegisterBundleAsset("mainapp/mainapp_iap.unity3d", "IapScene", prefab);

            // Opens the room shop with "room" and "5"; these two arguments show up as the
            // room/5.png ending of the icon path checked below.
            IapScene.Show("room", "5", "test");
            Assert.True(EngineHost.Until(() => UnityEngine.Object.FindObjectOfType<IapScene>() != null, 1f));
            var shop = UnityEngine.Object.FindObjectOfType<IapScene>();
            EngineHost.Seconds(0.5f);

            // Without network the icon download is logged as failed and never as successful.
            Assert.Contains(EngineHost.Lines, l => l.StartsWith("IapImageManger Download fail:") && l.EndsWith("extraraw/iap/icon/room/5.png"));
            Assert.DoesNotContain(EngineHost.Lines, l => l.StartsWith("IapImageManger Download success"));
            // The price text still reads $2.99, while the icon frame, evaluate and labelName stay
            // hidden and label[0] gets no sprite.
            Assert.Equal("$2.99", shop.btnBuy1.Find("mask/price").GetComponent<Text>().text);
            Assert.False(shop.icon.parent.gameObject.activeSelf);
            Assert.False(shop.evaluate.gameObject.activeSelf);
            Assert.False(shop.labelName.gameObject.activeSelf);
            Assert.Null(shop.label[0].GetComponent<Image>().sprite);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
