/*
 * Drives the older rooms of levels 32 to 45 through EngineHost. Each test builds only the objects
 * the room's scripts look up. It then either opens a bare room from RoomParts.Build or runs the
 * full controller through OlderRoom.Build with a character prefab from Character. Taps go through
 * TapButton or ClickBtnHK, and drops go through DragObject. Assertions cover reparenting, active
 * states, tweened colours and positions, clips recorded in EngineHost.Played, values saved in
 * SQLite, and the Spine animation on track 0. Sounds must be registered before the action that
 * plays them, and each test ends by requiring no engine errors.
 */
using System.Linq;
using Game.Tests.Scenes;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The older rooms of levels 32 to 45 (32, 33, 34, 38, 39 and 45: the other levels of that range are not older rooms),
    // each room's taps (its ClickEvent through ClickButton, or room 32's own click buttons), drops (its DragTool) and players.
    public class Rooms32To45Tests : EngineTest
    {
        /// <summary>
        /// Thin forwarder so the scene code below stays short.
        /// </summary>
        static RectTransform Rect(string name, Transform parent, Vector2 pos, Vector2 size) { return RoomParts.Rect(name, parent, pos, size); }

        static RectTransform Img(string name, Transform parent, Vector2 pos, Vector2 size, bool active = true)
        {
            var rt = Rect(name, parent, pos, size);
            rt.gameObject.AddComponent<Image>();
            // The Image is added first and the object deactivated afterwards, so hidden images
            // still carry their component.
            rt.gameObject.SetActive(active);
            return rt;
        }

        // A tap target of the room: an image with a button and the ClickButton that hands its index to the room's ClickEvent.
        static GameObject TapButton(string name, Transform parent, Vector2 pos, string index)
        {
            var go = Img(name, parent, pos, new Vector2(100f, 100f)).gameObject;
            go.AddComponent<Button>();
            // The index string is what the room's ClickEvent receives for this tap.
            go.AddComponent<ClickButton>().index = index;
            return go;
        }

        static void Sounds(params string[] names)
        {
            // Each clip is registered as a one-second resource under Util.SoundFolder, so the room
            // can load it by name.
            foreach (var n in names) EngineHost.RegisterResource(Util.SoundFolder + n, EngineHost.Clip(n, 1f));
        }

        /// <summary>
        /// Checks whether the clip was played at any point in the test, not only during the last
        /// action.
        /// </summary>
        static bool Played(string clip) { return EngineHost.Played.Any(p => p.clip == clip); }

        static string Playing(DragToolPlayer p) { return p.modelSpine.Model.AnimationState.GetCurrent(0)?.Animation.Name; }

        // A room's character prefab (UIController.adult) as OlderRoom.Character builds it, but with the room's own player class
        // `player` (DragToolPlayer or its room's subclass) and the room's extra player script if any, for the people side bar to copy;
        // its body falls when let go in the room (dynamic), as the rooms' triggers under it expect.
        static Transform Character(System.Type player, System.Type extra = null)
        {
            // The prefab key joins the two type names. A null extra adds nothing, because
            // concatenating a null string yields an empty string, so each player/extra pair gets
            // its own prefab.
            return EngineHost.Prefab("adult" + player.Name + extra?.Name, go =>
            {
                var t = go.AddComponent<RectTransform>();
                t.sizeDelta = new Vector2(200, 400);
                go.AddComponent<Image>();
                go.AddComponent<UGUIDrag>();
                go.AddComponent<Rigidbody2D>();
                // The collider matches the 200×400 rect.
                go.AddComponent<BoxCollider2D>().size = t.sizeDelta;
                foreach (var part in new[] { "body", "body_1", "Head", "Hair", "HandL", "HandR" })
                    Rect(part, t, Vector2.zero, new Vector2(100, 100)).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
                Rect("particle_eat", t, Vector2.zero, Vector2.zero).gameObject.AddComponent<Particle2DSystem>();
                Rect("particle_logo", t, Vector2.zero, Vector2.zero);
                Rect("Bubble", t, Vector2.zero, Vector2.zero);
                Rect("wave", t, Vector2.zero, Vector2.zero).gameObject.SetActive(false);
                ((DragToolPlayer)go.AddComponent(player)).ColLayers = "room,sitroom,sleeproom,waterroom";
                if (extra != null) go.AddComponent(extra);
            }).transform;
        }

        // ---- Room 32 ----

        // A drag item of room 32 (DragToolLevel32), inactive until the test wakes it; `boxes` are the ids of the boxes it may be dropped in.
        static DragToolLevel32 Item32(string name, Transform parent, Vector2 pos, Vector2 size, params int[] boxes)
        {
            var go = RoomParts.Item(name, parent, pos, size);
            var item = RoomParts.Loaded(go.AddComponent<DragToolLevel32>());
            // ColLayers "1" is the same for every room-32 item.
            item.ColLayers = "1";
            // mJudgeBoxIDList is an empty array when no ids are passed. The cup passes 3 to match
            // the machine box's mID.
            item.mDropCollide.mJudgeBoxIDList = boxes;
            return item;
        }

        [Fact]
        public void Room32MedicalBoxTapLaysItsMedicinesOutOnTheFloor()
        {
            Sounds("Open box");
            // No click-event type is given; the box works through its own ClickBtnHKLevel32.
            var room = RoomParts.Build(32);
            var box = Rect("Obj_90", room.Content, new Vector2(0f, -200f), new Vector2(200f, 150f));
            var states = Rect("States", box, Vector2.zero, Vector2.zero);
            Img("Close", states, Vector2.zero, new Vector2(200f, 150f));
            Img("Open", states, Vector2.zero, new Vector2(200f, 150f), false);
            var meds = Rect("Medicals", box, Vector2.zero, Vector2.zero);
            var pills = new[] { Item32("Obj_91", meds, Vector2.zero, new Vector2(40f, 40f)), Item32("Obj_92", meds, Vector2.zero, new Vector2(40f, 40f)) };
            var poses = Rect("ChildrenPos", box, Vector2.zero, Vector2.zero);
            // ChildrenPos offsets: pill i goes to the box's position plus marker i. With the box
            // at (0, -200), the first pill lands at (-60, -190) and the second at (60, -190).
            Rect("1", poses, new Vector2(-60f, 10f), Vector2.zero);
            Rect("2", poses, new Vector2(60f, 10f), Vector2.zero);
            var button = Img("Btn", box, Vector2.zero, new Vector2(200f, 150f)).gameObject;
            button.AddComponent<Button>();
            RoomParts.Loaded(button.AddComponent<ClickBtnHKLevel32>()).mFunctionName = "OpenMedicalBox";
            room.Open();

            EngineHost.Tap(button);
            // A frame after the tap, the box itself is deactivated and its medicines are moved
            // onto the content.
            EngineHost.Frame();

            Assert.False(box.gameObject.activeSelf);
            Assert.True(Played("Open box"));
            Assert.All(pills, p => Assert.Equal(room.Content, p.transform.parent));
            // RoomParts.Item leaves items inactive, so being active in the hierarchy here proves
            // the tap woke them.
            Assert.All(pills, p => Assert.True(p.gameObject.activeInHierarchy));
            Assert.Equal(box.localPosition + new Vector3(-60f, 10f, 0f), pills[0].transform.localPosition);
            Assert.Equal(box.localPosition + new Vector3(60f, 10f, 0f), pills[1].transform.localPosition);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room32CupPutInTheWaterMachineIsFilled()
        {
            var room = RoomParts.Build(32);
            var machine = Rect("Obj_40", room.Content, new Vector2(300f, 0f), new Vector2(300f, 400f));
            var pouring = Img("Water", machine, new Vector2(0f, 40f), new Vector2(20f, 100f), false);
            var slot = RoomParts.Area("Box", Rect("Slot", machine, new Vector2(0f, -100f), Vector2.zero), Vector2.zero, new Vector2(160f, 160f));
            var box = RoomParts.Loaded(slot.gameObject.AddComponent<BeCollideLevel32>());
            // mID 3 is the id the cup lists as a box it may be dropped in.
            box.mID = 3;
            box.mFunctionName = "WaterMachineAddWaterToCup";
            // The Pos child is where a dropped item is placed.
            Rect("Pos", slot.transform, Vector2.zero, Vector2.zero);
            var cup = Item32("Obj_41", room.Content, new Vector2(-400f, 0f), new Vector2(80f, 100f), 3);
            var water = Img("1", Rect("Water", cup.transform, Vector2.zero, Vector2.zero), Vector2.zero, new Vector2(80f, 60f), false).GetComponent<Image>();
            cup.gameObject.SetActive(true);
            room.Open();

            EngineHost.DragObject(cup.gameObject, slot.transform.position, 8);

            // The cup lands on the node GetPosNode returns, at that node's origin.
            Assert.Equal(box.GetPosNode(), cup.transform.parent);
            Assert.Equal(Vector3.zero, cup.transform.localPosition);
            Assert.True(pouring.gameObject.activeSelf);
            Assert.True(water.gameObject.activeSelf);
            // After 1.1 seconds the water image has faded fully in and the pouring stream is
            // hidden again.
            EngineHost.Seconds(1.1f);
            Assert.Equal(1f, water.color.a, 3);
            Assert.False(pouring.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room32SeatTakesOnlyTheAgesItsNameAllows()
        {
            Sounds("Bread fall");
            // The side bar's character is created as an adult.
            PlayerPrefs.SetString("create_model_0_age", "adult");
            BoxCollider2D kidsSeat = null, adultsSeat = null;
            var ui = OlderRoom.Build(32, null, content =>
            {
                kidsSeat = RoomParts.Area("sitroom_2", Rect("Obj_20", content, new Vector2(-300f, -300f), Vector2.zero), Vector2.zero, new Vector2(150f, 150f));
                adultsSeat = RoomParts.Area("sitroom_1", Rect("Obj_21", content, new Vector2(400f, -100f), Vector2.zero), Vector2.zero, new Vector2(150f, 150f));
            }, u => u.adult = Character(typeof(DragPlayerLevel32)));
            var person = ui.peopleContent.Find("create_model_0").GetComponent<DragPlayerLevel32>();
            // First the person is dropped on open floor, to confirm a plain drop leaves it under
            // cont.
            EngineHost.DragObject(person.gameObject, ui.cont.position + new Vector3(-500f, 100f, 0f), 8);
            Assert.Equal(ui.cont, person.transform.parent);

            // The seat named sitroom_2 turns the adult away: it stays under cont and does not sit.
            EngineHost.DragObject(person.gameObject, kidsSeat.transform.position, 8);
            Assert.Equal(ui.cont, person.transform.parent);
            Assert.NotEqual("sit", person.state);

            EngineHost.DragObject(person.gameObject, adultsSeat.transform.position, 8);
            // The seat named sitroom_1 takes it: the person moves 20 up inside the seat, at 0.72
            // scale, playing 14sit and the Bread fall clip.
            Assert.Equal(adultsSeat.transform, person.transform.parent);
            Assert.Equal(new Vector3(0f, 20f, 0f), person.transform.localPosition);
            Assert.Equal(Vector3.one * 0.72f, person.transform.localScale);
            Assert.Equal("sit", person.state);
            Assert.Equal("14sit", Playing(person));
            Assert.True(Played("Bread fall"));
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 33 ----

        // The beauty corner every DragToolLevel33 finds as it wakes: MuRoom's six masks, each with its sponge ("ca") and its dirt images.
        static void MuRoom33(Transform content)
        {
            // Builds part3/Up/37/38/MuRoom, with part3 placed 2000 up so it is far from the test's
            // drops.
            var mu = Rect("MuRoom", Rect("38", Rect("37", Rect("Up", Rect("part3", content, new Vector2(0f, 2000f), Vector2.zero), Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero), Vector2.zero, Vector2.zero);
            for (int i = 1; i <= 6; i++)
            {
                var mask = Rect(i.ToString(), mu, Vector2.zero, Vector2.zero);
                Rect("ca", mask, Vector2.zero, Vector2.zero);
                // Each of the six masks holds a "ca" rect and six images named 1 to 6.
                for (int j = 1; j <= 6; j++) Img(j.ToString(), mask, Vector2.zero, Vector2.zero);
            }
        }

        [Fact]
        public void Room33SprinklerTapFillsTheCupPutUnderIt()
        {
            Sounds("watering plant");
            var room = RoomParts.Build(33, typeof(ClickEventLevel33));
            MuRoom33(room.Content);
            var sprinkler = Rect("27", room.Content, new Vector2(300f, 0f), new Vector2(300f, 400f));
            // Index "2" is what ClickEventLevel33 receives for the sprinkler.
            var button = TapButton("btn", sprinkler, new Vector2(0f, 150f), "2");
            var spray = Img("zhuzhu", sprinkler, new Vector2(0f, 50f), new Vector2(100f, 100f), false);
            var cupRoom = RoomParts.Area("CupRoom", sprinkler, new Vector2(0f, -120f), new Vector2(150f, 150f));
            var shelf = Rect("CupInitial", room.Content, new Vector2(-400f, -100f), new Vector2(200f, 200f));
            var cup = RoomParts.Item("cup", shelf, Vector2.zero, new Vector2(80f, 100f));
            var water = Img("1", Rect("water", cup.transform, Vector2.zero, Vector2.zero), Vector2.zero, new Vector2(80f, 60f), false);
            RoomParts.Loaded(cup.AddComponent<DragToolLevel33>()).ColLayers = "1";
            cup.SetActive(true);
            room.Open();

            EngineHost.Tap(button);
            Assert.True(spray.gameObject.activeSelf);
            Assert.True(Played("watering plant"));
            // The default of false means the assertion passes only if the key "27" was actually
            // stored as true.
            Assert.True(SQLite.Instance.GetValue("Level33", "27", false));

            // The cup is dropped on CupRoom, an area under the sprinkler.
            EngineHost.DragObject(cup, cupRoom.transform.position, 8);
            Assert.Equal(cupRoom.transform, cup.transform.parent);
            Assert.Equal(Vector3.zero, cup.transform.localPosition);
            Assert.True(water.gameObject.activeSelf);
            EngineHost.Seconds(0.5f);
            // Half a second after the drop, cup_drag has been saved as true.
            Assert.True(SQLite.Instance.GetValue("Level33", "cup_drag", false));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room33CharacterFallingOnTheBedLiesDownThereAndStaysAfterARestart()
        {
            PlayerPrefs.SetString("create_model_0_age", "adult");
            // The scene and prefab are held in variables so that the second build repeats exactly
            // the same setup.
            System.Action<Transform> scene = content =>
            {
                MuRoom33(content);
                // The bed area is a trigger so that the falling body passes into it and fires
                // trigger events, rather than colliding.
                RoomParts.Area("lieroom", Rect("Obj_70", content, new Vector2(600f, -200f), Vector2.zero), Vector2.zero, new Vector2(300f, 100f)).isTrigger = true;
            };
            System.Action<UIController> prefab = u => u.adult = Character(typeof(DragToolPlayer), typeof(DragToolPlayer_Level33));
            var ui = OlderRoom.Build(33, null, scene, prefab);
            var bed = ui.cont.Find("Obj_70/lieroom");
            var person = ui.peopleContent.Find("create_model_0").GetComponent<DragToolPlayer>();

            // Dropped 300 above the bed, the character falls onto it under its own Rigidbody2D;
            // Until waits up to a second for it to land.
            EngineHost.DragObject(person.gameObject, bed.position + new Vector3(0f, 300f, 0f), 8);
            Assert.True(EngineHost.Until(() => person.transform.parent == bed, 1f));
            Assert.Equal(Vector3.zero, person.transform.localPosition);
            // Lying down turns off the body's physics simulation.
            Assert.False(person.rb.simulated);
            Assert.Equal("18lie", Playing(person));
            // One extra frame runs before the restart.
            EngineHost.Frame();

            // Setup re-creates the host with the same DataFolder, and the second build then
            // restores what the first run saved.
            EngineHost.Setup(DataFolder);
            ui = OlderRoom.Build(33, null, scene, prefab);
            EngineHost.Seconds(0.3f);
            // GameObject.Find by name is used because the restart created new objects.
            Assert.Equal(ui.cont.Find("Obj_70/lieroom"), GameObject.Find("create_model_0").transform.parent);
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 34 ----

        // A chain of empty rects under `parent` along `path` ("a/b/c"); returns the last.
        static Transform Path(Transform parent, string path)
        {
            // An existing child is reused rather than duplicated, so paths that share a prefix
            // build one shared chain.
            foreach (var name in path.Split('/')) parent = parent.Find(name) ?? Rect(name, parent, Vector2.zero, Vector2.zero);
            return parent;
        }

        // The room's parts every DragToolLevel34 finds as it wakes (the card, the three mask rooms, the X-ray machine).
        static void Parts34(Transform content)
        {
            // Builds five chains from the content.
            foreach (var p in new[] { "part2/Up/33/GameObject/39", "part1/Up/2/room", "part3/68/room", "part4/104/Mu", "part4/93" }) Path(content, p);
        }

        [Fact]
        public void Room34BarrelTapsOpenSlotsUntilTheOneHidingTheSharkMakesItJump()
        {
            Sounds("Clay falls");
            var room = RoomParts.Build(34, typeof(ClickEventLevel34));
            var barrel = Rect("10", room.Content, new Vector2(0f, 100f), new Vector2(400f, 400f));
            // Shark.number 5 marks slot 5 as the one hiding the shark.
            barrel.gameObject.AddComponent<Shark>().number = 5;
            var slots = Rect("SharkRoom", barrel, Vector2.zero, Vector2.zero);
            // Slot i sits at x = 20i − 170, from -150 for slot 1 to 150 for slot 16. Each slot has
            // a hidden "open" image.
            for (int i = 1; i <= 16; i++) Img("open", Rect(i.ToString(), slots, new Vector2(i * 20f - 170f, 0f), Vector2.zero), Vector2.zero, new Vector2(20f, 20f), false);
            var jumped = Img("close", barrel, Vector2.zero, new Vector2(200f, 200f), false);
            var waiting = Img("1", barrel, Vector2.zero, new Vector2(200f, 200f));
            var buttons = Rect("Buttons", barrel, new Vector2(0f, -150f), Vector2.zero);
            // The tap indices take the form "10_n", where n is the slot number.
            var miss = TapButton("3", buttons, new Vector2(-100f, 0f), "10_3");
            var hit = TapButton("5", buttons, new Vector2(100f, 0f), "10_5");
            room.Open();
            float y3 = slots.Find("3").localPosition.y;

            EngineHost.Tap(miss);
            EngineHost.Seconds(0.2f);
            Assert.True(slots.Find("3/open").gameObject.activeSelf);
            // A wrong slot opens and drops 20 below its starting height, and the shark stays put.
            Assert.Equal(y3 - 20f, slots.Find("3").localPosition.y, 3);
            Assert.False(jumped.gameObject.activeSelf);

            // Tapping the right slot makes the shark jump: close shows, 1 hides, and Clay falls
            // plays.
            EngineHost.Tap(hit);
            EngineHost.Seconds(0.3f);
            Assert.True(jumped.gameObject.activeSelf);
            Assert.False(waiting.gameObject.activeSelf);
            Assert.True(Played("Clay falls"));
            Assert.False(slots.Find("3/open").gameObject.activeSelf);
            Assert.False(slots.Find("5/open").gameObject.activeSelf);
            // The jump also closes slots that were already open and puts them back at their first
            // height.
            Assert.Equal(y3, slots.Find("3").localPosition.y, 3);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room34CakeFedToACharacterIsEatenWhileItHoldsStill()
        {
            Sounds("eat_cream");
            var room = RoomParts.Build(34);
            Parts34(room.Content);
            // RoomParts.Adult gives a character whose Head the cake can be dropped on.
            var person = RoomParts.Adult("create_model_0", room.Content, new Vector2(-300f, 0f));
            var plate = Rect("Plate", room.Content, new Vector2(400f, -100f), new Vector2(200f, 50f));
            var cake = RoomParts.Item("cake", plate, new Vector2(10f, 20f), new Vector2(80f, 80f));
            var tool = RoomParts.Loaded(cake.AddComponent<DragToolLevel34>());
            tool.ColLayers = "1";
            // canEat marks the cake as food.
            tool.canEat = true;
            cake.SetActive(true);
            person.gameObject.SetActive(true);
            room.Open();
            var head = person.transform.Find("Head");

            EngineHost.DragObject(cake, head.position, 8);
            Assert.Equal(head, cake.transform.parent);
            // The cake is centred on the head, compared in 2D only.
            Assert.Equal((Vector2)head.position, (Vector2)cake.transform.position);
            Assert.True(person.isLocked);
            // While eating, the character is locked and its head collider is off, so no second
            // item can be dropped there.
            Assert.False(head.GetComponent<Collider2D>().enabled);
            Assert.True(Played("eat_cream"));
            // The default of false means the saved cake_drag value must really be true.
            Assert.True(SQLite.Instance.GetValue("Level34", "cake_drag", false));

            // After 2.1 seconds the cake has shrunk to nothing and cake_drag has been saved as
            // false, where a default of true would show a missing key. The lock and the head
            // collider are released.
            EngineHost.Seconds(2.1f);
            Assert.Equal(Vector3.zero, cake.transform.localScale);
            Assert.False(SQLite.Instance.GetValue("Level34", "cake_drag", true));
            Assert.False(person.isLocked);
            Assert.True(head.GetComponent<Collider2D>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room34CharacterFallingIntoTheXRayMachineIsScannedUntilItsToothShows()
        {
            // All three clips the scan plays are registered before the build.
            Sounds("switch", "xray_use", "X-ray提示");
            PlayerPrefs.SetString("create_model_0_age", "adult");
            BoxCollider2D bed = null;
            Transform light = null, screen = null;
            var ui = OlderRoom.Build(34, null, content =>
            {
                var part = Rect("part5", content, new Vector2(-500f, -150f), Vector2.zero);
                screen = Rect("room", Rect("140", part, new Vector2(400f, 200f), Vector2.zero), Vector2.zero, Vector2.zero);
                Rect("green", screen, new Vector2(-216f, -55f), new Vector2(20f, 100f));
                Img("tooth", screen, Vector2.zero, new Vector2(60f, 60f), false);
                var machine = Rect("93", part, Vector2.zero, new Vector2(400f, 400f));
                light = Img("light", machine, Vector2.zero, new Vector2(400f, 400f), false);
                bed = RoomParts.Area("MachineRoom", Rect("Bed", machine, Vector2.zero, Vector2.zero), Vector2.zero, new Vector2(300f, 300f));
                bed.isTrigger = true;
            }, u => u.adult = Character(typeof(DragToolPlayer), typeof(DragToolPlayer_Level34)));
            var person = ui.peopleContent.Find("create_model_0");

            // Dropped 450 above the machine's trigger, the person is still under cont right after
            // the drag and reaches the bed only by falling.
            EngineHost.DragObject(person.gameObject, bed.transform.position + new Vector3(0f, 450f, 0f), 8);
            Assert.Equal(ui.cont, person.parent);
            Assert.True(EngineHost.Until(() => person.parent == bed.transform, 1f));
            Assert.Equal(Vector3.zero, person.localPosition);
            Assert.False(person.GetComponent<Rigidbody2D>().simulated);
            // Landing switches on the light and plays "switch".
            Assert.True(light.gameObject.activeSelf);
            Assert.True(Played("switch"));
            // After one second "xray_use" has played and the light is off.
            EngineHost.Seconds(1f);
            Assert.True(Played("xray_use"));
            Assert.False(light.gameObject.activeSelf);
            EngineHost.Seconds(5f);
            // Five seconds later the green bar has moved from x -216 to 172, a travel of 388. The
            // tooth shows, and the prompt clip has played.
            Assert.Equal(new Vector3(172f, -55f, 0f), screen.Find("green").localPosition);
            Assert.True(screen.Find("tooth").gameObject.activeSelf);
            Assert.True(Played("X-ray提示"));
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 38 ----

        [Fact]
        public void Room38GiftBoxTapTakesItsLidOffAndSavesTheLidsState()
        {
            Sounds("Open box");
            var room = RoomParts.Build(38, typeof(ClickEventLevel38));
            var gift = Rect("Obj_12", room.Content, new Vector2(200f, -200f), new Vector2(200f, 200f));
            var closed = Img("close", gift, Vector2.zero, new Vector2(200f, 200f));
            var open = Img("open", gift, Vector2.zero, new Vector2(200f, 200f), false);
            var inside = Img("box", gift, Vector2.zero, new Vector2(100f, 100f), false);
            // Index "5" is what ClickEventLevel38 receives for the gift box.
            var button = TapButton("btn", gift, Vector2.zero, "5");
            room.Open();

            EngineHost.Tap(button);

            Assert.False(closed.gameObject.activeSelf);
            Assert.True(open.gameObject.activeSelf);
            Assert.True(inside.gameObject.activeSelf);
            Assert.True(Played("Open box"));
            // The default of true means the assertion passes only if the key "Obj_12" was saved as
            // false.
            Assert.False(SQLite.Instance.GetValue("Level38", "Obj_12", true));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room38CupPutUnderTheDrinkMachinesThirdTapIsFilledWithThatDrink()
        {
            Sounds("Pouring juice");
            var room = RoomParts.Build(38);
            var machine = Rect("Obj_15", room.Content, new Vector2(300f, 0f), new Vector2(600f, 300f));
            var taps = new BoxCollider2D[4];
            for (int i = 1; i <= 4; i++)
            {
                // Taps 1 to 4 sit at x = 140i − 350, that is -210, -70, 70 and 210. Each has a
                // hidden stream image, zhuzhu1 to zhuzhu4, 100 above it at the same x.
                taps[i - 1] = RoomParts.Area("DrinkRoom" + i, machine, new Vector2(i * 140f - 350f, -80f), new Vector2(100f, 120f));
                Img("zhuzhu" + i, machine, new Vector2(i * 140f - 350f, 20f), new Vector2(10f, 80f), false);
            }
            var cup = RoomParts.Item("15_1", room.Content, new Vector2(-400f, -100f), new Vector2(70f, 90f));
            var water = Rect("water", cup.transform, Vector2.zero, Vector2.zero);
            // The cup holds five hidden drink images, named 1 to 5.
            for (int i = 1; i <= 5; i++) Img(i.ToString(), water, Vector2.zero, new Vector2(60f, 60f), false);
            RoomParts.Loaded(cup.AddComponent<DragToolLevel38>()).ColLayers = "1";
            cup.SetActive(true);
            room.Open();

            // taps[2] is DrinkRoom3, the third tap.
            EngineHost.DragObject(cup, taps[2].transform.position, 8);

            Assert.Equal(taps[2].transform, cup.transform.parent);
            Assert.Equal(Vector3.zero, cup.transform.localPosition);
            Assert.True(machine.Find("zhuzhu3").gameObject.activeSelf);
            // The third tap fills the cup with image "4", not image "2".
            Assert.True(water.Find("4").gameObject.activeSelf);
            Assert.False(water.Find("2").gameObject.activeSelf);
            Assert.True(Played("Pouring juice"));
            // Dragging is disabled while the drink pours.
            Assert.False(cup.GetComponent<UGUIDrag>().enabled);
            EngineHost.Seconds(2.1f);
            Assert.False(machine.Find("zhuzhu3").gameObject.activeSelf);
            // After 2.1 seconds the stream is off, the drink is fully opaque, and the cup can be
            // dragged again.
            Assert.Equal(1f, water.Find("4").GetComponent<Image>().color.a, 3);
            Assert.True(cup.GetComponent<UGUIDrag>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room38CharacterFallingOnTheSlideSlidesDownToItsFoot()
        {
            Sounds("Slide");
            PlayerPrefs.SetString("create_model_0_age", "adult");
            BoxCollider2D top = null;
            Transform foot = null;
            var ui = OlderRoom.Build(38, null, content =>
            {
                var slide = Rect("Obj_60", content, new Vector2(-500f, -100f), new Vector2(400f, 500f));
                // HuaCol is the trigger at the top of the slide, 100 left and 100 up within it.
                top = RoomParts.Area("HuaCol", slide, new Vector2(-100f, 100f), new Vector2(150f, 100f));
                top.isTrigger = true;
                foot = Rect("resetPos", slide, new Vector2(150f, -200f), Vector2.zero);
            }, u => u.adult = Character(typeof(DragToolPlayer), typeof(MAINAPP.DragtoolPlayer_Level38)));
            var person = ui.peopleContent.Find("create_model_0");

            // Dropped 300 above the top, the person falls into HuaCol.
            EngineHost.DragObject(person.gameObject, top.transform.position + new Vector3(0f, 300f, 0f), 8);
            Assert.True(EngineHost.Until(() => person.parent == top.transform, 1f));
            Assert.True(Played("Slide"));
            // During the slide, dragging and physics are both off.
            Assert.False(person.GetComponent<UGUIDrag>().enabled);
            Assert.False(person.GetComponent<Rigidbody2D>().simulated);
            EngineHost.Seconds(0.5f);
            // Half a second in, the person is more than 100 below the top, measured in HuaCol's
            // local space.
            Assert.True(person.localPosition.y < -100f);
            EngineHost.Seconds(0.6f);
            // After 1.1 seconds in all, the person stands at resetPos, draggable again and playing
            // 19reset.
            Assert.Equal(foot, person.parent);
            Assert.Equal(Vector3.zero, person.localPosition);
            Assert.True(person.GetComponent<UGUIDrag>().enabled);
            Assert.Equal("19reset", Playing(person.GetComponent<DragToolPlayer>()));
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 39 ----

        // A drag item of room 39 (DragToolLevel39) with its picture child, inactive until the test wakes it.
        static GameObject Item39(string name, Transform parent, Vector2 pos, Vector2 size)
        {
            var go = RoomParts.Item(name, parent, pos, size);
            // ColLayers "1" is the same for every room-39 item.
            RoomParts.Loaded(go.AddComponent<DragToolLevel39>()).ColLayers = "1";
            return go;
        }

        [Fact]
        public void Room39DispenserTapDropsItsItemAndPutsANewOneInItsPlace()
        {
            Sounds("Crave");
            var room = RoomParts.Build(39, typeof(ClickEventLevel39));
            var dispenser = Rect("Obj_15", room.Content, new Vector2(0f, 200f), new Vector2(200f, 300f));
            var store = Rect("room", dispenser, Vector2.zero, Vector2.zero);
            // The roll is the item the dispenser hands out; its picture child starts hidden.
            var roll = Item39("15_1", store, Vector2.zero, new Vector2(60f, 60f));
            Img("1", roll.transform, Vector2.zero, new Vector2(60f, 60f), false);
            // Index "15" is what ClickEventLevel39 receives for the dispenser.
            var button = TapButton("btn", dispenser, new Vector2(0f, -100f), "15");
            roll.SetActive(true);
            room.Open();

            EngineHost.Tap(button);

            Assert.True(Played("Crave"));
            // After the tap, the handed-out roll sits under the content with its picture shown and
            // physics on.
            Assert.Equal(room.Content, roll.transform.parent);
            Assert.True(roll.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(roll.GetComponent<Rigidbody2D>().simulated);
            // The roll has left the store, and a new DragToolLevel39 with a hidden picture now
            // fills its place.
            Assert.Equal(1, store.childCount);
            var next = store.GetChild(0);
            Assert.NotNull(next.GetComponent<DragToolLevel39>());
            Assert.False(next.GetChild(0).gameObject.activeSelf);
            float y = roll.transform.position.y;
            EngineHost.Seconds(0.3f);
            // In 0.3 seconds the roll falls more than 20 under gravity.
            Assert.True(roll.transform.position.y < y - 20f);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room39TowelPutInTheCaseIsFoldedAndItsPlaceSaved()
        {
            var room = RoomParts.Build(39);
            var rack = Rect("Rack", room.Content, new Vector2(-400f, 100f), new Vector2(100f, 200f));
            var towel = Item39("20_1", rack, Vector2.zero, new Vector2(50f, 120f));
            var hanging = Img("1", towel.transform, Vector2.zero, new Vector2(50f, 120f));
            var folded = Img("1_1", towel.transform, Vector2.zero, new Vector2(80f, 50f), false);
            var caseRoom = RoomParts.Area("CaseRoom", Rect("Obj_30", room.Content, new Vector2(300f, -200f), new Vector2(300f, 200f)), Vector2.zero, new Vector2(250f, 150f));
            towel.SetActive(true);
            room.Open();

            // The drop is 40 off the case's centre, yet the towel snaps to the case's origin.
            EngineHost.DragObject(towel, caseRoom.transform.position + new Vector3(40f, 0f, 0f), 8);

            Assert.Equal(caseRoom.transform, towel.transform.parent);
            Assert.Equal(Vector3.zero, towel.transform.localPosition);
            Assert.False(hanging.gameObject.activeSelf);
            Assert.True(folded.gameObject.activeSelf);
            // Folding swaps the pictures and resizes the rect to the folded 80×50. The collider
            // offset becomes (0, -18).
            Assert.Equal(new Vector2(80f, 50f), towel.GetComponent<RectTransform>().sizeDelta);
            Assert.Equal(new Vector2(0f, -18f), towel.GetComponent<BoxCollider2D>().offset);
            Assert.True(SQLite.Instance.GetValue("Level39", "20_1_drag", false));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room39CharacterPutToBedLetsGoOfWhatItHolds()
        {
            Sounds("Bread fall");
            PlayerPrefs.SetString("create_model_0_age", "adult");
            BoxCollider2D bed = null;
            GameObject toy = null;
            var ui = OlderRoom.Build(39, null, content =>
            {
                bed = RoomParts.Area("sleeproom", Rect("Obj_50", content, new Vector2(400f, -100f), Vector2.zero), Vector2.zero, new Vector2(300f, 150f));
                toy = Item39("toy", content, new Vector2(-300f, -300f), new Vector2(60f, 60f));
                // canHand marks the toy as something a character can hold.
                toy.GetComponent<DragToolLevel39>().canHand = true;
                toy.SetActive(true);
            }, u => u.adult = Character(typeof(DragToolPlayer), typeof(MAINAPP.DragtoolPlayer_Level39)));
            var person = ui.peopleContent.Find("create_model_0").GetComponent<DragToolPlayer>();
            // The person is first put in the room and given 0.3 seconds before the toy is handed
            // over.
            EngineHost.DragObject(person.gameObject, ui.cont.position + new Vector3(-500f, 0f, 0f), 8);
            EngineHost.Seconds(0.3f);
            // The toy is aimed at the centre of the left hand's collider in world space, using
            // TransformPoint of the collider's offset.
            EngineHost.DragObject(toy, person.handL.TransformPoint(person.handL.GetComponent<BoxCollider2D>().offset), 8);
            Assert.Equal(person.handL, toy.transform.parent);

            // Putting the person to bed must drop what it holds.
            EngineHost.DragObject(person.gameObject, bed.transform.position, 8);
            EngineHost.Frames(2);

            Assert.Equal(bed.transform, person.transform.parent);
            Assert.Equal("sleep", person.state);
            Assert.True(Played("Bread fall"));
            // The toy goes back to cont, getObj is cleared, and both hands are hidden.
            Assert.Equal(ui.cont, toy.transform.parent);
            Assert.Null(person.getObj);
            Assert.False(person.handL.gameObject.activeSelf);
            Assert.False(person.handR.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 45 ----

        // What room 45's ClickEvent and drag items find as they wake: the club legs and pieces, the bean slots, the coin, and
        // the scan area (SaoMiao) each item gets a copy of.
        static void Parts45(Transform content)
        {
            // All five legs share part3/44/GameObject/55/Room, because Path reuses existing
            // children.
            foreach (var leg in new[] { "54", "54_1", "54_2", "54_3", "54_4" }) Path(content, "part3/44/GameObject/55/Room/" + leg);
            foreach (var piece in new[] { "50", "50_1", "50_2", "50_3", "50_4" }) Path(content, "part3/44/GameObject_1/51/Room/" + piece);
            // Each of the three bowls gets slots 19_6 to 19_10 under its Room.
            foreach (var bowl in new[] { "19", "19_1", "19_2" })
                for (int i = 6; i <= 10; i++) Path(content, "part2/17/26/Right/" + bowl + "/Room/19_" + i);
            Path(content, "part2/17/26/GameObject_1/30/coin");
            // SaoMiao is a disabled trigger placed 3000 up, far from the test's drops.
            var scan = RoomParts.Area("SaoMiao", content, new Vector2(0f, 3000f), new Vector2(10f, 10f));
            scan.isTrigger = true;
            scan.enabled = false;
        }

        [Fact]
        public void Room45CupPutInTheCoffeeMachineIsFilledWhenItsButtonIsTapped()
        {
            Sounds("coffee machine");
            var room = RoomParts.Build(45, typeof(ClickEventLevel45));
            Parts45(room.Content);
            var machine = Rect("Obj_22", room.Content, new Vector2(300f, 0f), new Vector2(300f, 400f));
            var slot = RoomParts.Area("CoffeeRoom", machine, new Vector2(0f, -120f), new Vector2(120f, 120f));
            var stream = Img("zhuzhu", machine, new Vector2(0f, 0f), new Vector2(10f, 80f), false);
            // Index "22_1" is what ClickEventLevel45 receives for the coffee machine's button.
            var button = TapButton("btn", machine, new Vector2(0f, 150f), "22_1");
            var cup = RoomParts.Item("21_1", room.Content, new Vector2(-400f, -100f), new Vector2(70f, 90f));
            var coffee = Img("1", Rect("water", cup.transform, Vector2.zero, Vector2.zero), Vector2.zero, new Vector2(60f, 60f), false).GetComponent<Image>();
            RoomParts.Loaded(cup.AddComponent<DragToolLevel45>()).ColLayers = "1";
            cup.SetActive(true);
            room.Open();

            // The drop lands 30 off the slot's centre and snaps to its origin; 21_1_drag is saved
            // as true.
            EngineHost.DragObject(cup, slot.transform.position + new Vector3(30f, 0f, 0f), 8);
            Assert.Equal(slot.transform, cup.transform.parent);
            Assert.Equal(Vector3.zero, cup.transform.localPosition);
            Assert.True(SQLite.Instance.GetValue("Level45", "21_1_drag", false));

            // Filling starts only when the button is tapped, not on the drop.
            EngineHost.Tap(button);
            Assert.True(stream.gameObject.activeSelf);
            Assert.True(coffee.gameObject.activeSelf);
            Assert.False(cup.GetComponent<UGUIDrag>().enabled);
            Assert.True(Played("coffee machine"));
            // After 3.1 seconds the coffee is opaque, the stream is off, and the cup can be
            // dragged again.
            EngineHost.Seconds(3.1f);
            Assert.Equal(1f, coffee.color.a, 3);
            Assert.False(stream.gameObject.activeSelf);
            Assert.True(cup.GetComponent<UGUIDrag>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room45CharacterTakesAToyInTheHandItIsGivenAndRaisesThatHand()
        {
            var room = RoomParts.Build(45);
            Parts45(room.Content);
            var person = RoomParts.Adult("create_model_0", room.Content, new Vector2(-200f, 0f));
            var toys = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                // The toys sit at x 300 and 450 on the floor.
                toys[i] = RoomParts.Item("toy" + i, room.Content, new Vector2(300f + 150f * i, -200f), new Vector2(60f, 60f));
                var tool = RoomParts.Loaded(toys[i].AddComponent<DragToolLevel45>());
                tool.ColLayers = "1";
                // canHand marks each toy as something a character can hold.
                tool.canHand = true;
                toys[i].SetActive(true);
            }
            person.gameObject.SetActive(true);
            room.Open();
            var left = person.transform.Find("HandL");
            var right = person.transform.Find("HandR");

            EngineHost.DragObject(toys[0], left.position, 8);
            Assert.Equal(left, toys[0].transform.parent);
            Assert.Equal(toys[0].transform, person.getObj);
            // The doubled backslash is a C# escape, so the animation name contains a single
            // backslash.
            Assert.Equal("11left hand\\stand", Playing(person));

            EngineHost.DragObject(toys[1], right.position, 8);
            Assert.Equal(right, toys[1].transform.parent);
            // With a toy in each hand, the pose changes to the two-hands animation.
            Assert.Equal("13two hands\\stand", Playing(person));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void Room45AdultLandingOnTheStageStaysThereWithAHop()
        {
            PlayerPrefs.SetString("create_model_0_age", "adult");
            BoxCollider2D floor = null;
            var ui = OlderRoom.Build(45, typeof(ClickEventLevel45), content =>
            {
                Parts45(content);
                // Floor is a trigger under GameObject_100, and the landing reparents the adult to
                // GameObject_100, the stage, not to Floor.
                floor = RoomParts.Area("Floor", Rect("GameObject_100", content, new Vector2(300f, -250f), Vector2.zero), Vector2.zero, new Vector2(400f, 60f));
                floor.isTrigger = true;
            }, u => u.adult = Character(typeof(DragToolPlayer), typeof(MAINAPP.DragToolPlayer_Level45)));
            var stage = floor.transform.parent;
            var person = ui.peopleContent.Find("create_model_0");

            // The adult is dropped 350 above the floor and falls onto it.
            EngineHost.DragObject(person.gameObject, floor.transform.position + new Vector3(0f, 350f, 0f), 8);
            Assert.True(EngineHost.Until(() => person.parent == stage, 1f));
            // Once on the stage, all of the body's motion is frozen.
            Assert.Equal(RigidbodyConstraints2D.FreezeAll, person.GetComponent<Rigidbody2D>().constraints);
            float peak = person.localPosition.y;
            // Over 40 frames the highest local y is tracked to measure the hop.
            for (int i = 0; i < 40; i++) { EngineHost.Frame(); peak = Mathf.Max(peak, person.localPosition.y); }
            // The peak is 45 above the final height, compared to whole units, and the adult ends
            // the hop still on the stage.
            Assert.Equal(45f, peak - person.localPosition.y, 0);
            Assert.Equal(stage, person.parent);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
