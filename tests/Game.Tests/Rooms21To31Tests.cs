/*
 * Drives rooms 21 and 31 through EngineHost and checks what the player would see afterwards. Each
 * test builds a scene in one of two ways. RoomParts.Build gives a bare room with a click-event
 * class, which the test opens after adding its parts. OlderRoom.Build runs the whole controller
 * with a scene callback and a character-prefab callback. The test then taps or drags, lets
 * scripted time pass, and asserts on parents, positions, Spine slots, button states and
 * PlayerPrefs. Every test ends by requiring an empty EngineHost.Errors. Saved prefs and bundle
 * sprites must be in place before the build, because the controller restores characters while the
 * room starts.
 */
using Game.Tests.Scenes;
using MAINAPP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Levels 21 to 31: the older rooms 21 (the mall: ClickEventLevel21, DragToolLevel21, Baby_Level21) and 31 (the hospital:
    // ClickBtnHK, DragToolLevel31, DragToolPlayerLevel31). Levels 22 to 30 have no classes of their own in the project.
    public class Rooms21To31Tests : EngineTest
    {
        /// <summary>
        /// Shared with OlderRoom so that the "_path" saved here names the same content object the
        /// controller builds; the bed test also compares the saved path against it.
        /// </summary>
        const string ContentPath = OlderRoom.ContentPath;

        // A character that the room saved last time at `pos` (from the content's centre): the controller puts it back there as the room starts.
        static void SavedInRoom(string name, string age, int level, Vector3 pos)
        {
            // All four keys take the character's name as their prefix. "_path" holds the parent's
            // path, which the bed test shows becoming ContentPath + "/sleeproom" after a move.
            PlayerPrefs.SetString(name + "_age", age);
            PlayerPrefs.SetInt(name + "_room", level);
            PlayerPrefs.SetString(name + "_path", ContentPath);
            PlayerPrefsX.SetVector3(name + "_pos", pos);
        }

        // The character the controller put back in the room, once its Spine model has come from the model bundle and woken up.
        static DragToolPlayer Person(UIController ui, string name)
        {
            var person = ui.cont.Find(name).GetComponent<DragToolPlayer>();
            // Until polls for at most one second, so the test fails here rather than later with a
            // null model if the bundle load never finishes.
            Assert.True(EngineHost.Until(() => person.modelSpine != null, 1f));
            // Two more frames let the newly set model run its first updates before any test reads
            // its slots or animations.
            EngineHost.Frames(2);
            return person;
        }

        /// <summary>
        /// Reads track 0 only; the null-conditional yields null when nothing is playing on that
        /// track.
        /// </summary>
        static string Playing(DragToolPlayer p) { return p.modelSpine.Model.AnimationState.GetCurrent(0)?.Animation.Name; }

        static void Sprite(string bundle, string path)
        {
            // The sprite's name is its asset path, so a test can compare a slot's attachment
            // sprite name directly with the same path string.
            EngineHost.RegisterBundleAsset(bundle, path, EngineHost.Sprite(path, 64, 64));
        }

        // ---- Room 21 ----

        // What every room-21 scene holds and its classes look up as they wake: the capsule machine's ten balls (ClickEventLevel21) and the till's coin (DragToolLevel21).
        static void Room21(Transform content)
        {
            var part2 = OlderRoom.Rect("part2", content, new Vector2(3000, 0), new Vector2(2000, 1500));
            // Builds part2/Up/66/BallRoom. The three intermediate rects have zero size because
            // only their names matter to the lookups.
            var balls = OlderRoom.Rect("BallRoom", OlderRoom.Rect("66", OlderRoom.Rect("Up", part2, Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero);
            // Balls are named 66_1 to 66_10, and each has two hidden children, 1_1 and 1_2.
            for (int i = 1; i <= 10; i++)
            {
                var ball = OlderRoom.Image("66_" + i, balls, Vector2.zero, 40);
                OlderRoom.Image("1_1", ball, Vector2.zero, 40).gameObject.SetActive(false);
                OlderRoom.Image("1_2", ball, Vector2.zero, 40).gameObject.SetActive(false);
            }
            var part1 = OlderRoom.Rect("part1", content, new Vector2(-3000, 0), new Vector2(2000, 1500));
            // Builds part1/Up/7/9. The coin sits 130 above the till with its Image disabled, so it
            // exists for lookups but is not drawn.
            var till = OlderRoom.Rect("9", OlderRoom.Rect("7", OlderRoom.Rect("Up", part1, Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero);
            OlderRoom.Image("coin", till, new Vector2(0, 130), 40).GetComponent<Image>().enabled = false;
        }

        // The four sparkles of the character prefab's particle_logo (DragToolPlayer.ShowLogoParticle plays them after a make-up).
        static Transform WithLogo(Transform character)
        {
            var logo = character.Find("particle_logo");
            // particle_logo must already exist in the OlderRoom.Character prefab. Four children,
            // logo0 to logo3, each get a ParticleSystem.
            for (int i = 0; i < 4; i++) OlderRoom.Rect("logo" + i, logo, Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
            return character;
        }

        // Room 21's character prefab: the people side bar's character with Baby_Level21.
        static Transform Character21()
        {
            var c = WithLogo(OlderRoom.Character());
            // Baby_Level21 is added next to the prefab's existing DragToolPlayer rather than in
            // place of it.
            c.gameObject.AddComponent<Baby_Level21>();
            return c;
        }

        [Fact]
        public void Room21LiftGoesUpAFloorATapAndFromTheTopFloorBackDown()
        {
            var room = RoomParts.Build(21, typeof(ClickEventLevel21));
            Room21(room.Content);
            var lift = OlderRoom.Rect("Lift", room.Content, new Vector2(-500, 0), new Vector2(300, 700));
            var cabin = OlderRoom.Image("cabin", OlderRoom.Rect("room", lift, Vector2.zero, new Vector2(300, 700)), Vector2.zero, 200);
            var button = OlderRoom.Button("btn", lift, new Vector2(250, -300), 100).gameObject;
            // Index "1" is what ClickEventLevel21 receives from this button when it is tapped.
            button.AddComponent<ClickButton>().index = "1";
            room.Open();

            EngineHost.Tap(button);
            EngineHost.Seconds(1f);
            // One second into the ride the cabin is between 10 and 100, still short of the first
            // floor at 105. The button stays disabled for the whole ride.
            Assert.InRange(cabin.localPosition.y, 10f, 100f);
            Assert.False(button.GetComponent<Button>().enabled);
            EngineHost.Seconds(1.1f);
            // After 2.1 seconds in all, the cabin has stopped exactly on the first floor.
            Assert.Equal(new Vector3(0, 105, 0), cabin.localPosition);

            EngineHost.Tap(button);
            EngineHost.Seconds(2.1f);
            // A second tap goes one floor higher, from 105 to 213.
            Assert.Equal(new Vector3(0, 213, 0), cabin.localPosition);
            EngineHost.Tap(button);
            EngineHost.Seconds(2.1f);
            // From the top floor, a third tap brings the cabin back to zero and the button is
            // enabled again.
            Assert.Equal(Vector3.zero, cabin.localPosition);
            Assert.True(button.GetComponent<Button>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room21LipstickPutOnAFaceColoursTheMouth()
        {
            const string art = "Assets/ElsaDex/Level21/Texture/CreatePerson/mouth/1.png";
            // The sprite must be registered before the build so that the lipstick's texture load
            // can find it in the level21 bundle.
            Sprite("level21/level21_person_texture.unity3d", art);
            SavedInRoom("create_model_0", "adult", 21, new Vector3(-300, 0, 0));
            var ui = OlderRoom.Build<ClickEventLevel21>(21, c =>
            {
                Room21(c);
                var table = OlderRoom.Rect("Table", c, new Vector2(400, -200), new Vector2(400, 100));
                // Item "42" is the lipstick. It gets LeftPos and RightPos markers 30 either side
                // of it and a hidden 1_2 image.
                var stick = RoomParts.Item("42", table, Vector2.zero, new Vector2(40, 100));
                OlderRoom.Rect("LeftPos", stick.transform, new Vector2(-30, 0), Vector2.zero);
                OlderRoom.Rect("RightPos", stick.transform, new Vector2(30, 0), Vector2.zero);
                OlderRoom.Image("1_2", stick.transform, Vector2.zero, 40).gameObject.SetActive(false);
                // ColLayers "0,1" sets which layers the drop checks against.
                RoomParts.Loaded(stick.AddComponent<DragToolLevel21>()).ColLayers = "0,1";
                stick.SetActive(true);
            }, u => u.adult = Character21());
            var person = Person(ui, "create_model_0");
            var lipstick = ui.cont.Find("Table/42").GetComponent<DragToolLevel21>();

            // Eight pointer steps end on the head's world position.
            EngineHost.DragObject(lipstick.gameObject, person.transform.Find("Head").position, 8);
            // While the make-up is being applied, the people side-bar button is disabled.
            Assert.False(ui.Menu.Find("people").GetComponent<Button>().enabled);
            EngineHost.Seconds(2.1f);

            var mouth = person.modelSpine.Model.Skeleton.FindSlot("mouth");
            Assert.Equal(art, mouth.Attachment.Sprite.name);
            // The mouth tint is (140, 18, 58) out of 255, compared to three decimals.
            Assert.Equal(140 / 255f, mouth.R, 3);
            Assert.Equal(18 / 255f, mouth.G, 3);
            Assert.Equal(58 / 255f, mouth.B, 3);
            Assert.Equal(1f, mouth.A);
            // Once the make-up is finished, the side bar and the lipstick's own drag are both
            // usable again.
            Assert.True(ui.Menu.Find("people").GetComponent<Button>().enabled);
            Assert.True(lipstick.drag.enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room21KidIsShownBiggerWhileCarriedAndWithoutItsAdultBodyBox()
        {
            // The character is saved with the age "kid" instead of "adult".
            SavedInRoom("create_model_0", "kid", 21, new Vector3(-300, 0, 0));
            var ui = OlderRoom.Build<ClickEventLevel21>(21, Room21, u => u.adult = Character21());
            var kid = Person(ui, "create_model_0").transform;
            // For a kid, body_1 starts inactive and particle_eat sits at (-3, -79).
            Assert.False(kid.Find("body_1").gameObject.activeSelf);
            Assert.Equal(new Vector3(-3, -79, 0), kid.Find("particle_eat").localPosition);
            Assert.Equal(Vector3.one, kid.localScale);

            // The pointer is driven by hand, not with DragObject, so the test can inspect the
            // state in the middle of the drag. The end point is 400 right and 100 up.
            Vector2 from = EngineHost.ScreenPoint(kid.gameObject), to = from + new Vector2(400, 100);
            EngineHost.PointerDown(from);
            for (int i = 1; i <= 6; i++) EngineHost.PointerMove(from + (to - from) * (i / 6f));
            // While it is carried, the kid hangs under DragParent at 1.2 times its normal scale.
            Assert.Equal(ui.transform.Find("DragParent"), kid.parent);
            Assert.Equal(Vector3.one * 1.2f, kid.localScale);
            EngineHost.PointerUp(to);
            // One frame after release, the kid is back under cont at scale 1, and body_1 is still
            // hidden.
            EngineHost.Frame();

            Assert.Equal(ui.cont, kid.parent);
            Assert.Equal(Vector3.one, kid.localScale);
            Assert.False(kid.Find("body_1").gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 31 ----

        // Room 31's character prefab: the side bar's character with the room's own player, DragToolPlayerLevel31.
        static Transform Character31()
        {
            // The room's player class replaces the prefab's DragToolPlayer while keeping its
            // ColLayers.
            var c = WithLogo(OlderRoom.Character());
            var player = c.GetComponent<DragToolPlayer>();
            string layers = player.ColLayers;
            // DestroyImmediate removes the old component at once, so GetComponent<DragToolPlayer>
            // on copies finds only the DragToolPlayerLevel31.
            Object.DestroyImmediate(player);
            c.gameObject.AddComponent<DragToolPlayerLevel31>().ColLayers = layers;
            return c;
        }

        [Fact]
        public void Room31PhoneButtonSwitchesItsLightOnAndOff()
        {
            // Room 31 uses the base ClickEvent; the behaviour comes from each button's ClickBtnHK.
            var room = RoomParts.Build(31, typeof(ClickEvent));
            var phone = OlderRoom.Rect("Obj_30", room.Content, new Vector2(200, 200), new Vector2(300, 300));
            var states = OlderRoom.Rect("States", OlderRoom.Rect("PhoneSeat", phone, Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero);
            var off = OlderRoom.Image("Off", states, Vector2.zero).gameObject;
            var on = OlderRoom.Image("On", states, Vector2.zero).gameObject;
            on.SetActive(false);
            var light = OlderRoom.Image("Light", phone, new Vector2(0, 200)).gameObject;
            light.SetActive(false);
            var button = OlderRoom.Button("Btn", phone, new Vector2(0, -100), 80).gameObject;
            var click = RoomParts.Loaded(button.AddComponent<ClickBtnHK>());
            // mFunctionName picks the handler by name, and mConnectObj hands it the Light object.
            click.mFunctionName = "PressPhoneLight";
            click.mConnectObj = light.transform;
            room.Open();

            // The first tap shows On and Light and hides Off; the second tap reverses all three.
            EngineHost.Tap(button);
            Assert.True(on.activeSelf);
            Assert.False(off.activeSelf);
            Assert.True(light.activeSelf);
            EngineHost.Tap(button);
            Assert.False(on.activeSelf);
            Assert.True(off.activeSelf);
            Assert.False(light.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room31TapOnAnItemCallsItsOwnDragToolFunction()
        {
            var room = RoomParts.Build(31, typeof(ClickEvent));
            var viewer = OlderRoom.Rect("Obj_108", room.Content, new Vector2(200, 200), new Vector2(300, 300));
            var screen = OlderRoom.Image("States", viewer, new Vector2(0, 200)).gameObject;
            screen.SetActive(false);
            var film = RoomParts.Item("Obj_108_2", OlderRoom.Rect("Seat", viewer, Vector2.zero, Vector2.zero), Vector2.zero, new Vector2(100, 80));
            film.AddComponent<Button>();
            // One object carries a Button, a DragToolLevel31 and a ClickBtnHK named "ShowScreen".
            // ClickBtnHK gets no mConnectObj, yet the tap still shows the States screen.
            RoomParts.Loaded(film.AddComponent<DragToolLevel31>()).ColLayers = "0,1";
            RoomParts.Loaded(film.AddComponent<ClickBtnHK>()).mFunctionName = "ShowScreen";
            film.SetActive(true);
            room.Open();

            EngineHost.Tap(film);

            Assert.True(screen.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room31StethoscopeHungOnADoctorIsWornAndTakenOffAgain()
        {
            const string art = "Assets/ElsaDex/Level31/Texture/CreatePerson/stethoscope/3.png";
            Sprite("level31/level31_person_texture.unity3d", art);
            SavedInRoom("create_model_0", "adult", 31, new Vector3(-300, 0, 0));
            // The null click-event type builds the room without a click-event class.
            var ui = OlderRoom.Build(31, null, c =>
            {
                var table = OlderRoom.Rect("Table", c, new Vector2(400, -200), new Vector2(400, 100));
                var item = RoomParts.Item("Obj_121", table, Vector2.zero, new Vector2(100, 100));
                OlderRoom.Image("Free", OlderRoom.Rect("States", item.transform, Vector2.zero, Vector2.zero), Vector2.zero, 100);
                RoomParts.Loaded(item.AddComponent<DragToolLevel31>()).ColLayers = "0,1";
                item.SetActive(true);
            }, u => u.adult = Character31());
            var doctor = Person(ui, "create_model_0");
            var stethoscope = ui.cont.Find("Table/Obj_121");
            var slot = doctor.modelSpine.Model.Skeleton.FindSlot("stethoscope");
            // The stethoscope slot starts fully transparent.
            Assert.Equal(0f, slot.A);

            EngineHost.DragObject(stethoscope.gameObject, doctor.transform.Find("body").position, 8);
            // A drop on the body hangs the item on body_1 at its origin and hides its Free state.
            Assert.Equal(doctor.transform.Find("body_1"), stethoscope.parent);
            Assert.Equal(Vector3.zero, stethoscope.localPosition);
            Assert.False(stethoscope.Find("States/Free").gameObject.activeSelf);
            EngineHost.Frames(2);
            // The worn art appears two frames after the drop.
            Assert.Equal(art, slot.Attachment.Sprite.name);
            Assert.Equal(1f, slot.A);

            // Dropping it 500 right and 300 up from cont's centre takes it off: the slot goes
            // transparent again, Free shows, and the item returns to cont.
            EngineHost.DragObject(stethoscope.gameObject, ui.cont.position + new Vector3(500, 300, 0), 8);
            Assert.Equal(0f, slot.A);
            Assert.True(stethoscope.Find("States/Free").gameObject.activeSelf);
            Assert.Equal(ui.cont, stethoscope.parent);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room31PatientPutToBedLiesDownThereAndIsSavedAsSleeping()
        {
            SavedInRoom("create_model_0", "adult", 31, new Vector3(-400, 0, 0));
            // The bed is only a trigger area named sleeproom; the name matches a layer in
            // ColLayers.
            var ui = OlderRoom.Build(31, null, c => { RoomParts.Area("sleeproom", c, new Vector2(400, -200), new Vector2(300, 200)); }, u => u.adult = Character31());
            var patient = Person(ui, "create_model_0");
            Assert.IsType<DragToolPlayerLevel31>(patient);
            var bed = ui.cont.Find("sleeproom");

            EngineHost.DragObject(patient.gameObject, EngineHost.ScreenPoint(bed.gameObject), 8);

            Assert.Equal(bed, patient.transform.parent);
            Assert.Equal("sleep", patient.state);
            Assert.Equal("19reset", Playing(patient));
            // In bed the patient is shrunk to 0.72 and raised 20 within the bed.
            Assert.Equal(Vector3.one * 0.72f, patient.transform.localScale);
            Assert.Equal(new Vector3(0, 20, 0), patient.transform.localPosition);
            // The sleeping state and the new parent path are saved at once, under the same
            // name-prefixed keys that SavedInRoom wrote.
            Assert.Equal("sleep", PlayerPrefs.GetString("create_model_0_status"));
            Assert.Equal(ContentPath + "/sleeproom", PlayerPrefs.GetString("create_model_0_path"));
            Assert.Empty(EngineHost.Errors);
        }
    }
}
