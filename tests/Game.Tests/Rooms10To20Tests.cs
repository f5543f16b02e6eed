/*
 * Builds each older room's scene by hand from RoomParts pieces, opens it, and drives it with
 * EngineHost's simulated taps, pointer drags and clock. Each test then checks what the room's
 * ClickEvent or DragTool leaves behind: which objects are active, which sounds were requested or
 * are still playing, what was saved to SQLite or PlayerPrefs, and where items sit in the
 * hierarchy. The four static helpers make tap targets, plain parts, drag tools and characters.
 * Every test creates its objects before room.Open() and acts only after it. Every test ends by
 * asserting that EngineHost.Errors is empty, so an error the host records during the run fails it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using Game.Tests.Scenes;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The older rooms 10 to 19 (rooms 13, 14, 15 and 20 have no ClickEvent or DragTool of their own): a tap through
    // ClickButton reaches the room's ClickEvent, an item dragged with the pointer onto its target gives the room's result.
    public class Rooms10To20Tests : EngineTest
    {
        /// <summary>
        /// Two collections of the manager are read below. requested is checked with Last and
        /// Contains as the sounds asked for so far. music's Values are checked for presence and
        /// later absence, so a track missing from it means it was stopped.
        /// </summary>
        static AudioManager Audio { get { return AudioManager.Instance; } }

        // A tap target of the room: an image with a Button and the room's ClickButton `index`, laid in `parent`.
        static GameObject Tap(string name, Transform parent, Vector2 pos, string index)
        {
            // A fixed 80 by 80 rect. The Image gives the Button a graphic for UI raycasts to hit.
            // The index string picks which case of the room's ClickEvent handles the tap. The
            // tests mostly use the name of the object the tap sits under, such as "52" under frame
            // "52"; the clock's tap uses "20".
            var go = RoomParts.Rect(name, parent, pos, new Vector2(80f, 80f)).gameObject;
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            go.AddComponent<ClickButton>().index = index;
            return go;
        }

        // A part of a room object, shown or hidden as the scene holds it.
        static GameObject Part(string name, Transform parent, bool active = true, Vector2 pos = default(Vector2))
        {
            // The active flag sets the starting state that the room's code toggles. The Image lets
            // tests read back the colour alpha where a part fades in.
            var go = RoomParts.Rect(name, parent, pos, new Vector2(60f, 60f)).gameObject;
            go.AddComponent<Image>();
            go.SetActive(active);
            return go;
        }

        // A draggable item of the room (RoomParts.Item) with the room's DragTool `T`, not yet awake.
        static T Tool<T>(string name, Transform parent, Vector2 pos, Vector2 size) where T : DragTool
        {
            // ColLayers is given as a comma list. The lipstick test expects ColLayer to read {"0",
            // "1"} after a use, matching this list.
            var tool = RoomParts.Loaded(RoomParts.Item(name, parent, pos, size).AddComponent<T>());
            tool.ColLayers = "0,1";
            return tool;
        }

        // A character of the room as its prefab holds it (RoomParts.Adult) with the four logo particles it shows when something is put on it,
        // its skeleton file holding every animation the rooms play (ModelSpineManager's names), as the model bundle's does.
        static DragToolPlayer Person(Transform parent, Vector2 pos)
        {
            var person = RoomParts.Adult("create_model_0", parent, pos);
            // The animation names are read by reflection from ModelSpineManager's private static
            // field, so the skeleton made here holds exactly the names that class can ask for.
            var names = (string[])typeof(ModelSpineManager).GetField("animationNames", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Empty names are dropped and duplicates removed, so each animation is listed once.
            // Its length comes from RoomParts.Animations when known, otherwise 1 second.
            var animations = names.Where(n => n != "").Distinct().Select(n => new KeyValuePair<string, float>(n, RoomParts.Animations.TryGetValue(n, out var length) ? length : 1f));
            var graphic = person.modelSpine.GetComponent<SkeletonGraphic>();
            // InitBoneList fills boneList, which must happen before its slot and display names are
            // read. Those names give the skeleton one slot per bone entry; the tests later look up
            // the "head" and "mouth" slots in it.
            person.modelSpine.InitBoneList();
            var slots = person.modelSpine.boneList.Select(b => new KeyValuePair<string, string>(b.slotName, b.displayName)).ToList();
            graphic.skeletonDataAsset = SkeletonDataAsset.Create("adult", slots, new[] { "default" }, animations.ToList());
            var logo = person.transform.Find("particle_logo");
            // The four children are named p0 to p3 and given zero size, each carrying one
            // ParticleSystem.
            for (int i = 0; i < 4; i++) RoomParts.Rect("p" + i, logo, Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
            return person;
        }

        /// <summary>
        /// World position flattened to a Vector2 (z dropped), used as a drop point for drags.
        /// </summary>
        static Vector2 At(Transform t) { return t.position; }

        // Room 10: the picture frame shows its next picture on each tap and the room keeps which one.
        [Fact]
        public void Room10FrameShowsItsNextPictureOnEachTap()
        {
            var room = RoomParts.Build(10, typeof(ClickEventLevel10));
            // The frame's name "52" matches the tap's index. The pictures hang under its child
            // "img", with only the first shown at start.
            var frame = RoomParts.Rect("52", room.Content, new Vector2(300f, 200f), new Vector2(200f, 200f));
            var img = RoomParts.Rect("img", frame, Vector2.zero, Vector2.zero);
            var pictures = new[] { Part("a", img), Part("b", img, false), Part("c", img, false) };
            var button = Tap("btn", frame, Vector2.zero, "52");
            room.Open();

            // With pictures a, b and c and a shown, one tap moves to b and saves index 1 under key
            // "52" of Level10. The default of -1 makes a missing save fail the check.
            EngineHost.Tap(button);
            Assert.Equal(new[] { false, true, false }, pictures.Select(p => p.activeSelf));
            Assert.Equal(1, SQLite.Instance.GetValue("Level10", "52", -1));
            Assert.StartsWith("loading_", Audio.requested.Last());
            // Two more taps go from b to c and then wrap from c back to a, so the saved index
            // returns to 0.
            EngineHost.Tap(button);
            EngineHost.Tap(button);
            Assert.Equal(new[] { true, false, false }, pictures.Select(p => p.activeSelf));
            Assert.Equal(0, SQLite.Instance.GetValue("Level10", "52", -1));
            Assert.Empty(EngineHost.Errors);
        }

        // Room 10: a hair dye held over a character's head colours its hair in the dye's colour.
        [Fact]
        public void Room10HairDyeHeldOverAHeadColoursTheHair()
        {
            var room = RoomParts.Build(10, typeof(ClickEventLevel10));
            var person = Person(room.Content, new Vector2(-300f, 0f));
            var dye = Tool<DragToolLevel10>("24_1", room.Content, new Vector2(400f, 200f), new Vector2(60f, 60f));
            // The dye's "dragEffect" particle carries the colour. The test sets its startColor to
            // red and expects exactly that colour on the hair.
            var effect = RoomParts.Rect("dragEffect", dye.transform, Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
            var red = new Color(0.8f, 0.1f, 0.2f, 1f);
            var main = effect.main;
            main.startColor = red;
            effect.gameObject.SetActive(false);
            person.gameObject.SetActive(true);
            dye.gameObject.SetActive(true);
            room.Open();

            // The dye is carried in 8 pointer steps to the world position of the character's
            // "Head" child and released there.
            EngineHost.DragObject(dye.gameObject, person.transform.Find("Head").position, 8);

            Assert.Equal(red, person.modelSpine.GetHairColor());
            Assert.Contains("bling2", Audio.requested);
            // After the drop the dye is back under room.Content with its effect hidden again, so
            // the colouring leaves no item on the character.
            Assert.Equal(room.Content, dye.transform.parent);
            Assert.False(effect.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 11: a cup put under the water dispenser is filled when its button is tapped.
        [Fact]
        public void Room11CupPutUnderTheDispenserIsFilledWhenItsButtonIsTapped()
        {
            var room = RoomParts.Build(11, typeof(ClickEventLevel11));
            var dispenser = RoomParts.Rect("84", room.Content, new Vector2(300f, 0f), new Vector2(300f, 400f));
            // cupRoom is a collider area inside the dispenser. The cup dropped on it must become
            // its child before the dispenser's tap.
            var cupRoom = RoomParts.Area("cupRoom", dispenser, new Vector2(0f, -100f), new Vector2(120f, 120f));
            var stream = Part("zhu", dispenser, false);
            var button = Tap("btn", dispenser, new Vector2(0f, 150f), "84");
            var cup = Tool<DragToolLevel11>("83_1", room.Content, new Vector2(-400f, -200f), new Vector2(60f, 60f));
            cup.canDrink = true;
            // The cup's water part starts hidden and fully transparent (alpha 0), so both its
            // showing and its fade can be checked.
            var water = Part("0", RoomParts.Rect("water", cup.transform, Vector2.zero, Vector2.zero), false);
            water.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            cup.gameObject.SetActive(true);
            var clock = RoomParts.Rect("Clock", room.Content, new Vector2(-300f, 300f), new Vector2(100f, 100f));
            Part("1_1", clock, false);
            // A second tap target in the same room, with index "20". It is tapped at the start and
            // again at the end, starting and then stopping the "clock alarm" track, so each tap
            // switches it.
            var alarm = Tap("btn", clock, Vector2.zero, "20");
            room.Open();
            EngineHost.Tap(alarm);
            Assert.Contains("clock alarm", Audio.music.Values);

            EngineHost.DragObject(cup.gameObject, At(cupRoom.transform), 8);
            Assert.Equal(cupRoom.transform, cup.transform.parent);

            // Timeline from the tap: the stream shows, "watering plant" plays and the cup's drag
            // is disabled. After 3.1 s the stream and sound are off, the water shows and drag is
            // back on. 2 s later the water's alpha has reached 1, checked to two decimals.
            EngineHost.Tap(button);
            Assert.True(stream.activeSelf);
            Assert.Contains("watering plant", Audio.music.Values);
            Assert.False(cup.drag.enabled);
            EngineHost.Seconds(3.1f);
            Assert.False(stream.activeSelf);
            Assert.DoesNotContain("watering plant", Audio.music.Values);
            Assert.True(water.activeSelf);
            Assert.True(cup.drag.enabled);
            EngineHost.Seconds(2f);
            Assert.Equal(1f, water.GetComponent<Image>().color.a, 2);
            EngineHost.Tap(alarm);
            Assert.DoesNotContain("clock alarm", Audio.music.Values);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 12: the radio plays its three songs in turn, one more each tap, then goes quiet.
        [Fact]
        public void Room12RadioPlaysItsSongsInTurn()
        {
            var room = RoomParts.Build(12, typeof(ClickEventLevel12));
            var radio = RoomParts.Rect("26", room.Content, new Vector2(300f, 200f), new Vector2(200f, 200f));
            var shows = RoomParts.Rect("1_1", radio, Vector2.zero, Vector2.zero);
            // Three lights under "1_1", all off before the first tap.
            var lights = new[] { Part("a", shows, false), Part("b", shows, false), Part("c", shows, false) };
            var button = Tap("btn", radio, Vector2.zero, "26");
            room.Open();

            EngineHost.Tap(button);
            Assert.Equal(new[] { true, false, false }, lights.Select(l => l.activeSelf));
            // music holds exactly one value each time, so each tap's song replaces the one before
            // rather than adding to it.
            Assert.Equal(new[] { "A happy kids" }, Audio.music.Values);
            EngineHost.Tap(button);
            Assert.Equal(new[] { false, true, false }, lights.Select(l => l.activeSelf));
            Assert.Equal(new[] { "At Village Town" }, Audio.music.Values);
            // The third tap is the third song (not checked here). The fourth turns every light off
            // and leaves no music, so the cycle is first, second, third, silence.
            EngineHost.Tap(button);
            EngineHost.Tap(button);
            Assert.Equal(new[] { false, false, false }, lights.Select(l => l.activeSelf));
            Assert.Empty(Audio.music);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 12: a hairpin put on a character's head is worn in its head slot, and the hairpin item is put away.
        [Fact]
        public void Room12HairpinPutOnAHeadIsWornThere()
        {
            const string art = "Assets/ElsaDex/Level12/Texture/CreatePerson/hairpin/28.png";
            // The hairpin's sprite is registered in the level 12 person-texture bundle under its
            // asset path. The worn slot is later expected to carry a sprite of that exact name.
            EngineHost.RegisterBundleAsset("level12/level12_person_texture.unity3d", art, EngineHost.Sprite(art, 64, 64));
            var room = RoomParts.Build(12, typeof(ClickEventLevel12));
            // Content's grandparent gets a ScrollRect whose content is room.Content. This is the
            // only test here that sets one up.
            room.Content.parent.parent.gameObject.AddComponent<ScrollRect>().content = room.Content;
            var person = Person(room.Content, new Vector2(-300f, 0f));
            var pin = Tool<DragToolLevel12>("22_1", room.Content, new Vector2(400f, 200f), new Vector2(50f, 50f));
            person.gameObject.SetActive(true);
            pin.gameObject.SetActive(true);
            room.Open();
            var head = person.transform.Find("Head");

            EngineHost.DragObject(pin.gameObject, At(head), 8);
            // The 0.2 s wait lets whatever the drop starts finish before the slot is read.
            EngineHost.Seconds(0.2f);

            // The "head" slot shows the hairpin sprite at full alpha. The item itself is
            // reparented under Head and hidden, so only the skeleton draws the pin.
            var slot = person.modelSpine.Model.Skeleton.FindSlot("head");
            Assert.Equal(art, slot.Attachment.Sprite.name);
            Assert.Equal(1f, slot.A);
            Assert.Equal(head, pin.transform.parent);
            Assert.False(pin.gameObject.activeSelf);
            Assert.Contains("eye wink", Audio.requested);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 16: the tap fills the cup under it; the cup given to a character's mouth is drunk and falls back into the room.
        [Fact]
        public void Room16CupFilledAtTheTapIsDrunkByACharacter()
        {
            var room = RoomParts.Build(16, typeof(ClickEventLevel16));
            var sink = RoomParts.Rect("58", room.Content, new Vector2(400f, 0f), new Vector2(300f, 400f));
            var stream = Part("zhuzhu", sink, false);
            var cupRoom = RoomParts.Rect("CupRoom", sink, new Vector2(0f, -100f), new Vector2(120f, 120f));
            // Unlike room 11, the cup starts already inside CupRoom under the sink, so no drag is
            // needed before filling.
            var cup = Tool<DragToolLevel16>("20", cupRoom, Vector2.zero, new Vector2(50f, 50f));
            cup.canDrink = true;
            var water = Part("0", RoomParts.Rect("water", cup.transform, Vector2.zero, Vector2.zero), false);
            water.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            var button = Tap("btn", sink, new Vector2(0f, 150f), "58");
            var person = Person(room.Content, new Vector2(-300f, 0f));
            person.gameObject.AddComponent<MAINAPP.DragtoolPlayer_Level16>();
            person.gameObject.SetActive(true);
            cup.gameObject.SetActive(true);
            // A trigger area named Pool, with collider layer "99", lies below the character. The
            // cup released after drinking falls into it.
            var pool = RoomParts.Area("Pool", room.Content, new Vector2(-300f, -500f), new Vector2(600f, 100f));
            pool.isTrigger = true;
            pool.gameObject.AddComponent<Collider2DTool>().colLayer = "99";
            // Before Open, the ripple "sw" with children "1" and "line" waits under GameUI, and
            // the splash prefab is registered in the common particles bundle.
            var ripple = RoomParts.Rect("sw", room.GameUI, Vector2.zero, Vector2.zero);
            RoomParts.Rect("1", ripple, Vector2.zero, Vector2.zero);
            RoomParts.Rect("line", ripple, Vector2.zero, Vector2.zero);
            EngineHost.RegisterBundleAsset("mainapp/mainapp_common_particles.unity3d", "WaterSurfaceSplash", new GameObject("WaterSurfaceSplash"));
            room.Open();

            // Here the water shows at once on tapping. The tap's state is saved as true under
            // Level16 "58", and the water's alpha reaches 1 within 2 s.
            EngineHost.Tap(button);
            Assert.True(stream.activeSelf);
            Assert.True(water.activeSelf);
            Assert.Contains("watering plant", Audio.requested);
            Assert.True(SQLite.Instance.GetValue("Level16", "58", false));
            EngineHost.Seconds(2f);
            Assert.Equal(1f, water.GetComponent<Image>().color.a, 2);

            // Giving the cup at the head locks the character and plays "Drink2". After 2.1 s the
            // water is gone, the sound has stopped and the character is unlocked. The cup is back
            // under Content with its body simulated so it can fall, and the character's scale is
            // 0.9.
            EngineHost.DragObject(cup.gameObject, At(person.transform.Find("Head")), 8);
            Assert.True(person.isLocked);
            Assert.Contains("Drink2", Audio.music.Values);
            EngineHost.Seconds(2.1f);
            Assert.False(water.activeSelf);
            Assert.DoesNotContain("Drink2", Audio.music.Values);
            Assert.False(person.isLocked);
            Assert.Equal(room.Content, cup.transform.parent);
            Assert.True(cup.rb.simulated);
            Assert.Equal(Vector3.one * 0.9f, person.transform.localScale);

            // Until waits up to 3 s for the cup to have a child named "sw", that is, the ripple
            // moved onto the cup once it reached the pool.
            Assert.True(EngineHost.Until(() => cup.transform.Find("sw"), 3f));   // it falls into the pool and floats
            EngineHost.Seconds(1f);
            // After one more second, a pointer drag 300 units straight up is held for 0.5 s. The
            // cup's y must match the pointer's, rounded to whole units, so the floating cup can
            // still be dragged.
            Vector2 from = At(cup.transform), to = from + new Vector2(0f, 300f);
            EngineHost.PointerDown(from);
            EngineHost.PointerMove(to);
            EngineHost.Seconds(0.5f);
            Assert.Equal(to.y, At(cup.transform).y, 0);
            EngineHost.PointerUp(to);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 17: the wall switch shows the next of its three rooms on each tap, and the room beside it follows.
        [Fact]
        public void Room17WallSwitchShowsItsRoomsInTurnWithTheOneBesideIt()
        {
            var room = RoomParts.Build(17, typeof(ClickEventLevel17));
            var wall = RoomParts.Rect("4", room.Content, new Vector2(300f, 0f), new Vector2(300f, 400f));
            var rooms = RoomParts.Rect("room", wall, Vector2.zero, Vector2.zero);
            // Three rooms under "room", all hidden at start.
            var shown = new[] { Part("1", rooms, false), Part("2", rooms, false), Part("3", rooms, false) };
            // The mirrored set lives at the fixed path part2/First/49/room under Content and
            // starts inactive.
            var beside = RoomParts.Rect("room", RoomParts.Rect("49", RoomParts.Rect("First", RoomParts.Rect("part2", room.Content, Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero);
            var mirror = new[] { Part("1", beside, false), Part("2", beside, false), Part("3", beside, false) };
            beside.gameObject.SetActive(false);
            var button = Tap("btn", wall, new Vector2(0f, 150f), "4");
            room.Open();

            // Two taps from nothing shown reach the second room. The mirror becomes active and
            // shows the same one, and the sound is "bottom_Save button".
            EngineHost.Tap(button);
            EngineHost.Tap(button);
            Assert.Equal(new[] { false, true, false }, shown.Select(r => r.activeSelf));
            Assert.True(beside.gameObject.activeSelf);
            Assert.Equal(new[] { false, true, false }, mirror.Select(r => r.activeSelf));
            Assert.Equal("bottom_Save button", Audio.requested.Last());
            // Two more taps pass the third room and wrap to none, which also hides the mirror set.
            EngineHost.Tap(button);
            EngineHost.Tap(button);
            Assert.Equal(new[] { false, false, false }, shown.Select(r => r.activeSelf));
            Assert.False(beside.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 17: a pen given to a character's right hand is held there, turned to write with that hand, and the room keeps it there.
        [Fact]
        public void Room17PenGivenToTheRightHandIsHeldTurnedForThatHand()
        {
            var room = RoomParts.Build(17, typeof(ClickEventLevel17));
            var person = Person(room.Content, new Vector2(-300f, 0f));
            person.gameObject.AddComponent<MAINAPP.DragtoolPlayer_Level17>();
            var pen = Tool<DragToolLevel17>("pen1", room.Content, new Vector2(400f, 200f), new Vector2(40f, 40f));
            // canHand is set to true, and a child part "1" is added; its local rotation shows
            // which hand the pen is turned for.
            pen.canHand = true;
            var nib = Part("1", pen.transform);
            person.gameObject.SetActive(true);
            pen.gameObject.SetActive(true);
            room.Open();
            var hand = person.transform.Find("HandR");

            // The drop point is HandR's BoxCollider2D centre in world space (its offset through
            // TransformPoint), not the hand's pivot, so the pen lands on the collider.
            EngineHost.DragObject(pen.gameObject, hand.TransformPoint(hand.GetComponent<BoxCollider2D>().offset), 8);
            EngineHost.Seconds(0.2f);

            Assert.Equal(hand, pen.transform.parent);
            // After 0.2 s the pen is a child of HandR and the character's getObj. Track 0 plays
            // the right-hand stand animation, whose name holds a backslash.
            Assert.Equal(pen.transform, person.getObj);
            Assert.Equal("12rights hand\\stand", Playing(person));
            // The nib's local Euler angles must be within 0.01 of (0, 180, 120).
            Assert.True(Vector3.Distance(new Vector3(0f, 180f, 120f), nib.transform.localEulerAngles) < 0.01f);
            // Both saves are checked: the SQLite flag "pen1_drag" under Level17, and PlayerPrefs
            // "Level17_pen1_path", which holds the hand's path below OlderRoom.ContentPath.
            Assert.True(SQLite.Instance.GetValue("Level17", "pen1_drag", false));
            Assert.Equal(OlderRoom.ContentPath + "/create_model_0/HandR", PlayerPrefs.GetString("Level17_pen1_path"));
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// Name of the animation on track 0 of the character's AnimationState, or null when nothing
        /// is current there.
        /// </summary>
        static string Playing(DragToolPlayer p) { return p.modelSpine.Model.AnimationState.GetCurrent(0)?.Animation.Name; }

        // Room 18: the bath tap runs the water and, a second later, the bath fills blue.
        [Fact]
        public void Room18BathTapRunsTheWaterAndTheBathFills()
        {
            var room = RoomParts.Build(18, typeof(ClickEventLevel18));
            var bath = RoomParts.Rect("69", room.Content, new Vector2(300f, -200f), new Vector2(400f, 200f));
            // The bath's blue water part starts hidden and at alpha 0, so its fade-in can be
            // checked.
            var stream = Part("1_1", bath, false);
            var blue = Part("blue", bath, false);
            blue.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            var button = Tap("btn", bath, new Vector2(150f, 80f), "69");
            room.Open();

            // Timeline: the tap runs the stream with "water faucet" and saves true under Level18
            // "69". After 1.05 s the blue shows and the button is disabled. One second later the
            // blue is opaque and the button is enabled again.
            EngineHost.Tap(button);
            Assert.True(stream.activeSelf);
            Assert.Contains("water faucet", Audio.music.Values);
            Assert.True(SQLite.Instance.GetValue("Level18", "69", false));
            EngineHost.Seconds(1.05f);
            Assert.True(blue.activeSelf);
            Assert.False(button.GetComponent<Button>().enabled);
            EngineHost.Seconds(1f);
            Assert.Equal(1f, blue.GetComponent<Image>().color.a, 2);
            Assert.True(button.GetComponent<Button>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 18: a lipstick rubbed on a character's lips gives it the lipstick's mouth, which its character keeps.
        [Fact]
        public void Room18LipstickGivesACharacterItsMouth()
        {
            const string bundle = "level18/level18_person_texture.unity3d", art = "Assets/ElsaDex/Level18/Texture/CreatePerson/mouth/";
            // Both the plain and the adult mouth sprite 3 are registered. The character made by
            // Person is an adult and ends with the adult one.
            foreach (var path in new[] { art + "3.png", art + "adult/3.png" }) EngineHost.RegisterBundleAsset(bundle, path, EngineHost.Sprite(path, 64, 64));
            // The drag layer gets the name "DragLayer" before the room is built.
            EngineHost.SetLayerName(RoomParts.DragLayer, "DragLayer");
            DragToolPlayer person = null;
            DragToolLevel18 lipstick = null;
            // OlderRoom.Build runs the callback with the room's content to place the character and
            // lipstick, then gives back the room's UI. person and lipstick stay null until the
            // callback runs.
            var ui = OlderRoom.Build<ClickEventLevel18>(18, content =>
            {
                person = Person(content, new Vector2(-300f, 0f));
                person.gameObject.AddComponent<MAINAPP.DragtoolPlayer_Level18>();
                person.gameObject.SetActive(true);
                lipstick = Tool<DragToolLevel18>("27_1", content, new Vector2(-700f, 200f), new Vector2(40f, 40f));
                // LeftPos and RightPos sit 40 units on either side of the lipstick, and parts 1_1
                // and 1_2 start hidden.
                Part("LeftPos", lipstick.transform, true, new Vector2(-40f, 0f));
                Part("RightPos", lipstick.transform, true, new Vector2(40f, 0f));
                Part("1_1", lipstick.transform, false);
                Part("1_2", lipstick.transform, false);
                lipstick.gameObject.SetActive(true);
            });
            var people = ui.btnPeople.GetComponent<Button>();

            // While the lipstick is in use, the people button and the lipstick's own drag are
            // disabled.
            EngineHost.DragObject(lipstick.gameObject, At(person.transform.Find("Head")), 8);
            Assert.False(people.enabled);
            Assert.False(lipstick.drag.enabled);
            // After 2.2 s the mouth slot shows the adult sprite. The choice is saved as
            // "mouth-3-18" under the character's name plus the number of staticBackMouth.
            EngineHost.Seconds(2.2f);

            var mouth = person.modelSpine.Model.Skeleton.FindSlot("mouth");
            Assert.Equal(art + "adult/3.png", mouth.Attachment.Sprite.name);
            Assert.Equal("mouth-3-18", PlayerPrefs.GetString("create_model_0_" + (int)DragInterface.staticBackMouth));
            Assert.Contains("eye wink", Audio.requested);
            // Both controls come back afterwards, and ColLayer reads {"0", "1"}, the list given
            // through ColLayers.
            Assert.True(people.enabled);
            Assert.True(lipstick.drag.enabled);
            Assert.Equal(new[] { "0", "1" }, lipstick.ColLayer);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 18: a toothbrush held at a character's mouth brushes its teeth (brushing mouth, foam) until it is taken away.
        [Fact]
        public void Room18ToothbrushAtTheMouthBrushesTheTeethUntilTakenAway()
        {
            const string art = "Assets/ElsaDex/Level18/Texture/CreatePerson/mouth/";
            // Mouth sprites 2 and 0 are registered: 2 is expected while brushing and 0 after.
            foreach (var path in new[] { art + "2.png", art + "0.png" }) EngineHost.RegisterBundleAsset("level18/level18_person_texture.unity3d", path, EngineHost.Sprite(path, 64, 64));
            var room = RoomParts.Build(18, typeof(ClickEventLevel18));
            var person = Person(room.Content, new Vector2(-300f, 0f));
            person.gameObject.AddComponent<MAINAPP.DragtoolPlayer_Level18>();
            // The character gets a "paopao" child and a hidden "Tuo" part; the latter is the foam
            // checked below.
            RoomParts.Rect("paopao", person.transform, Vector2.zero, Vector2.zero);
            var foam = Part("Tuo", person.transform, false);
            var brush = Tool<DragToolLevel18>("75_1", room.Content, new Vector2(400f, 200f), new Vector2(40f, 40f));
            person.gameObject.SetActive(true);
            brush.gameObject.SetActive(true);
            room.Open();
            var mouth = person.modelSpine.Model.Skeleton.FindSlot("mouth");
            Vector2 from = At(brush.transform), head = At(person.transform.Find("Head"));

            // The drag is done by hand rather than with DragObject because the pointer must stay
            // down at the mouth: eight moves toward the head, then two frames with no release.
            EngineHost.PointerDown(from);
            for (int i = 1; i <= 8; i++) EngineHost.PointerMove(from + (head - from) * (i / 8f));
            EngineHost.Frames(2);
            Assert.Equal(art + "2.png", mouth.Attachment.Sprite.name);
            Assert.True(foam.activeSelf);
            Assert.Contains("9 - bubble（泡泡音效）", Audio.music.Values);
            // Moving back to the start and releasing ends the brushing: mouth sprite 0, foam
            // hidden and no music left.
            EngineHost.PointerMove(from);
            EngineHost.PointerUp(from);
            EngineHost.Frames(2);

            Assert.Equal(art + "0.png", mouth.Attachment.Sprite.name);
            Assert.False(foam.activeSelf);
            Assert.Empty(Audio.music);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 18: a character put on the bike rides it.
        [Fact]
        public void Room18CharacterPutOnTheBikeRidesIt()
        {
            var room = RoomParts.Build(18, typeof(ClickEventLevel18));
            // BikeRoom is a trigger area. Here the character itself is dragged, not an item.
            var bike = RoomParts.Area("BikeRoom", room.Content, new Vector2(400f, -200f), new Vector2(200f, 200f));
            bike.isTrigger = true;
            var person = Person(room.Content, new Vector2(-400f, 0f));
            person.gameObject.AddComponent<MAINAPP.DragtoolPlayer_Level18>();
            // The character has "paopao" and "Tuo" children, as in the brushing test.
            RoomParts.Rect("paopao", person.transform, Vector2.zero, Vector2.zero);
            RoomParts.Rect("Tuo", person.transform, Vector2.zero, Vector2.zero);
            person.gameObject.SetActive(true);
            room.Open();

            EngineHost.DragObject(person.gameObject, At(bike.transform), 8);
            // Three frames after the drop, the character is parented to BikeRoom at local zero,
            // plays "27ridebike" and has requested "Riding bike".
            EngineHost.Frames(3);

            Assert.Equal(bike.transform, person.transform.parent);
            Assert.Equal(Vector3.zero, person.transform.localPosition);
            Assert.Equal("27ridebike", Playing(person));
            Assert.Contains("Riding bike", Audio.requested);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 19: the tanning booth closed on a character tans it for five seconds, then its skin comes back.
        [Fact]
        public void Room19TanningBoothTansTheCharacterInsideForAWhile()
        {
            var room = RoomParts.Build(19, typeof(ClickEventLevel19));
            var booth = RoomParts.Rect("23", room.Content, new Vector2(300f, 0f), new Vector2(400f, 500f));
            // The booth's looks start with "close" shown and "open1" and "open2" hidden. The
            // inside area "waterroom" and "Hot" start inactive.
            var closed = Part("close", booth);
            var opening = Part("open1", booth, false);
            var open = Part("open2", booth, false);
            var inside = RoomParts.Area("waterroom", booth, Vector2.zero, new Vector2(200f, 300f));
            inside.gameObject.SetActive(false);
            var hot = Part("Hot", booth, false);
            var button = Tap("btn", booth, new Vector2(0f, 300f), "23");
            var person = Person(room.Content, new Vector2(-400f, 0f));
            person.gameObject.AddComponent<MAINAPP.Baby_Level19>();
            person.gameObject.SetActive(true);
            room.Open();
            // The skin colour before tanning, kept to compare with once it comes back.
            var skin = person.modelSpine.GetSkinColor();

            // The first tap opens the booth: 0.25 s later "open2" shows and "close" is hidden. The
            // character dragged onto the inside area then becomes its child.
            EngineHost.Tap(button);
            EngineHost.Seconds(0.25f);
            Assert.True(open.activeSelf);
            Assert.False(closed.activeSelf);
            EngineHost.DragObject(person.gameObject, At(inside.transform), 8);
            Assert.Equal(inside.transform, person.transform.parent);

            // The second tap closes the booth. At 0.3 s "close" shows and the inside area, holding
            // the character, is hidden. At 0.8 s "Hot" shows.
            EngineHost.Tap(button);
            EngineHost.Seconds(0.3f);
            Assert.True(closed.activeSelf);
            Assert.False(inside.gameObject.activeSelf);
            EngineHost.Seconds(0.5f);
            Assert.True(hot.activeSelf);
            // At 5.2 s after the second tap, the skin is the fixed tan colour, the inside area is
            // visible again and "Hot" is off. At 10.5 s the skin matches the starting colour, the
            // booth is open and the button is enabled.
            EngineHost.Seconds(4.4f);
            Assert.Equal(new Color(0.42352942f, 0.20392157f, 0.019607844f), person.modelSpine.GetSkinColor());
            Assert.True(inside.gameObject.activeSelf);
            Assert.False(hot.activeSelf);
            EngineHost.Seconds(5.3f);
            Assert.Equal(skin, person.modelSpine.GetSkinColor());
            Assert.True(open.activeSelf);
            Assert.True(button.GetComponent<Button>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 19: the baby bottle held over a character's body feeds it for five seconds.
        [Fact]
        public void Room19BabyBottleHeldOverABodyFeedsIt()
        {
            var room = RoomParts.Build(19, typeof(ClickEventLevel19));
            var person = Person(room.Content, new Vector2(-300f, 0f));
            person.gameObject.AddComponent<MAINAPP.Baby_Level19>();
            // The bottle "51" carries a hidden milk part "1_1".
            var bottle = Tool<DragToolLevel19>("51", room.Content, new Vector2(400f, 200f), new Vector2(40f, 60f));
            var milk = Part("1_1", bottle.transform, false);
            person.gameObject.SetActive(true);
            bottle.gameObject.SetActive(true);
            room.Open();
            var body = person.transform.Find("body");

            // Dropped 60 units below the body's centre, the milk part moves under "body" at local
            // (0, -100, 0) and shows, with the bubble sound requested.
            EngineHost.DragObject(bottle.gameObject, At(body) + new Vector2(0f, -60f), 8);

            Assert.Equal(body, milk.transform.parent);
            Assert.True(milk.activeSelf);
            Assert.Equal(new Vector3(0f, -100f, 0f), milk.transform.localPosition);
            Assert.Contains("9 - bubble（泡泡音效）", Audio.requested);
            // After 5.1 s the milk is back under the bottle, hidden, at local zero.
            EngineHost.Seconds(5.1f);
            Assert.Equal(bottle.transform, milk.transform.parent);
            Assert.False(milk.activeSelf);
            Assert.Equal(Vector3.zero, milk.transform.localPosition);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
