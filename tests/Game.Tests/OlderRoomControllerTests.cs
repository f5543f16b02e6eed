/*
 * Drives the older rooms through the test host and checks them from outside: a room is built with
 * OlderRoom.Build, acted on with taps, drags and elapsed time, and then its transforms,
 * components, PlayerPrefs and SQLite values are asserted. Several tests call
 * EngineHost.Setup(DataFolder) and build the same room again to check that what the first run
 * saved comes back in the second, so the order build, act, set up, rebuild matters. Cup and Bin
 * are scene fillers handed to Build, each adding one object to room 2's content. Each of the seven
 * tests ends by asserting that EngineHost.Errors is empty.
 */
using System.Collections.Generic;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The older rooms' controller (UIController on "GameUI"), the taps it hands to the room's ClickEvent, the rate-the-game panel.
    public class OlderRoomControllerTests : EngineTest
    {
        // Room 2's cup, a drag item of the room (DragToolLevel2) on its table.
        static void Cup(Transform content)
        {
            var cup = OlderRoom.Image("Cup", content, new Vector2(-300, -200), 80);
            cup.gameObject.AddComponent<UGUIDrag>();
            // A kinematic body is not moved by gravity or forces, so the cup stays where it is
            // placed or dragged.
            cup.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            cup.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
            cup.gameObject.AddComponent<DragToolLevel2>().ColLayers = "room";
        }

        // Room 2's bin (ClickEventLevel2 tap 9): its lid shows open or closed.
        static void Bin(Transform content)
        {
            var bin = OlderRoom.Button("Bin", content, new Vector2(400, -300));
            // The index is a string, and it is what routes a tap on the bin to tap 9 of the room's
            // click event.
            bin.gameObject.AddComponent<ClickButton>().index = "9";
            OlderRoom.Image("Image", bin, Vector2.zero);
            // The bin starts closed: "open" and "trash" hidden and "close" shown; the tap test
            // expects this to flip.
            OlderRoom.Image("open", bin, new Vector2(0, 80)).gameObject.SetActive(false);
            OlderRoom.Image("trash", bin, new Vector2(0, 40)).gameObject.SetActive(false);
            OlderRoom.Image("close", bin, new Vector2(0, 60));
        }

        // Room 2 started again after a character made in the maker was left in it holding the cup.
        UIController RoomWithCupInAHand()
        {
            // Set before Build so that create_model_0, looked up next in peopleContent, is built
            // as an adult.
            PlayerPrefs.SetString("create_model_0_age", "adult");
            var ui = OlderRoom.Build<ClickEventLevel2>(2, Cup);
            var person = ui.peopleContent.Find("create_model_0");
            // Moving the character from the side bar into the room's content places it in the room
            // before its position is saved.
            person.SetParent(ui.cont);
            person.position = ui.cont.position + new Vector3(250, -100, 0);
            // Both SavePosition calls record the state the second build is expected to restore:
            // the character's position and the cup's local spot in its left hand.
            person.GetComponent<DragToolPlayer>().SavePosition();
            var cup = ui.cont.Find("Cup");
            cup.SetParent(person.Find("HandL"));
            cup.localPosition = new Vector3(5, 10, 0);
            cup.GetComponent<DragTool>().SavePosition();

            // Setup with the same DataFolder starts a fresh host that keeps the saved data, so the
            // second Build loads what was just saved.
            EngineHost.Setup(DataFolder);
            ui = OlderRoom.Build<ClickEventLevel2>(2, Cup);
            // Gives the rebuilt room 0.3 s to finish restoring before the caller asserts.
            EngineHost.Seconds(0.3f);
            return ui;
        }

        [Fact]
        public void ItemSavedInACharactersHandIsPutBackThereWhenTheRoomStartsAgain()
        {
            var ui = RoomWithCupInAHand();
            var person = ui.cont.Find("create_model_0");
            // The position matches the (250, -100) offset from the room content set before saving.
            Assert.Equal(ui.cont.position + new Vector3(250, -100, 0), person.position);
            var cup = person.Find("HandL/Cup");
            Assert.NotNull(cup);
            Assert.Equal(new Vector3(5, 10, 0), cup.localPosition);
            // getObj must point at the restored cup, so the character also knows it is holding it.
            Assert.Equal(cup, person.GetComponent<DragToolPlayer>().getObj);
            // The cup in a hand is not loaded again as a free room item.
            Assert.DoesNotContain(cup, ui.loadItemList);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CharactersDraggedOntoTheShownPeopleSideBarGoHomeAndDropWhatTheyHeld()
        {
            var ui = RoomWithCupInAHand();
            // Opens the people side bar and waits 0.6 s for it to show before anything is dropped
            // on it.
            EngineHost.Tap(ui.btnPeople.gameObject);
            EngineHost.Seconds(0.6f);
            // A point on the shown bar: the middle of the screen across, 213 pixels up.
            var onBar = new Vector2(Screen.width / 2f, 213);

            var idle = ui.cont.Find("default_model_6");   // the room's own character, its hands empty
            EngineHost.DragObject(idle.gameObject, onBar);
            Assert.Equal("home", idle.GetComponent<DragToolPlayer>().state);
            Assert.Same(ui.peopleContent, idle.parent);

            var holder = ui.cont.Find("create_model_0");
            EngineHost.DragObject(holder.gameObject, onBar);
            // Two frames let the dropped cup be moved back to the room content before the checks.
            EngineHost.Frames(2);
            Assert.Null(holder.GetComponent<DragToolPlayer>().getObj);
            Assert.Same(ui.cont, ui.cont.Find("Cup").parent);
            Assert.Same(ui.peopleContent, holder.parent);
            // The default "?" would come back if the key were missing; an empty string shows the
            // saved path was cleared, not removed.
            Assert.Equal("", PlayerPrefs.GetString("create_model_0_path", "?"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CharacterMadeInTheMakerJoinsThePeopleSideBarAndIsDeletedFromIt()
        {
            var ui = OlderRoom.Build(2);
            int before = ui.peopleContent.childCount;

            // The age is set before AddPeople so the new character is built as a kid.
            PlayerPrefs.SetString("create_model_7_age", "kid");
            ui.AddPeople(7);
            // Three frames for the new entry to be laid out before its position is read.
            EngineHost.Frames(3);
            var kid = ui.peopleContent.Find("create_model_7");
            Assert.Equal(before + 1, ui.peopleContent.childCount);
            int slot = kid.GetSiblingIndex();
            // Slots are laid out six per page, 234 apart, each page one screen width further; with
            // Screen.width 1706, pageStart is 280 and slot 7 gives 1 * 234 + 280 + 1 * 1706 =
            // 2220, checked to within 1.
            float pageStart = 280 + (Screen.width - 1706) / 2f;
            Assert.Equal(slot % 6 * 234 + pageStart + slot / 6 * Screen.width, kid.GetComponent<RectTransform>().anchoredPosition.x, 1);
            Assert.Equal("kid", kid.Find("Anim").GetComponent<ModelSpineManager>().age);
            Assert.Equal(new Vector2(100, 240), kid.Find("body").GetComponent<BoxCollider2D>().size);
            // In the side bar the character's body collider exists but is inactive.
            Assert.False(kid.Find("body").gameObject.activeSelf);

            ui.DelPeople(7);
            EngineHost.Frame();
            // Destroy takes effect at the end of the frame, so the Find only returns null after
            // the frame has run.
            Assert.Null(GameObject.Find("create_model_7"));
            Assert.Equal(before, ui.peopleContent.childCount);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TapOnAClickButtonReachesTheRoomsClickEventAndItsStateComesBackNextTime()
        {
            var ui = OlderRoom.Build<ClickEventLevel2>(2, Bin);
            var bin = ui.cont.Find("Bin");

            // One tap opens the lid, records Bin_click as true under "Level2" and counts one
            // operation in OperateTimes.
            EngineHost.Tap(bin.gameObject);
            Assert.True(bin.Find("open").gameObject.activeSelf);
            Assert.False(bin.Find("close").gameObject.activeSelf);
            Assert.True(SQLite.Instance.GetValue("Level2", "Bin_click", false));
            Assert.Equal(1, PlayerPrefs.GetInt("OperateTimes", 0));

            EngineHost.Setup(DataFolder);
            ui = OlderRoom.Build<ClickEventLevel2>(2, Bin);
            bin = ui.cont.Find("Bin");
            // In the rebuilt room the bin comes back open with its trash shown, read from the
            // saved Bin_click value.
            Assert.True(bin.Find("open").gameObject.activeSelf);
            Assert.True(bin.Find("trash").gameObject.activeSelf);
            Assert.False(bin.Find("close").gameObject.activeSelf);

            // A scene that leaves nowLevel at its default still keeps the room the map opened.
            EngineHost.Setup(DataFolder);
            ui = OlderRoom.Build<ClickEventLevel2>(2, Bin, c => c.nowLevel = 1);
            Assert.Equal("Level2", ui.AppId);
            Assert.True(ui.cont.Find("Bin/open").gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void LockedCharacterAndFaceStayLockedWithoutASubscription()
        {
            var ui = OlderRoom.Build(2);
            var locked = ui.peopleContent.Find("default_model_3");
            var badge = locked.Find("ItemAdsLock");
            // The face's lock badge sits on the first child of expression entry "3".
            var face = ui.expressionContent.Find("3").GetChild(0).Find("ItemSubscripLock");
            Assert.True(badge.gameObject.activeSelf);
            Assert.True(face.gameObject.activeSelf);
            Assert.True(ui.btnStore.gameObject.activeSelf);

            EngineHost.Tap(ui.btnPeople.gameObject);
            EngineHost.Seconds(0.6f);
            // Taps the badge's second child, which asks for a reward ad; the log line checked next
            // is its only trace.
            EngineHost.Tap(badge.GetChild(1).gameObject);
            EngineHost.Frames(3);
            Assert.Contains(EngineHost.Lines, l => l.Contains("ShowAds REWARD unlock_item"));
            // Refreshing the subscription state must not unlock anything: no subscription exists
            // here.
            ui.RefreshSubscription();

            Assert.True(badge.gameObject.activeSelf);
            Assert.True(MainAppUtil.Instance.IsLock("ads_default_model_3"));
            Assert.True(face.gameObject.activeSelf);
            // The locked face still receives raycasts, so taps on it are caught.
            Assert.True(ui.expressionContent.Find("3").GetChild(0).GetComponent<Image>().raycastTarget);
            Assert.True(ui.btnStore.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        // A face of the expression side bar (DragToolEmoji on the bar's item, as the menu prefab holds it) dropped on a
        // character's head in the room shows that face on the character (its "hidden" face slot, the bone's save record).
        [Fact]
        public void AFaceDraggedOntoACharactersHeadShowsThatEmotion()
        {
            const string Face = "Assets/MainApp/UI/CreatePerson/Texture/emotion/adult/1.png";
            // The face sprite is registered under the person-texture bundle so loading the emotion
            // finds it by this path.
            EngineHost.RegisterBundleAsset("mainapp/mainapp_person_texture.unity3d", Face, EngineHost.Sprite(Face, 64, 64));
            PlayerPrefs.SetString("create_model_0_age", "adult");
            var ui = OlderRoom.Build(2);
            var face = ui.expressionContent.Find("1");
            // The drag parts are added at run time so the bar item behaves as the menu prefab's
            // does.
            face.gameObject.AddComponent<UGUIDrag>();
            face.gameObject.AddComponent<DragToolEmoji>().type = "emoji";
            EngineHost.Tap(ui.btnPeople.gameObject);
            EngineHost.Seconds(0.6f);
            var person = ui.peopleContent.Find("create_model_0").GetComponent<DragToolPlayer>();
            // The maker's character is dragged from the side bar into the middle of the room, so
            // it is in the room when the face is dropped.
            EngineHost.DragObject(person.gameObject, new Vector2(Screen.width / 2f, Screen.height / 2f), 8);
            // Closing the people bar and opening the expression bar, each followed by 0.6 s,
            // brings face "1" on screen.
            EngineHost.Tap(ui.btnClose.gameObject);
            EngineHost.Seconds(0.6f);
            EngineHost.Tap(ui.btnExpressionAction.gameObject);
            EngineHost.Seconds(0.6f);

            EngineHost.DragObject(face.gameObject, person.transform.Find("Head").position, 8);
            EngineHost.Frames(2);
            var hidden = person.modelSpine.GetBoneById((int)CreatePersonView.BoneEnum.hidden);
            // biaoqing 1 and save record "emotion-1-0" both come from dragging face "1".
            Assert.Equal(1, person.biaoqing);
            Assert.Equal(Face, person.modelSpine.Model.Skeleton.FindSlot(hidden.slotName).Attachment.Sprite.name);
            Assert.Equal("emotion-1-0", hidden.save);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void LikePanelGivesTheStarsChosenToItsCaller()
        {
            // A screen-sized "Canvas" object exists before the panel is shown.
            new GameObject("Canvas").AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            // The panel prefab is built in code: a mask, a container with an info text, a skip
            // text, an OK button, three stars and a top area, plus a full-screen block.
            var panel = EngineHost.Prefab("LikeGamePopController", go =>
            {
                var root = go.AddComponent<RectTransform>();
                var like = go.AddComponent<LikeGameController>();
                like.mask = OlderRoom.Image("mask", root, Vector2.zero);
                like.container = OlderRoom.Rect("container", root, new Vector2(Screen.width / 2f, Screen.height / 2f), new Vector2(1200, 900));
                like.info = OlderRoom.Rect("info", like.container, new Vector2(0, 300), new Vector2(800, 100)).gameObject.AddComponent<Text>();
                like.skip = OlderRoom.Rect("skip", like.container, new Vector2(400, -380), new Vector2(200, 80)).gameObject.AddComponent<Text>();
                like.btnOK = OlderRoom.Button("ok", like.container, new Vector2(0, -300)).GetComponent<Button>();
                OlderRoom.Rect("label", like.btnOK.transform, Vector2.zero, new Vector2(160, 80)).gameObject.AddComponent<Text>();
                // OK calls OnClickSubmit, which hands the chosen stars to the caller.
                EngineHost.Wire(like.btnOK.onClick, like, "OnClickSubmit");
                like.starContainer = OlderRoom.Rect("stars", like.container, Vector2.zero, new Vector2(900, 200));
                for (int i = 0; i < 3; i++)
                    EngineHost.Wire(OlderRoom.Button("star" + i, like.starContainer, new Vector2(-300 + 300 * i, 0)).GetComponent<Button>().onClick, like, "OnCSCall", i + 1);
                like.topContainer = OlderRoom.Rect("top", like.container, new Vector2(0, 400), new Vector2(600, 100));
                like.block = OlderRoom.Image("block", root, new Vector2(Screen.width / 2f, Screen.height / 2f), Screen.width).gameObject;
                like.sprites = new[] { EngineHost.Sprite("star_off", 128, 128), EngineHost.Sprite("star_on", 128, 128) };
            });
            // ShowRateus loads the panel from the rate-us bundle under this name.
            EngineHost.RegisterBundleAsset("mainapp/mainapp_rateus.unity3d", "LikeGamePopController", panel);
            var given = new List<int>();

            MainAppUtil.Instance.ShowRateus(stars => given.Add(stars));
            EngineHost.Seconds(0.6f);
            var shown = Object.FindObjectOfType<LikeGameController>();
            // Tapping the second star (child 1) calls OnCSCall(2), so the callback later gets 2.
            EngineHost.Tap(shown.starContainer.GetChild(1).gameObject);
            Assert.Equal("star_on", shown.starContainer.GetChild(1).GetComponent<Image>().sprite.name);
            EngineHost.Tap(shown.btnOK.gameObject);
            // 0.7 s lets the panel close; afterwards no LikeGameController is left and the
            // callback has been called exactly once.
            EngineHost.Seconds(0.7f);

            Assert.Equal(new[] { 2 }, given);
            Assert.Null(Object.FindObjectOfType<LikeGameController>());
            Assert.Empty(EngineHost.Errors);
        }
    }
}
