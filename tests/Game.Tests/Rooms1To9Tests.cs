/*
 * Builds small scenes for rooms 1 to 9 through OlderRoom.Build, drives them with EngineHost taps,
 * drags, clicks and simulated time, and checks the resulting scene objects, SQLite and PlayerPrefs
 * values and AudioManager sounds. Static helpers make the parts each room's handlers look up by
 * name: tap targets carrying a ClickButton index, state pictures, collider areas, seats, draggable
 * items and a character prefab. Each test fills the locals it later inspects from inside the Build
 * callback, so they hold values only once Build has invoked it. Tests that drag a person out first
 * store an age under "create_model_0_age", because DragPersonOut picks "create_model_0" from the
 * people bar.
 */
using System;
using System.Linq;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using Game.Tests.Scenes;
using Xunit;

namespace Game.Tests
{
    // The older rooms of levels 1 to 9, each through its own ClickEventLevelN (taps on ClickButtons), DragToolLevelN
    // (items dropped with the pointer) and players, as UIController joins them.
    public class Rooms1To9Tests : EngineTest
    {
        // A tap target of the room: an image with a Button and the ClickButton that hands `index` to the room's ClickEvent.
        static RectTransform Tap(string name, Transform parent, Vector2 pos, string index, float size = 100)
        {
            var rt = OlderRoom.Button(name, parent, pos, size);
            // The index is a string, so tests pass the object's number as text, such as "66", or
            // "0" for the call panels of room 5 that the test never taps.
            rt.gameObject.AddComponent<ClickButton>().index = index;
            // Returning the RectTransform lets callers use the target as a parent, as room 1's
            // lamp does with its States holder.
            return rt;
        }

        // A picture of an object's state (a light, an open lid), shown or hidden as the scene holds it.
        static GameObject Shown(string name, Transform parent, bool active)
        {
            // The picture is 60 units at the parent's centre; the tests read only its active flag,
            // through activeSelf, which reflects the object's own flag even when a parent is
            // inactive.
            var go = OlderRoom.Image(name, parent, Vector2.zero, 60).gameObject;
            go.SetActive(active);
            return go;
        }

        // An area of the room (a machine's place, a frame, a seat): a box collider the size of its rect, a trigger unless said otherwise.
        static BoxCollider2D Area(string name, Transform parent, Vector2 pos, Vector2 size, bool trigger = true)
        {
            // The rect and the collider get the same size, so a drop point inside the drawn area
            // is inside the collider too.
            var box = OlderRoom.Rect(name, parent, pos, size).gameObject.AddComponent<BoxCollider2D>();
            box.size = size;
            // Seats, the cup places, the blender's fruit room and the photo frame pass false and
            // get a solid collider; the other areas stay triggers.
            box.isTrigger = trigger;
            return box;
        }

        // The room's character prefab (UIController.adult): OlderRoom's, its "particle_logo" holding the four sparkles that
        // DragToolPlayer.ShowLogoParticle plays, and the room's own player behaviours beside DragToolPlayer.
        static Transform Character(params Type[] behaviours)
        {
            // Assigned inside the callback, so it stays null if Prefab returns without having run
            // the callback.
            Transform character = null;
            EngineHost.Prefab("holder", _ =>
            {
                character = OlderRoom.Character();
                // Each sparkle is a zero-size rect carrying only a ParticleSystem, placed under
                // the character's existing "particle_logo" child.
                for (int i = 0; i < 4; i++) OlderRoom.Rect("sparkle" + i, character.Find("particle_logo"), Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
                // Every entry is added as a component, so each must be a Component type;
                // Character() with no arguments adds no behaviour.
                foreach (var b in behaviours) character.gameObject.AddComponent(b);
            });
            return character;
        }

        // Opens the people side bar (the room moves up above it) and drags the character made in the maker ("create_model_0")
        // out of it to `offset` from the target's centre.
        static DragToolPlayer DragPersonOut(UIController ui, Transform target, Vector2 offset = default)
        {
            // The 0.6 s wait lets the bar finish opening before its content is searched.
            EngineHost.Tap(ui.btnPeople.gameObject);
            EngineHost.Seconds(0.6f);
            var person = ui.peopleContent.Find("create_model_0");
            // The drop point is the target's screen point plus `offset`; rooms 4 and 6 drop 150
            // above the target, and those tests then wait with Until for the character to reach
            // it.
            EngineHost.DragObject(person.gameObject, EngineHost.ScreenPoint(target.gameObject) + offset, 8);
            // The dragged object's own DragToolPlayer is returned, so callers can read its state,
            // lock, model and transform.
            return person.GetComponent<DragToolPlayer>();
        }

        /// <summary>
        /// Reads AudioManager's requested collection rather than the music map Playing reads; tests
        /// use it for one-off sounds and Playing where a sound must also stop.
        /// </summary>
        static bool Asked(string sound) { return AudioManager.Instance.requested.Contains(sound); }

        // A seat of the room ("sitroom"), where a character dropped on it sits.
        static BoxCollider2D Seat(Transform content, Vector2 pos) { return Area("sitroom", content, pos, new Vector2(240, 240), false); }

        // An item of the room as its prefab holds it: picture, collider, resting body, the drag and the room's DragTool (`T`), fields set by `set`.
        static T Item<T>(string name, Transform parent, Vector2 pos, Action<T> set = null, float size = 80) where T : DragTool
        {
            // Builds, in order, the picture at `size`, a square collider matching it, a body, the
            // drag and the tool; `set` runs last so it can override ColLayers.
            var go = OlderRoom.Image(name, parent, pos, size).gameObject;
            go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
            // An unsimulated body keeps the item where it is placed, free of gravity, until
            // simulation is turned on.
            go.AddComponent<Rigidbody2D>().simulated = false;
            go.AddComponent<UGUIDrag>();
            var tool = RoomParts.Loaded(go.AddComponent<T>());
            // "room" is only the default; room 3's lipstick sets "0,1" and room 5's materials "1"
            // through `set`.
            tool.ColLayers = "room";
            set?.Invoke(tool);
            return tool;
        }

        /// <summary>
        /// Compares the name with the music map's values, so a sound counts as playing under any
        /// key.
        /// </summary>
        static bool Playing(string sound) { return AudioManager.Instance.music.Values.Contains(sound); }

        // Room 1: the trolley's lid (tap 66) opens and stays open; a cake dropped on a seated character's head is eaten, then it is back on its plate.
        [Fact]
        public void Room1TrolleyOpensAndACakeGivenToACharacterIsEatenAndComesBack()
        {
            // The age is stored under the same "create_model_0" name that DragPersonOut drags out
            // of the bar; room 6 stores "kid" instead.
            PlayerPrefs.SetString("create_model_0_age", "adult");
            Transform trolley = null, plate = null;
            DragToolLevel1 cake = null;
            var ui = OlderRoom.Build<ClickEventLevel1>(1, content =>
            {
                Seat(content, new Vector2(-300, 0));
                // The trolley's name "66" matches both the index its button carries and the key
                // asserted under Level1.
                trolley = OlderRoom.Rect("66", content, new Vector2(500, 100), new Vector2(300, 300));
                Shown("trash", trolley, false);
                OlderRoom.Image("up", trolley, new Vector2(0, 120), 60);
                Tap("btn", trolley, Vector2.zero, "66");
                plate = OlderRoom.Rect("Plate", content, new Vector2(200, 300), new Vector2(200, 100));
                // canEat is set through Item's `set`; the cake's local place (10, 20) on the plate
                // is where it is expected to return.
                cake = Item<DragToolLevel1>("21", plate, new Vector2(10, 20), c => c.canEat = true);
            });

            // The 0.4 s wait gives the lid time to turn, then its z angle is compared to 45
            // rounded to one decimal.
            EngineHost.Tap(trolley.Find("btn").gameObject);
            EngineHost.Seconds(0.4f);
            Assert.True(trolley.Find("trash").gameObject.activeSelf);
            Assert.Equal(45f, trolley.Find("up").localEulerAngles.z, 1);
            // With default false the assertion passes only if true was stored for key "66".
            Assert.True(SQLite.Instance.GetValue("Level1", "66", false));

            // Dropped on the seat's centre with no offset, the person is expected to be sitting at
            // once, checked without any wait.
            var person = DragPersonOut(ui, ui.cont.Find("sitroom"));
            Assert.Equal("sit", person.state);
            var head = person.transform.Find("Head");
            // Dropped at the head's world position, the cake is expected to settle 0.15 world
            // units below the head; the casts to Vector2 leave z out of the comparison.
            EngineHost.DragObject(cake.gameObject, head.position, 8);
            Assert.Equal((Vector2)head.position + new Vector2(0, -0.15f), (Vector2)cake.transform.position);
            Assert.True(Playing("eat_cream"));
            Assert.True(person.isLocked);
            // After 2.1 s eating is over: the cake is back on the plate at its old local place
            // with scale zero, the sound has stopped and the person is unlocked.
            EngineHost.Seconds(2.1f);
            Assert.Equal(plate, cake.transform.parent);
            Assert.Equal(new Vector3(10, 20, 0), cake.transform.localPosition);
            Assert.Equal(Vector3.zero, cake.transform.localScale);
            Assert.False(Playing("eat_cream"));
            Assert.False(person.isLocked);

            // Ten more seconds restore the cake's scale to one, and a second drop locks the person
            // again, so the cake can be given more than once.
            EngineHost.Seconds(10f);
            Assert.Equal(Vector3.one, cake.transform.localScale);
            EngineHost.DragObject(cake.gameObject, head.position, 8);
            Assert.True(person.isLocked);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 1's newer tap handler (ClickEvtLv1New): a tap shows the next of the object's States.
        [Fact]
        public void Room1NewTapHandlerShowsTheNextState()
        {
            Transform states = null;
            OlderRoom.Build<ClickEvtLv1New>(1, content =>
            {
                // The lamp is tap target "Obj_5" with index "5" and size 150; States is a
                // zero-size child holding the pictures in sibling order Off, On, Broken.
                var lamp = Tap("Obj_5", content, new Vector2(200, 200), "5", 150);
                states = OlderRoom.Rect("States", lamp, Vector2.zero, Vector2.zero);
                Shown("Off", states, true);
                Shown("On", states, false);
                Shown("Broken", states, false);
            });

            // The tap goes to States' parent, which is the lamp itself.
            EngineHost.Tap(states.parent.gameObject);
            // GetChild reads the states by sibling order; after one tap only index 1, On, is
            // active.
            Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => states.GetChild(i).gameObject.activeSelf));
            EngineHost.Tap(states.parent.gameObject);
            EngineHost.Tap(states.parent.gameObject);
            // Three taps in all wrap the state around: 0 → 1 → 2 → 0, so Off shows again.
            Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => states.GetChild(i).gameObject.activeSelf));
            Assert.Empty(EngineHost.Errors);
        }

        // Room 4 (the gym): a character put on the treadmill walks on it; its button (tap 42) makes it jog, run, and walk again.
        [Fact]
        public void Room4TreadmillMakesTheCharacterOnItWalkJogAndRun()
        {
            PlayerPrefs.SetString("create_model_0_age", "adult");
            Transform treadmill = null;
            var ui = OlderRoom.Build<ClickEventLevel4>(4, content =>
            {
                // The treadmill rect is named "42", the same as the index on its button.
                treadmill = OlderRoom.Rect("42", content, new Vector2(300, 0), new Vector2(400, 300));
                Shown("fast", treadmill, false);
                Shown("fast1", treadmill, false);
                var mask = OlderRoom.Rect("Mask", treadmill, Vector2.zero, new Vector2(300, 100));
                // The three belt pictures sit under Mask, all hidden at first.
                foreach (var belt in new[] { "1", "2", "3" }) Shown(belt, mask, false);
                // RunRoom is a trigger 60 tall, 100 below the treadmill's centre; the character is
                // expected to end up as its child.
                Area("RunRoom", treadmill, new Vector2(0, -100), new Vector2(300, 60));
                Tap("btn", treadmill, new Vector2(150, 100), "42", 60);
            }, ui => ui.adult = Character(typeof(DragToolPlayer_Level4)));
            var runRoom = treadmill.Find("RunRoom");
            var button = treadmill.Find("btn").gameObject;
            // Single throws unless exactly one belt picture is active, so each call also checks
            // that only one belt shows.
            Func<string> belt = () => new[] { "1", "2", "3" }.Single(b => treadmill.Find("Mask/" + b).gameObject.activeSelf);

            // Dropped 150 above RunRoom; Until waits up to 2 s for the person to be reparented
            // under it, after which it walks with belt "1".
            var person = DragPersonOut(ui, runRoom, new Vector2(0, 150));
            Assert.True(EngineHost.Until(() => person.transform.parent == runRoom, 2f));
            Assert.Equal("5walk", person.modelSpine.animationName);
            Assert.Equal("1", belt());
            Assert.True(Asked("Walk 2 Loop"));
            // The button drives the first character on the belt (the room's own default character stands there first).
            var runner = runRoom.GetChild(0).GetComponent<DragToolPlayer>();

            // Each tap moves the runner one step: "5walk" with belt 1, then "23manpao" with belt
            // 2, then "24kuaipao" with belt 3, then back to "5walk" with belt 1 and fast1 hidden.
            EngineHost.Tap(button);
            Assert.Equal("23manpao", runner.modelSpine.animationName);
            Assert.Equal("2", belt());
            EngineHost.Tap(button);
            Assert.Equal("24kuaipao", runner.modelSpine.animationName);
            Assert.Equal("3", belt());
            Assert.True(Asked("Run"));
            EngineHost.Tap(button);
            Assert.False(treadmill.Find("fast1").gameObject.activeSelf);
            Assert.Equal("5walk", runner.modelSpine.animationName);
            Assert.Equal("1", belt());
            Assert.Empty(EngineHost.Errors);
        }

        // Room 2: a cup put under the water dispenser stays there (its place saved); the dispenser's tap (7) fills it.
        [Fact]
        public void Room2CupPutUnderTheDispenserIsFilledByItsTap()
        {
            Transform dispenser = null;
            DragToolLevel2 cup = null;
            OlderRoom.Build<ClickEventLevel2>(2, content =>
            {
                // The dispenser is itself the tap target "7", 300 square, with index "7".
                dispenser = Tap("7", content, new Vector2(300, 100), "7", 300);
                // Both water pictures start at alpha 0; the fill is later read as the cup's water
                // alpha reaching 1.
                OlderRoom.Image("water", dispenser, new Vector2(0, 60), 40).GetComponent<Image>().color = new Color(1, 1, 1, 0);
                OlderRoom.Rect("hot", dispenser, Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
                // CupRoom, a solid collider 100 below the dispenser's centre, is where the cup is
                // expected to snap.
                Area("CupRoom", dispenser, new Vector2(0, -100), new Vector2(100, 100), false);
                cup = Item<DragToolLevel2>("Cup", content, new Vector2(-400, -200));
                OlderRoom.Image("water", cup.transform, Vector2.zero, 60).GetComponent<Image>().color = new Color(1, 1, 1, 0);
                // The coffee picture starts opaque and is expected at alpha 0 once water fills the
                // cup.
                OlderRoom.Image("coffee", cup.transform, Vector2.zero, 60);   // coffee left from the coffee machine
            });
            var cupRoom = dispenser.Find("CupRoom");

            // The drop reparents the cup to CupRoom at local zero.
            EngineHost.DragObject(cup.gameObject, cupRoom.position, 8);
            Assert.Equal(cupRoom, cup.transform.parent);
            Assert.Equal(Vector3.zero, cup.transform.localPosition);
            // The drop saves "Cup_drag" as true under Level2, and the cup's new parent path,
            // running from GameUI down through the scroll content to 7/CupRoom, under
            // "Level2_Cup_path".
            Assert.True(SQLite.Instance.GetValue("Level2", "Cup_drag", false));
            Assert.Equal("GameUI/BG/Scroll View/Viewport/Content/7/CupRoom", PlayerPrefs.GetString("Level2_Cup_path"));

            // The click point is offset from the dispenser's centre rather than from its CupRoom,
            // so it lands on the dispenser's own button.
            EngineHost.Click((Vector2)dispenser.position + new Vector2(0, 100));
            Assert.True(Asked("watering plant"));
            // After 2.1 s the cup's water is opaque, compared to 1 within three decimals.
            EngineHost.Seconds(2.1f);
            Assert.Equal(1f, cup.transform.Find("water").GetComponent<Image>().color.a, 3);
            Assert.Equal(0f, cup.transform.Find("coffee").GetComponent<Image>().color.a);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 3: a glass dropped in the tap's place stays there; the tap (58) runs for 3 s and then the glass shows water.
        [Fact]
        public void Room3GlassUnderTheTapFillsWhenTheTapHasRun()
        {
            Transform sink = null;
            DragToolLevel3 glass = null;
            OlderRoom.Build<ClickEventLevel3>(3, content =>
            {
                sink = OlderRoom.Rect("58", content, new Vector2(300, 100), new Vector2(300, 300));
                // zhuzhu2 starts hidden; the tap is expected to show it while running and hide it
                // afterwards.
                Shown("zhuzhu2", sink, false);
                Area("CupRoom", sink, new Vector2(0, -100), new Vector2(100, 100), false);
                Tap("btn", sink, new Vector2(0, 100), "58");
                glass = Item<DragToolLevel3>("66", content, new Vector2(-400, -200));
                // The glass's water is a zero-size holder whose child "0" starts both hidden and
                // transparent.
                var water = OlderRoom.Rect("water", glass.transform, Vector2.zero, Vector2.zero);
                OlderRoom.Image("0", water, Vector2.zero, 60).gameObject.SetActive(false);
                water.GetChild(0).GetComponent<Image>().color = new Color(1, 1, 1, 0);
            });
            var cupRoom = sink.Find("CupRoom");
            var water0 = glass.transform.Find("water/0");

            // Same snap as the cup in room 2: reparented to CupRoom at local zero.
            EngineHost.DragObject(glass.gameObject, cupRoom.position, 8);
            Assert.Equal(cupRoom, glass.transform.parent);
            Assert.Equal(Vector3.zero, glass.transform.localPosition);

            EngineHost.Tap(sink.Find("btn").gameObject);
            Assert.True(sink.Find("zhuzhu2").gameObject.activeSelf);
            Assert.True(Asked("water faucet"));
            // At 2.9 s the glass still shows no water; after 2.2 s more, 5.1 s in all, zhuzhu2 is
            // hidden and the water picture is active and opaque.
            EngineHost.Seconds(2.9f);
            Assert.False(water0.gameObject.activeSelf);
            EngineHost.Seconds(2.2f);
            Assert.False(sink.Find("zhuzhu2").gameObject.activeSelf);
            Assert.True(water0.gameObject.activeSelf);
            Assert.Equal(1f, water0.GetComponent<Image>().color.a, 3);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 3's lipsticks (DragToolLevel3 "3_N"): one put to a character's head goes over its lips and paints its mouth its colour.
        [Fact]
        public void Room3LipstickPutToACharactersHeadPaintsItsMouth()
        {
            // The path is both the bundle asset's key and the sprite's name, so the slot check
            // compares against this one string.
            const string Mouth = "Assets/ElsaDex/Level3/Texture/CreatePerson/mouth/1.png";
            // Registers the 64 by 32 mouth sprite in the level3 person texture bundle so the
            // lipstick can load it.
            EngineHost.RegisterBundleAsset("level3/level3_person_texture.unity3d", Mouth, EngineHost.Sprite(Mouth, 64, 32));
            PlayerPrefs.SetString("create_model_0_age", "adult");
            DragToolLevel3 lipstick = null;
            var ui = OlderRoom.Build<ClickEventLevel3>(3, content =>
            {
                Seat(content, new Vector2(-300, 0));
                // The lipstick's layers are "0,1" instead of "room".
                lipstick = Item<DragToolLevel3>("3_1", content, new Vector2(300, 300), l => l.ColLayers = "0,1");
                // LeftPos and RightPos mark points 30 units either side of the lipstick's centre.
                OlderRoom.Rect("LeftPos", lipstick.transform, new Vector2(-30, 0), Vector2.zero);
                OlderRoom.Rect("RightPos", lipstick.transform, new Vector2(30, 0), Vector2.zero);
                Shown("1_2", lipstick.transform, false);
            }, ui => ui.adult = Character());
            var person = DragPersonOut(ui, ui.cont.Find("sitroom"));
            // Bone 43 of the person's model is the one the test reads as the mouth, checking its
            // colour and slot after painting.
            var mouth = person.modelSpine.GetBoneById(43);

            // During painting both the lipstick's drag and the person's UGUIDrag are off, so
            // neither can be moved mid-stroke.
            EngineHost.DragObject(lipstick.gameObject, person.transform.Find("Head").position, 8);
            Assert.False(lipstick.drag.enabled);
            Assert.False(person.GetComponent<UGUIDrag>().enabled);
            // After 2.1 s the bone has the lipstick's colour, its slot holds the registered
            // sprite, and both drags are on again.
            EngineHost.Seconds(2.1f);
            Assert.Equal(new Color(0.9607843f, 0.3764706f, 0.22745098f, 1f), mouth.color);
            Assert.Equal(Mouth, person.modelSpine.Model.Skeleton.FindSlot(mouth.slotName).Attachment.Sprite.name);
            Assert.True(Asked("eye wink"));
            Assert.True(lipstick.drag.enabled);
            Assert.True(person.GetComponent<UGUIDrag>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 5 (the hospital): the lift's call button (tap 154) lights and opens the lift (153) beside it; a second tap closes it. Its
        // drag tools' drops (shelf, bin, hands) are in DragToolTests and SpineCharacterTests.
        [Fact]
        public void Room5LiftButtonOpensAndClosesTheLift()
        {
            Transform floor = null;
            OlderRoom.Build<ClickEventLevel5>(5, content =>
            {
                floor = OlderRoom.Rect("Lift", content, new Vector2(200, 0), new Vector2(800, 600));
                // The lift "153" holds its open pictures and a mask with two door halves at x -75
                // and 75, each 150 wide.
                var lift = OlderRoom.Rect("153", floor, Vector2.zero, new Vector2(400, 600));
                Shown("open", lift, false);
                Shown("GameObject", lift, false);
                var mask = OlderRoom.Rect("mask", lift, Vector2.zero, new Vector2(300, 500));
                OlderRoom.Image("left", mask, new Vector2(-75, 0), 150);
                OlderRoom.Image("right", mask, new Vector2(75, 0), 150);
                Tap("btn", lift, new Vector2(0, 280), "153", 40);
                // Three call panels share the floor; only "154" carries index "154", the other two
                // carry "0", and the test taps only "154".
                foreach (var (name, x) in new[] { ("154", 300f), ("154_1", -300f), ("154_2", 350f) })
                {
                    var panel = OlderRoom.Rect(name, floor, new Vector2(x, 0), new Vector2(80, 160));
                    Shown("1_1", panel, false);
                    Tap("btn", panel, Vector2.zero, name == "154" ? "154" : "0", 60);
                }
            });
            var liftDoor = floor.Find("153");
            var call = floor.Find("154");

            EngineHost.Tap(call.Find("btn").gameObject);
            // The 0.6 s wait lets the doors slide: each half moves 150 outward, from -75 to -225
            // and from 75 to 225, compared to one decimal.
            EngineHost.Seconds(0.6f);
            Assert.True(call.Find("1_1").gameObject.activeSelf);
            Assert.True(liftDoor.Find("open").gameObject.activeSelf);
            Assert.True(liftDoor.Find("GameObject").gameObject.activeSelf);
            Assert.Equal(-225f, liftDoor.Find("mask/left").localPosition.x, 1);
            Assert.Equal(225f, liftDoor.Find("mask/right").localPosition.x, 1);
            // With default false the assertion needs a stored true under Level5 key "154"; once
            // open, the lift's own button is enabled.
            Assert.True(SQLite.Instance.GetValue("Level5", "154", false));
            Assert.True(liftDoor.Find("btn").GetComponent<Button>().enabled);

            // A second tap on the same panel closes the lift: pictures hidden and the left half
            // back at -75.
            EngineHost.Tap(call.Find("btn").gameObject);
            EngineHost.Seconds(0.6f);
            Assert.False(liftDoor.Find("open").gameObject.activeSelf);
            Assert.False(liftDoor.Find("GameObject").gameObject.activeSelf);
            Assert.Equal(-75f, liftDoor.Find("mask/left").localPosition.x, 1);
            // The default here is true, so the assertion passes only if false was stored.
            Assert.False(SQLite.Instance.GetValue("Level5", "154", true));
            Assert.Empty(EngineHost.Errors);
        }

        // Room 4's blender (DragToolLevel4): a fruit dropped in it shakes it with its red light on, a glass of that fruit's colour comes out
        // and the fruit is back in its bowl.
        [Fact]
        public void Room4FruitDroppedInTheBlenderMakesAGlassOfItsColour()
        {
            Transform blender = null, bowl = null;
            DragToolLevel4 fruit = null;
            OlderRoom.Build<ClickEventLevel4>(4, content =>
            {
                blender = OlderRoom.Rect("35", content, new Vector2(300, 200), new Vector2(300, 400));
                // The red light sits inside the "Green" rect low on the blender, hidden at first.
                Shown("Red", OlderRoom.Rect("Green", blender, new Vector2(0, -150), new Vector2(40, 40)), false);
                // MoRoom holds a hidden "purple" picture that marks where a made glass appears.
                Shown("purple", OlderRoom.Rect("MoRoom", blender, new Vector2(150, -150), new Vector2(100, 100)), false);
                Area("FruitRoom", blender, new Vector2(0, 100), new Vector2(160, 120), false);
                bowl = OlderRoom.Rect("Bowl", content, new Vector2(-400, 200), new Vector2(200, 100));
                // The fruit "32" rests in the bowl at local (20, 10), where it is expected back.
                fruit = Item<DragToolLevel4>("32", bowl, new Vector2(20, 10));
            });
            var moRoom = blender.Find("MoRoom");

            // The drop on FruitRoom turns the red light on and asks for the machine sound at once.
            EngineHost.DragObject(fruit.gameObject, blender.Find("FruitRoom").position, 8);
            Assert.True(blender.Find("Green/Red").gameObject.activeSelf);
            Assert.True(Asked("Machine running"));
            // After 1.3 s the light is off and the blender's rotation is back at 0, so the shake
            // has ended.
            EngineHost.Seconds(1.3f);
            Assert.False(blender.Find("Green/Red").gameObject.activeSelf);
            Assert.Equal(0f, blender.localEulerAngles.z, 1);
            // MoRoom now has two children: purple and a new active glass at index 1, at purple's
            // position.
            Assert.Equal(2, moRoom.childCount);
            Assert.True(moRoom.GetChild(1).gameObject.activeSelf);
            Assert.Equal(moRoom.Find("purple").position, moRoom.GetChild(1).position);
            // After 0.8 s more, 2.1 s from the drop, the fruit is back under the bowl at its old
            // local place.
            EngineHost.Seconds(0.8f);
            Assert.Equal(bowl, fruit.transform.parent);
            Assert.Equal(new Vector3(20, 10, 0), fruit.transform.localPosition);
            Assert.Empty(EngineHost.Errors);
        }

        // A pill of room 5's machine, as the machine's Room holds it to copy: picture, body, collider and its own picture "baseImg".
        static void Pill(string name, Transform room)
        {
            // The pill starts inert: its body is unsimulated, its collider and baseImg picture are
            // disabled, and it is inactive; copies found at the exit carry its name plus
            // "(Clone)".
            var pill = OlderRoom.Image(name, room, Vector2.zero, 60).gameObject;
            pill.AddComponent<Rigidbody2D>().simulated = false;
            pill.AddComponent<BoxCollider2D>().enabled = false;
            OlderRoom.Image("baseImg", pill.transform, Vector2.zero, 60).GetComponent<Image>().enabled = false;
            pill.SetActive(false);
        }

        // Room 5 (the hospital): two materials of one colour dropped in the machine's mouth (TriggerToolLevel5 type 6) are taken in, and
        // the machine (UpdateToolLevel5 type 4) makes that colour's pill at its exit.
        [Fact]
        public void Room5MachineMakesAPillOfTheColourOfTwoMaterialsDroppedInIt()
        {
            UpdateToolLevel5 machine = null;
            TriggerToolLevel5 mouth = null;
            var materials = new DragToolLevel5[2];
            OlderRoom.Build<ClickEventLevel5>(5, content =>
            {
                OlderRoom.Rect("screen", OlderRoom.Rect("063_bed", content, new Vector2(0, -500), new Vector2(400, 100)), Vector2.zero, Vector2.zero);
                var body = OlderRoom.Rect("Machine", content, new Vector2(300, 200), new Vector2(400, 400));
                // The machine's fields are set by hand after Loaded: type 4, the two screens, the
                // target, the exit and the particle.
                machine = RoomParts.Loaded(body.gameObject.AddComponent<UpdateToolLevel5>());
                machine.type = 4;
                // One 1-second clip "work" on an Animation component lets the test check that the
                // machine animates.
                body.gameObject.AddComponent<Animation>().clip = EngineHost.AnimClip("work", 1f);
                machine.screen1 = Shown("screen1", body, true);
                machine.screen2 = Shown("screen2", body, true);
                machine.targetObj = Shown("target", body, true);
                // The target object is active with its picture disabled.
                machine.targetObj.GetComponent<Image>().enabled = false;
                machine.machineExit = OlderRoom.Rect("exit", body, new Vector2(0, -150), new Vector2(100, 60)).gameObject;
                machine.particle = OlderRoom.Rect("star", body, Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
                var room = OlderRoom.Rect("Room", body, Vector2.zero, Vector2.zero);
                // Five pills "90_1" to "90_5" sit in Room; this pair of materials is expected to
                // yield a copy of "90_1".
                foreach (var pill in new[] { "90_1", "90_2", "90_3", "90_4", "90_5" }) Pill(pill, room);
                // The mouth is a trigger 120 by 80 above the machine's centre; its
                // TriggerToolLevel5 has type 6 and reaches the machine through mechineObj.
                mouth = RoomParts.Loaded(Area("mouth", body, new Vector2(0, 150), new Vector2(120, 80)).gameObject.AddComponent<TriggerToolLevel5>());
                mouth.type = 6;
                mouth.mechineObj = machine;
                // The two materials differ in type, Germ and Pill, and share the colour Bule.
                var kinds = new[] { Room5Tools.MaterialType.Germ, Room5Tools.MaterialType.Pill };
                for (int i = 0; i < 2; i++)
                {
                    // Names "080_material" and "081_material", at x -500 and -300, on layer "1".
                    materials[i] = Item<DragToolLevel5>("08" + i + "_material", content, new Vector2(-500 + 200 * i, 300), m => m.ColLayers = "1");
                    OlderRoom.Image("baseImage", materials[i].transform, Vector2.zero, 60);
                    var tool = RoomParts.Loaded(materials[i].gameObject.AddComponent<Room5Tools>());
                    tool.materialType = kinds[i];
                    tool.materialColor = Room5Tools.MaterialColor.Bule;
                }
            });
            var exit = machine.machineExit.transform;

            // Each material is dropped on the mouth and 3 frames pass; a taken material has its
            // base image and collider off.
            foreach (var material in materials)
            {
                EngineHost.DragObject(material.gameObject, mouth.transform.position, 6);
                EngineHost.Frames(3);
                Assert.False(material.transform.Find("baseImage").GetComponent<Image>().enabled);
                Assert.False(material.GetComponent<BoxCollider2D>().enabled);
            }
            // After both drops "button_pop2" was asked for; 3 frames later the flag is 3, "Ding"
            // was asked, screen1 is hidden and the animation plays.
            Assert.True(Asked("button_pop2"));
            EngineHost.Frames(3);
            Assert.Equal(3, machine.flag);
            Assert.True(Asked("Ding"));
            Assert.False(machine.screen1.activeSelf);
            Assert.True(machine.GetComponent<Animation>().isPlaying);

            // After 2.1 s the exit's first child is the pill copy with its body simulated, the
            // flag is back at 0 and screen1 shows again.
            EngineHost.Seconds(2.1f);
            Assert.Equal("90_1(Clone)", exit.GetChild(0).name);
            Assert.True(exit.GetChild(0).GetComponent<Rigidbody2D>().simulated);
            // Unity's == treats a destroyed object as null, so this checks the materials were
            // destroyed; Assert.Null would not, since the C# references remain.
            Assert.All(materials, m => Assert.True(m == null));
            Assert.Equal(0, machine.flag);
            Assert.True(machine.screen1.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 5: the shaker (its Trigger, TriggerToolLevel5 type 3) put on a person's body shakes the person, with its two looping
        // sounds, until it is taken off.
        [Fact]
        public void Room5ShakerOnAPersonsBodyShakesItUntilTakenOff()
        {
            PlayerPrefs.SetString("create_model_0_age", "adult");
            DragToolLevel5 shaker = null;
            var ui = OlderRoom.Build<ClickEventLevel5>(5, content =>
            {
                var bed = OlderRoom.Rect("063_bed", content, new Vector2(0, -500), new Vector2(400, 100));
                OlderRoom.Rect("screen", bed, Vector2.zero, Vector2.zero);
                Seat(content, new Vector2(-300, 0));
                // The shaker's own tool has type 2.
                shaker = Item<DragToolLevel5>("031_shaker", content, new Vector2(400, 300), s => s.type = 2);
                // Its trigger is a 40-square area at the shaker's centre with type 3, and its
                // gameObjects list holds the bed.
                var trigger = RoomParts.Loaded(Area("Trigger", shaker.transform, Vector2.zero, new Vector2(40, 40)).gameObject.AddComponent<TriggerToolLevel5>());
                trigger.type = 3;
                trigger.gameObjects = new[] { bed.gameObject };
            });
            var person = DragPersonOut(ui, ui.cont.Find("sitroom"));

            // Dropped at the person's "body" child; 2 frames later both loop sounds are in the
            // music map.
            EngineHost.DragObject(shaker.gameObject, person.transform.Find("body").position, 8);
            EngineHost.Frames(2);
            Assert.True(Playing("electric shock") && Playing(" heartbeattest3"));
            // After 1.2 s the person's z rotation is expected away from zero.
            EngineHost.Seconds(1.2f);
            Assert.NotEqual(0f, person.transform.localEulerAngles.z);

            // Dragging the shaker to the screen point (1600, 1200), away from the person, takes it
            // off; 2 frames later both sounds are gone and the rotation is exactly 0.
            EngineHost.DragObject(shaker.gameObject, new Vector2(1600, 1200), 8);
            EngineHost.Frames(2);
            Assert.False(Playing("electric shock") || Playing(" heartbeattest3"));
            Assert.Equal(0f, person.transform.localEulerAngles.z);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 6 (the shop): the vending machine's button (tap 83) drops a drink into its tray; a kid put in the baby seat sits in it.
        [Fact]
        public void Room6VendingMachineGivesADrinkAndAKidSitsInTheBabySeat()
        {
            // The age "kid" is the one this test expects the baby seat to accept.
            PlayerPrefs.SetString("create_model_0_age", "kid");
            Transform machine = null, drink = null;
            var ui = OlderRoom.Build<ClickEventLevel6>(6, content =>
            {
                machine = OlderRoom.Rect("83", content, new Vector2(400, 100), new Vector2(300, 500));
                // The drink "Cola" starts inside "drinks" in the machine's upper part.
                drink = OlderRoom.Image("Cola", OlderRoom.Rect("drinks", machine, new Vector2(0, 100), new Vector2(200, 200)), Vector2.zero, 40);
                OlderRoom.Rect("out", machine, new Vector2(0, -200), new Vector2(200, 60));
                OlderRoom.Image("up", machine, new Vector2(0, -150), 60);
                Tap("btn", machine, new Vector2(100, 0), "83", 60);
                // babyroom is a 200-square trigger, not a solid seat like "sitroom".
                Area("babyroom", content, new Vector2(-400, 0), new Vector2(200, 200));
            }, ui => ui.adult = Character(typeof(MAINAPP.Baby_Level6)));

            // The tap moves the drink under "out" at local (-60, 0, 0) with no wait.
            EngineHost.Tap(machine.Find("btn").gameObject);
            Assert.Equal(machine.Find("out"), drink.parent);
            Assert.Equal(new Vector3(-60, 0, 0), drink.localPosition);
            Assert.True(Asked("Cube falling8"));

            var seat = ui.cont.Find("babyroom");
            // Dropped 150 above the seat; Until waits up to 1 s for the kid to become its child.
            var kid = DragPersonOut(ui, seat, new Vector2(0, 150));
            Assert.True(EngineHost.Until(() => kid.transform.parent == seat, 1f));
            // The seated kid is at local zero in state "sit", with its collider off and body_1
            // hidden.
            Assert.Equal(Vector3.zero, kid.transform.localPosition);
            Assert.Equal("sit", kid.state);
            Assert.False(kid.GetComponent<BoxCollider2D>().enabled);
            Assert.False(kid.transform.Find("body_1").gameObject.activeSelf);
            Assert.True(Asked("Bread fall"));
            Assert.Empty(EngineHost.Errors);
        }

        // Room 7 (the garden): the swing's tap (29) turns it and is saved; a seed dropped on a flower pot is sown and a flower grows in it.
        [Fact]
        public void Room7SwingTurnsAndASeedDroppedInAPotGrowsAFlower()
        {
            Transform swing = null, pot = null;
            DragToolLevel7 seed = null;
            // The Flower prefab has only a RectTransform; the sowing is checked by a
            // "Flower(Clone)" appearing under flowerPos.
            var flower = EngineHost.Prefab("Flower", null, typeof(RectTransform));
            OlderRoom.Build<ClickEventLevel7>(7, content =>
            {
                // The swing "029_swing" shows "1" and hides "2" at first.
                swing = OlderRoom.Rect("029_swing", content, new Vector2(500, 300), new Vector2(200, 200));
                Shown("1", swing, true);
                Shown("2", swing, false);
                Tap("btn", swing, Vector2.zero, "29");
                pot = OlderRoom.Image("069_pot", content, new Vector2(0, 200), 160);
                pot.gameObject.AddComponent<UGUIDrag>();
                var body = pot.gameObject.AddComponent<Rigidbody2D>();
                // A kinematic body gives the pot a body that gravity does not move.
                body.bodyType = RigidbodyType2D.Kinematic;
                // flowerPos is a trigger 60 above the pot's centre.
                Area("flowerPos", pot, new Vector2(0, 60), new Vector2(80, 40));
                OlderRoom.Rect("star", pot, Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
                seed = Item<DragToolLevel7>("005_seed", content, new Vector2(-400, 200));
                Shown("seed", seed.transform, false);
                // The seed carries three tools: DragToolLevel7 from Item, Room7Tool pointing at
                // the flower prefab, and TriggerToolLevel7 with type 5.
                seed.gameObject.AddComponent<Room7Tool>().targetFlower = flower;
                seed.gameObject.AddComponent<TriggerToolLevel7>().type = 5;
            });

            // One tap swaps the swing's pictures; its saved value must be false under "029_swing",
            // since the read defaults to true.
            EngineHost.Tap(swing.Find("btn").gameObject);
            Assert.False(swing.Find("1").gameObject.activeSelf);
            Assert.True(swing.Find("2").gameObject.activeSelf);
            Assert.False(SQLite.Instance.GetValue("Level7", "029_swing", true));

            var flowerPos = pot.Find("flowerPos");
            // 2 frames after the drop the seed sits exactly at flowerPos with its seed picture
            // shown and the pot's drag off.
            EngineHost.DragObject(seed.gameObject, flowerPos.position, 8);
            EngineHost.Frames(2);
            Assert.Equal(flowerPos.position, seed.transform.position);
            Assert.True(seed.transform.Find("seed").gameObject.activeSelf);
            Assert.False(pot.GetComponent<UGUIDrag>().enabled);
            // After 2.1 s the flower copy is flowerPos's first child, "bling2" was asked for, and
            // both drags are on again.
            EngineHost.Seconds(2.1f);
            Assert.Equal("Flower(Clone)", flowerPos.GetChild(0).name);
            Assert.True(Asked("bling2"));
            Assert.True(pot.GetComponent<UGUIDrag>().enabled);
            Assert.True(seed.GetComponent<UGUIDrag>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 8: the ceiling fan's switch (tap 29) sets it swinging until the next tap; a ball thrown in the basket drops through it and comes out.
        [Fact]
        public void Room8FanSwingsAndABallThrownInTheBasketComesOut()
        {
            Transform fan = null, basket = null;
            DragToolLevel8 ball = null;
            var ui = OlderRoom.Build<ClickEventLevel8>(8, content =>
            {
                fan = OlderRoom.Rect("Fan", content, new Vector2(300, 400), new Vector2(300, 100));
                Shown("1_1", fan, false);
                // The fan's switch carries index "29", handled here by ClickEventLevel8.
                Tap("btn", fan, Vector2.zero, "29");
                var hoop = OlderRoom.Rect("Hoop", content, new Vector2(-300, 200), new Vector2(200, 200));
                // The basket is a 120 by 60 trigger inside Hoop; its transform is kept to check
                // where it ends up.
                basket = Area("Basket", hoop, Vector2.zero, new Vector2(120, 60)).transform;
                ball = Item<DragToolLevel8>("58", content, new Vector2(0, -300));
            });

            EngineHost.Tap(fan.Find("btn").gameObject);
            EngineHost.Seconds(0.5f);
            Assert.True(fan.Find("1_1").gameObject.activeSelf);
            // Maps z into -180..180: a z of 350 gives (350 + 180) % 360 - 180 = 170 - 180 = -10,
            // compared to whole degrees.
            Assert.Equal(-10f, (fan.localEulerAngles.z + 180f) % 360f - 180f, 0);
            // The first tap saves true under Level8 "Fan"; the second stores false and brings z
            // back to 0.
            Assert.True(SQLite.Instance.GetValue("Level8", "Fan", false));
            EngineHost.Tap(fan.Find("btn").gameObject);
            EngineHost.Seconds(0.5f);
            Assert.Equal(0f, fan.localEulerAngles.z, 1);
            Assert.False(SQLite.Instance.GetValue("Level8", "Fan", true));

            // The ball is reparented to the basket at once, "xiu" is asked for and its drag is
            // off.
            EngineHost.DragObject(ball.gameObject, basket.position, 8);
            Assert.Equal(basket, ball.transform.parent);
            Assert.True(Asked("xiu"));
            Assert.False(ball.drag.enabled);
            // After 1.7 s the ball is back under the room content with drag and body on, and the
            // basket's local place is (22, 0, 0).
            EngineHost.Seconds(1.7f);
            Assert.Equal(ui.cont, ball.transform.parent);
            Assert.True(ball.drag.enabled);
            Assert.True(ball.rb.simulated);
            Assert.Equal(new Vector3(22, 0, 0), basket.localPosition);
            Assert.Empty(EngineHost.Errors);
        }

        // Room 9: the jukebox (tap 15) plays its tune until tapped again; a photo dropped on an empty frame goes into it.
        [Fact]
        public void Room9JukeboxPlaysUntilTappedAndAPhotoGoesInAFrame()
        {
            Transform jukebox = null, frame = null;
            DragToolLevel9 photo = null;
            OlderRoom.Build<ClickEventLevel9>(9, content =>
            {
                jukebox = OlderRoom.Rect("Jukebox", content, new Vector2(400, 100), new Vector2(300, 400));
                Shown("1_1", jukebox, false);
                // The jukebox's button carries index "15".
                Tap("btn", jukebox, Vector2.zero, "15");
                // The frame "Photo_1" is a solid 160 by 200 collider in the content.
                frame = Area("Photo_1", content, new Vector2(-300, 300), new Vector2(160, 200), false).transform;
                photo = Item<DragToolLevel9>("59_2", content, new Vector2(0, -300));
            });

            // The first tap shows "1_1", starts the tune and saves true under Level9 "Jukebox";
            // the second tap hides "1_1" and stops the tune.
            EngineHost.Tap(jukebox.Find("btn").gameObject);
            Assert.True(jukebox.Find("1_1").gameObject.activeSelf);
            Assert.True(Playing("Happy Jazz 4 short"));
            Assert.True(SQLite.Instance.GetValue("Level9", "Jukebox", false));
            EngineHost.Tap(jukebox.Find("btn").gameObject);
            Assert.False(jukebox.Find("1_1").gameObject.activeSelf);
            Assert.False(Playing("Happy Jazz 4 short"));

            // The photo is reparented to the frame at local zero and "crave" is asked for.
            EngineHost.DragObject(photo.gameObject, frame.position, 8);
            Assert.Equal(frame, photo.transform.parent);
            Assert.Equal(Vector3.zero, photo.transform.localPosition);
            Assert.True(Asked("crave"));
            Assert.Empty(EngineHost.Errors);
        }
    }
}
