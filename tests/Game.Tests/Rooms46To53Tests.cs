/*
 * Builds each of the older rooms from hand-made scene nodes, then drives it through EngineHost
 * with taps, pointer drags and elapsed seconds. The tests check the hierarchy, active flags,
 * colours and positions, the sounds in AudioManager and the values saved in SQLite. The helpers
 * have to run in order. StandingIn writes the maker's PlayerPrefs, and Character swaps the
 * prefab's player classes. Room then saves last_app_id, names the drag layer, builds the room
 * through OlderRoom.Build and waits for any characters. Each test ends by asserting that
 * EngineHost logged no errors.
 */
using System;
using System.Linq;
using Game.Tests.Scenes;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The older rooms 46 to 53 (49 and 50 have no classes of their own), each built as its scene holds it (OlderRoom.Build):
    // a tap through a ClickButton (or room 46's press buttons) and a drop through the pointer, as the room's own classes answer them.
    public class Rooms46To53Tests : EngineTest
    {
        // The room's character prefab (UIController.adult): the app's character with the room's own player classes on it.
        static Transform Character(Type player, params Type[] more)
        {
            // Starts from the app's character. Every player class below is added to or swapped on
            // this one prefab.
            var adult = OlderRoom.Character();
            // A null player keeps the prefab's own DragToolPlayer. The room 47 and 51 tests use
            // this and pass their room's player as an extra type instead.
            if (player != null)
            {
                // DestroyImmediate removes the old component at once, where Destroy would wait
                // until the end of the frame. With Destroy, two DragToolPlayer components would
                // exist side by side, and GetComponent<DragToolPlayer> in Playing and in the tests
                // could return the old one.
                Object.DestroyImmediate(adult.GetComponent<DragToolPlayer>());
                ((DragToolPlayer)adult.gameObject.AddComponent(player)).ColLayers = "room,sitroom,sleeproom,waterroom";
            }
            // Extra classes are added after the player, in the order given. They sit next to
            // DragToolPlayer and do not replace it.
            foreach (var t in more) adult.gameObject.AddComponent(t);
            return adult;
        }

        // A character made in the maker (create_model_0, an adult) left standing in room `level` at `pos` from its Content: the room puts it back there as it starts.
        static void StandingIn(int level, Vector3 pos)
        {
            // All four keys share the create_model_0 prefix that Person later looks up by name.
            // These keys must be written before Room builds the scene, because the room reads them
            // as it starts.
            PlayerPrefs.SetString("create_model_0_age", "adult");
            PlayerPrefs.SetInt("create_model_0_room", level);
            PlayerPrefs.SetString("create_model_0_path", OlderRoom.ContentPath);
            // The position is stored as a Vector3. The tests pass x only, such as -300 or -400,
            // and keep the character clear of the items it is handed.
            PlayerPrefsX.SetVector3("create_model_0_pos", pos);
        }

        // Room `level` entered from the map (which saves last_app_id, the room the controller of a built player opens) with its ClickEvent
        // and content; its character prefab carries the room's players (the room then runs until its characters have their models on);
        // the drag layer is named as the project's settings name it.
        static UIController Room<T>(int level, Action<Transform> content, Transform adult = null, Action<UIController> setup = null) where T : ClickEvent
        {
            // This has to be saved before Build, because the controller of a built player opens
            // the room stored here.
            PlayerPrefs.SetInt("last_app_id", level);
            // The layer is named before the build so that LayerMask.NameToLayer("DragLayer")
            // resolves. The room 52 photo test compares the spawned photo's layer against that
            // lookup.
            EngineHost.SetLayerName(RoomParts.DragLayer, "DragLayer");
            // The prefab is swapped in before setup runs, so setup already sees the room's
            // character. With no adult given, the controller keeps the prefab it was built with.
            var ui = OlderRoom.Build<T>(level, content, u => { if (adult != null) u.adult = adult; setup?.Invoke(u); });
            // The 0.6 seconds only run when a character prefab was given, so its models are on
            // before the test acts. Rooms with no character start at once.
            if (adult != null) EngineHost.Seconds(0.6f);
            return ui;
        }

        /// <summary>
        /// Finds the character by the create_model_0 name. This returns null unless StandingIn
        /// placed one in this room before Room ran.
        /// </summary>
        static Transform Person(UIController ui) { return ui.cont.Find("create_model_0"); }
        /// <summary>
        /// Reads the Spine animation the player is currently showing. Tests compare it against
        /// names such as "11left hand\\stand" and "19reset".
        /// </summary>
        static string Playing(Transform person) { return person.GetComponent<DragToolPlayer>().modelSpine.animationName; }
        /// <summary>
        /// Keeps only the x and y of the world position, as the drag and drop targets take them.
        /// </summary>
        static Vector2 At(Transform t) { return t.position; }

        // A UI node of the room (no picture), shown or hidden as the scene holds it.
        static RectTransform Node(string name, Transform parent, bool active = true, Vector2 pos = default, float size = 0)
        {
            // The rect is square, size by size. The default size of 0 gives an empty rect that
            // only groups or places its children.
            var rt = OlderRoom.Rect(name, parent, pos, new Vector2(size, size));
            rt.gameObject.SetActive(active);
            return rt;
        }

        // A picture of the room (not a tap target), shown or hidden, at the alpha the scene gives it.
        static RectTransform Picture(string name, Transform parent, bool active = true, float alpha = 1f)
        {
            var rt = OlderRoom.Image(name, parent, Vector2.zero);
            // With raycastTarget off, taps and drops pass through the picture to the buttons and
            // areas underneath it.
            rt.GetComponent<Image>().raycastTarget = false;
            // Color is a struct, so it is copied, changed and assigned back; changing the copy
            // alone would not reach the Image. An alpha of 0 is used for pictures the room fades
            // in.
            var c = rt.GetComponent<Image>().color; c.a = alpha; rt.GetComponent<Image>().color = c;
            rt.gameObject.SetActive(active);
            return rt;
        }

        // A tap target of the room: picture, button and the ClickButton whose index the room's ClickEvent reads.
        static GameObject Tapped(string name, Transform parent, Vector2 pos, string index)
        {
            var b = OlderRoom.Button(name, parent, pos, 100);
            // The index is the string the room's ClickEvent switches on. For example, "106" is the
            // oven door and "2" is the faucet.
            b.gameObject.AddComponent<ClickButton>().index = index;
            return b.gameObject;
        }

        // A draggable item of the room with its DragTool (the room's DragToolLevelN), fields as the inspector leaves them; dragged, it goes above the room (DragParent).
        static T Item<T>(string name, Transform parent, Vector2 pos, Vector2 size, Action<T> set = null) where T : DragTool
        {
            var go = RoomParts.Item(name, parent, pos, size);
            // While it is dragged, the item is moved under GameUI/DragParent, above the rest of
            // the room.
            go.GetComponent<UGUIDrag>().dragingParent = "GameUI/DragParent";
            var tool = RoomParts.Loaded(go.AddComponent<T>());
            // The drop layers are set before the callback runs, so a test's set action could still
            // change them.
            tool.ColLayers = "1";
            // Fields such as canHand, canEat and canDrink are set before the object is activated,
            // so the tool already has them when it wakes.
            set?.Invoke(tool);
            go.SetActive(true);
            return tool;
        }

        static Image Img(Transform t) { return t.GetComponent<Image>(); }

        // ---- Room 46: the ice-cream parlour (ClickBtnHKLevel46 presses, DragToolLevel46 items, DragPlayerLevel46 characters; AppMgr on GameUI runs its timers).

        [Fact]
        public void ShavedIceMachineShakesTheFruitIntoJamOfItsColourInTheCup()
        {
            // AppMgr is added to the controller in setup because room 46's timers depend on it.
            var ui = Room<ClickEvent>(46, c =>
            {
                var shelf = Node("Fruits", c, true, new Vector2(-600f, -300f), 300f);
                // The fruit on the shelf has a Model picture. The test later checks that the
                // picture's alpha is back to 1 after the fruit returns.
                Picture("Model", Item<DragToolLevel46>("Obj_25_3", shelf, Vector2.zero, new Vector2(80f, 80f)).transform);
                var machine = Node("Obj_38", c, true, new Vector2(300f, 0f), 400f);
                // The cup sits in the machine's BoxCup/Pos. The jam the machine makes is expected
                // under the cup's own Box/Pos.
                var cup = Item<DragToolLevel46>("Obj_37", Node("Pos", Node("BoxCup", machine, true, new Vector2(-100f, -100f))), Vector2.zero, new Vector2(80f, 100f));
                Node("Pos", Node("Box", cup.transform));
                Node("Pos", Node("BoxFruit", machine, true, new Vector2(100f, 100f)));
                // This is the hidden jam template. After a press, one jam is expected in the cup,
                // and its Model takes the fruit's colour.
                var jam = Picture("Obj_39_std", machine, false);
                Picture("Model", jam);
                var states = Node("States", machine, true, new Vector2(0f, -180f));
                var press = OlderRoom.Button("Close", states, Vector2.zero, 80);
                // ClickBtnHKLevel46 calls the method named by mFunctionName when pressed, which
                // here is PressShavedIce.
                RoomParts.Loaded(press.gameObject.AddComponent<ClickBtnHKLevel46>()).mFunctionName = "PressShavedIce";
                Node("Open", states, false);
            }, setup: u => u.gameObject.AddComponent<AppMgr>());
            var machine = ui.cont.Find("Obj_38");
            var fruit = ui.cont.Find("Fruits/Obj_25_3");
            // The fruit is placed straight into the machine's fruit slot instead of being dragged
            // there. Passing false keeps its local values, which are then zeroed.
            fruit.SetParent(machine.Find("BoxFruit/Pos"), false);
            fruit.localPosition = Vector3.zero;
            var cupBox = machine.Find("BoxCup/Pos/Obj_37/Box/Pos");
            // The machine's x is recorded here so the test can show that it moves while shaking
            // and returns to the same x afterwards.
            float x = machine.localPosition.x;

            EngineHost.Tap(machine.Find("States/Close").gameObject);
            // Three frames after the press, the machine is open and shifted sideways, and exactly
            // one jam is in the cup.
            EngineHost.Frames(3);
            Assert.True(machine.Find("States/Open").gameObject.activeSelf);
            Assert.NotEqual(x, machine.localPosition.x);
            Assert.Equal(1, cupBox.childCount);
            // The expected colour is entry 2 of Level46Const.FruitsColor, which the test ties to
            // fruit Obj_25_3. Only rgb is compared because the jam's alpha is still rising at this
            // point.
            var berry = HKTools.HexToColor(Level46Const.FruitsColor[2]);
            var jam = Img(cupBox.GetChild(0).Find("Model")).color;
            Assert.Equal((berry.r, berry.g, berry.b), (jam.r, jam.g, jam.b));

            // After 2.1 seconds the jam is fully opaque at unit scale, and the fruit is back on
            // Fruits and opaque. The machine is at its old x with Close shown and Open hidden
            // again.
            EngineHost.Seconds(2.1f);
            Assert.Equal(1f, Img(cupBox.GetChild(0).Find("Model")).color.a, 3);
            Assert.Equal(Vector3.one, cupBox.GetChild(0).localScale);
            Assert.Equal(ui.cont.Find("Fruits"), fruit.parent);
            Assert.Equal(1f, Img(fruit.Find("Model")).color.a, 3);
            Assert.Equal(x, machine.localPosition.x);
            Assert.True(machine.Find("States/Close").gameObject.activeSelf);
            Assert.False(machine.Find("States/Open").gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CupGivenToAHandIsHeldWithTheRoomsHoldingPoseAndPutBackOnItsShelf()
        {
            // The character stands at x -300 and the shelf at x 400, so the cup has to be dragged
            // across to the hand.
            StandingIn(46, new Vector3(-300f, 0f, 0f));
            var ui = Room<ClickEvent>(46, c =>
            {
                var shelf = RoomParts.Area("Shelf", c, new Vector2(400f, -200f), new Vector2(300f, 60f));
                // canHand lets a hand take the cup. The cup starts 60 units above the shelf's
                // centre, and that spot is where it must return.
                Item<DragToolLevel46>("Obj_37_2", shelf.transform, new Vector2(0f, 60f), new Vector2(60f, 80f), t => t.canHand = true);
            }, Character(typeof(DragPlayerLevel46)), u => u.gameObject.AddComponent<AppMgr>());
            var person = Person(ui);
            var cup = ui.cont.Find("Shelf/Obj_37_2");
            var hand = person.Find("HandL");

            // The drag takes 8 steps. When the cup is dropped on the left hand, it becomes the
            // hand's child at the origin, the player records it in getObj, and the holding pose
            // plays.
            EngineHost.DragObject(cup.gameObject, At(hand), 8);
            Assert.Equal(hand, cup.parent);
            Assert.Equal(Vector3.zero, cup.localPosition);
            Assert.Equal(cup, person.GetComponent<DragToolPlayer>().getObj);
            Assert.Equal("11left hand\\stand", Playing(person));

            // The drop point is 50 units right of the shelf's centre, yet the cup is expected back
            // at (0, 60). The shelf restores the cup's starting spot rather than the drop point.
            // The player plays "19reset" and the hand ends up empty.
            EngineHost.DragObject(cup.gameObject, At(ui.cont.Find("Shelf")) + new Vector2(50f, 0f), 8);
            Assert.Equal("19reset", Playing(person));
            Assert.Equal(ui.cont.Find("Shelf"), cup.parent);
            Assert.Equal(new Vector3(0f, 60f, 0f), cup.localPosition);
            Assert.Equal(0, hand.childCount);
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 47: the bakery (ClickEventLevel47, DragToolLevel47 items, characters with DragToolPlayer_Level47).

        // The oven: its door open (open shown, close hidden), the red baking light, WaveRoom holding a dough; the door button is tap 106.
        // The dough shows its raw picture, State1 and none of its 14 toppings (Change), each with its burnt look.
        static void Oven(Transform content)
        {
            // The door starts open, so the first tap closes it and starts baking.
            var oven = Node("Oven", content, true, new Vector2(300f, 100f), 400f);
            Picture("close", oven, false);
            Picture("open", oven);
            Picture("red", oven, false);
            var room = RoomParts.Area("WaveRoom", oven, new Vector2(0f, -60f), new Vector2(200f, 100f));
            var dough = Item<DragToolLevel47>("64", room.transform, Vector2.zero, new Vector2(120f, 60f), t => t.canEat = true);
            Picture("raw", dough.transform);
            var change = Node("Change", dough.transform);
            // Each of the 14 toppings is hidden, and each carries a hidden burnt picture. After
            // one bake exactly one topping is expected to be shown.
            for (int i = 0; i < 14; i++) Picture("burnt", Picture(i.ToString(), change, false), false);
            Node("State1", dough.transform);
            Node("State2", dough.transform, false);
            Node("State3", dough.transform, false);
            Tapped("Door", oven, new Vector2(0f, 120f), "106");
        }

        [Fact]
        public void DoughBakedInTheClosedOvenGetsAToppingAndMakesItsEaterHappy()
        {
            StandingIn(47, new Vector3(-400f, 0f, 0f));
            // Passing null keeps DragToolPlayer and adds DragToolPlayer_Level47 next to it.
            var ui = Room<ClickEventLevel47>(47, Oven, Character(null, typeof(MAINAPP.DragToolPlayer_Level47)));
            var oven = ui.cont.Find("Oven");
            var dough = oven.Find("WaveRoom/64");
            var door = oven.Find("Door").gameObject;
            var person = Person(ui);
            var player = person.GetComponent<DragToolPlayer>();
            // The music dictionary holds the sound loops that are currently playing. The tests
            // check its Values, which show a loop both starting and stopping.
            var music = AudioManager.Instance.music;

            // One frame after the tap, the door is closed and the red light is on. The "bake
            // machine" loop plays, and the door button is disabled so the bake cannot be
            // restarted.
            EngineHost.Tap(door);
            EngineHost.Frame();
            Assert.True(oven.Find("close").gameObject.activeSelf);
            Assert.False(oven.Find("open").gameObject.activeSelf);
            Assert.True(oven.Find("red").gameObject.activeSelf);
            Assert.Contains("bake machine", music.Values);
            Assert.False(door.GetComponent<Button>().enabled);
            // After 2.1 seconds the door is open again and the loop has stopped. The dough has
            // moved from raw and State1 to State2 with one topping shown, and the door works
            // again.
            EngineHost.Seconds(2.1f);
            Assert.True(oven.Find("open").gameObject.activeSelf);
            Assert.DoesNotContain("bake machine", music.Values);
            Assert.Single(dough.Find("Change").Cast<Transform>(), t => t.gameObject.activeSelf);
            Assert.True(dough.Find("State2").gameObject.activeSelf);
            Assert.False(dough.Find("State1").gameObject.activeSelf);
            Assert.False(dough.Find("raw").gameObject.activeSelf);
            Assert.True(door.GetComponent<Button>().enabled);

            // Dropping the dough on the head makes it the head's child. The "eat_cream" loop
            // starts and the player locks while eating.
            EngineHost.DragObject(dough.gameObject, At(person.Find("Head")), 8);
            Assert.Equal(person.Find("Head"), dough.parent);
            Assert.Contains("eat_cream", music.Values);
            Assert.True(player.isLocked);
            // Once eating is done, the loop has stopped and biaoqing is 1 with "Ah ha" requested.
            // The dough has shrunk to zero scale.
            EngineHost.Seconds(2.1f);
            Assert.DoesNotContain("eat_cream", music.Values);
            Assert.Equal(1, player.biaoqing);
            Assert.Contains("Ah ha", AudioManager.Instance.requested);
            Assert.Equal(Vector3.zero, dough.localScale);
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 48: the cake kitchen (ClickEventLevel48, DragToolLevel48 items).

        [Fact]
        public void FaucetRunsWaterIntoTheSinkUntilTurnedOffAndTheSinkDrainsAfterItsTime()
        {
            var ui = Room<ClickEventLevel48>(48, c =>
            {
                var sink = Node("Sink", c, true, new Vector2(-300f, 200f), 300f);
                var blue = Node("blue", sink);
                Picture("zhuzhu", blue, false);
                // The water picture starts hidden and fully transparent, then fades in while the
                // faucet runs.
                Picture("1", blue, false, 0f);
                Tapped("Tap", sink, new Vector2(0f, 120f), "2");
            });
            var blue = ui.cont.Find("Sink/blue");
            var tap = ui.cont.Find("Sink/Tap").gameObject;

            // After 1.5 seconds of running, the stream is shown and the water's alpha lies between
            // 0.3 and 0.95, so it is partway through fading in.
            EngineHost.Tap(tap);
            EngineHost.Seconds(1.5f);
            Assert.Contains("water faucet", AudioManager.Instance.requested);
            Assert.True(blue.Find("zhuzhu").gameObject.activeSelf);
            Assert.True(blue.Find("1").gameObject.activeSelf);
            Assert.InRange(Img(blue.Find("1")).color.a, 0.3f, 0.95f);
            // The second tap hides the stream at once, but the water stays in the sink for now.
            EngineHost.Tap(tap);
            EngineHost.Frame();
            Assert.False(blue.Find("zhuzhu").gameObject.activeSelf);
            Assert.True(blue.Find("1").gameObject.activeSelf);
            // The water only goes away 1.6 seconds after the faucet is turned off.
            EngineHost.Seconds(1.6f);
            Assert.False(blue.Find("1").gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CakeBaseDroppedOnTheFlourBecomesACakeAndUsesTheFlourUp()
        {
            var ui = Room<ClickEventLevel48>(48, c =>
            {
                var cakeBase = Item<DragToolLevel48>("19_1", c, new Vector2(-300f, -200f), new Vector2(100f, 80f));
                Picture("1", cakeBase.transform);
                Picture("cake", cakeBase.transform, false);
                Picture("Star", cakeBase.transform, false);
                // The drop target is the Flour area inside FlourBag. FlourBag is the node that
                // gets hidden once the flour is used.
                RoomParts.Area("Flour", Node("FlourBag", c, true, new Vector2(300f, -200f), 150f), Vector2.zero, new Vector2(120f, 120f));
            });
            var cake = ui.cont.Find("19_1");

            // Dropping the cake base on the flour swaps picture 1 for the cake and shows Star, and
            // the whole bag is hidden.
            EngineHost.DragObject(cake.gameObject, At(ui.cont.Find("FlourBag/Flour")), 8);
            Assert.Contains("bling2", AudioManager.Instance.requested);
            Assert.False(cake.Find("1").gameObject.activeSelf);
            Assert.True(cake.Find("cake").gameObject.activeSelf);
            Assert.True(cake.Find("Star").gameObject.activeSelf);
            Assert.False(ui.cont.Find("FlourBag").gameObject.activeSelf);
            // After 1.6 seconds the star is gone but the cake stays.
            EngineHost.Seconds(1.6f);
            Assert.False(cake.Find("Star").gameObject.activeSelf);
            Assert.True(cake.Find("cake").gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 51: the kitchen (ClickEventLevel51, DragToolLevel51 items).

        [Fact]
        public void StoveKnobLightsItsFireWithItsSoundAndSavesIt()
        {
            var ui = Room<ClickEventLevel51>(51, c =>
            {
                var stove = Node("Stove", c, true, new Vector2(300f, 200f), 400f);
                Picture("fire1", stove, false);
                // "81_3" is the index that ClickEventLevel51 handles for this knob. The fire it
                // lights is the stove's fire1.
                Tapped("Knob1", stove, new Vector2(-100f, -150f), "81_3");
            });
            var stove = ui.cont.Find("Stove");
            var knob = stove.Find("Knob1").gameObject;

            EngineHost.Tap(knob);
            Assert.True(stove.Find("fire1").gameObject.activeSelf);
            Assert.Contains("Fire torch(short)", AudioManager.Instance.music.Values);
            // The default passed is false, so a true result can only come from the saved value.
            Assert.True(SQLite.Instance.GetValue("Level51", "Stove", false));
            EngineHost.Tap(knob);
            Assert.False(stove.Find("fire1").gameObject.activeSelf);
            Assert.DoesNotContain("Fire torch(short)", AudioManager.Instance.music.Values);
            // Here the default is true, so a false result shows that false was saved rather than
            // the key being missing.
            Assert.False(SQLite.Instance.GetValue("Level51", "Stove", true));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CupPutUnderTheJuiceMachineFillsWithThatSpoutsJuice()
        {
            var ui = Room<ClickEventLevel51>(51, c =>
            {
                var machine = Node("JuiceMachine", c, true, new Vector2(300f, 0f), 400f);
                Picture("zhuzhu", machine, false);
                RoomParts.Area("JuiceRoom1", machine, new Vector2(-100f, -100f), new Vector2(100f, 100f));
                RoomParts.Area("JuiceRoom2", machine, new Vector2(100f, -100f), new Vector2(100f, 100f));
                var shelf = RoomParts.Area("Shelf", c, new Vector2(-400f, -300f), new Vector2(200f, 40f));
                var cup = Item<DragToolLevel51>("51", shelf.transform, new Vector2(0f, 70f), new Vector2(80f, 100f), t => t.canDrink = true);
                var water = Node("water", cup.transform);
                // Juice pictures 1 to 3 start hidden and transparent. Which one shows depends on
                // the spout the cup is dropped under.
                for (int i = 1; i <= 3; i++) Picture(i.ToString(), water, false, 0f);
            });
            var machine = ui.cont.Find("JuiceMachine");
            var cup = ui.cont.Find("Shelf/51");
            var spout = machine.Find("JuiceRoom2");

            // The cup is dropped on JuiceRoom2, so water/2 shows and water/1 does not. The spout
            // runs, and the cup cannot be dragged while it pours.
            EngineHost.DragObject(cup.gameObject, At(spout), 8);
            Assert.Equal(spout, cup.parent);
            Assert.Equal(Vector3.zero, cup.localPosition);
            Assert.True(machine.Find("zhuzhu").gameObject.activeSelf);
            Assert.True(cup.Find("water/2").gameObject.activeSelf);
            Assert.False(cup.Find("water/1").gameObject.activeSelf);
            Assert.Contains("Pouring juice", AudioManager.Instance.music.Values);
            Assert.False(cup.GetComponent<UGUIDrag>().enabled);
            // After 2.1 seconds the juice is fully opaque, the spout and its sound have stopped,
            // and the cup can be dragged again.
            EngineHost.Seconds(2.1f);
            Assert.Equal(1f, Img(cup.Find("water/2")).color.a, 3);
            Assert.False(machine.Find("zhuzhu").gameObject.activeSelf);
            Assert.DoesNotContain("Pouring juice", AudioManager.Instance.music.Values);
            Assert.True(cup.GetComponent<UGUIDrag>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void KnifeGivenToAHandIsGrippedAndTheRoomsPlayerBringsThatHandIn()
        {
            StandingIn(51, new Vector3(-300f, 0f, 0f));
            var ui = Room<ClickEventLevel51>(51, c =>
            {
                var block = RoomParts.Area("KnifeRoom1", c, new Vector2(400f, -200f), new Vector2(100f, 60f));
                var knife = Item<DragToolLevel51>("4", block.transform, Vector2.zero, new Vector2(70f, 150f), t => t.canHand = true);
                Picture("1", knife.transform);
            }, Character(null, typeof(MAINAPP.DragtoolPlayer_Level51)));
            var person = Person(ui);
            var knife = ui.cont.Find("KnifeRoom1/4");
            var hand = person.Find("HandL");

            EngineHost.DragObject(knife.gameObject, At(hand), 8);
            // One extra frame lets the room's player adjust the hand before it is checked.
            EngineHost.Frame();
            Assert.Equal(hand, knife.parent);
            // The grip resizes the knife from 70x150 to 70x200 and raises its picture to y 50. The
            // left hand moves to (-100, 26) with its collider offset zeroed. The right hand's
            // collider ends up at (-15, -107).
            Assert.Equal(new Vector2(70f, 200f), ((RectTransform)knife).sizeDelta);
            Assert.Equal(new Vector3(0f, 50f, 0f), knife.Find("1").localPosition);
            Assert.Equal("11left hand\\stand", Playing(person));
            Assert.Equal(new Vector3(-100f, 26f, 0f), hand.localPosition);
            Assert.Equal(Vector2.zero, hand.GetComponent<BoxCollider2D>().offset);
            Assert.Equal(new Vector2(-15f, -107f), person.Find("HandR").GetComponent<BoxCollider2D>().offset);
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 52: the supermarket (ClickEventLevel52, DragToolLevel52 items).

        [Fact]
        public void CameraPrintsAPhotoOfTheScreenThatDropsIntoTheRoom()
        {
            EngineHost.Setup(DataFolder, 1024, 768); // a smaller screen: the photo copies every pixel of it
            var ui = Room<ClickEventLevel52>(52, c =>
            {
                var camera = Node("Camera", c, true, new Vector2(-300f, 200f), 300f);
                var photo = Item<DragToolLevel52>("37_1", Node("PhotoRoom", camera), Vector2.zero, new Vector2(100f, 120f));
                Img(photo.transform).raycastTarget = false;
                Img(Picture("1", photo.transform)).enabled = false;
                Img(Picture("Image", photo.transform)).enabled = false;
                Picture("Star", camera, false);
                Tapped("Shutter", camera, new Vector2(0f, 100f), "36");
            }, setup: u => new GameObject("Main Camera").AddComponent<Camera>());
            var camera = ui.cont.Find("Camera");
            var shutter = camera.Find("Shutter").gameObject;

            // Tapping the shutter spawns a clone of 37_1 at the shutter's x, up to 5 units below
            // it. The clone becomes a target with an enabled Image whose sprite is exactly
            // screen-sized.
            EngineHost.Tap(shutter);
            var photo = ui.cont.Find("37_1(Clone)");
            Assert.Contains("Camera", AudioManager.Instance.requested);
            Assert.Equal(At(shutter.transform).x, At(photo).x, 3);
            Assert.InRange(At(photo).y, At(shutter.transform).y - 5f, At(shutter.transform).y);
            Assert.True(Img(photo).raycastTarget);
            var picture = Img(photo.Find("Image"));
            Assert.True(picture.enabled);
            Assert.Equal(new Vector2(Screen.width, Screen.height), picture.sprite.rect.size);
            // The photo falls under physics on the drag layer. PhotoRoom still holds only the
            // original, so the template stays put.
            Assert.True(photo.GetComponent<Rigidbody2D>().simulated);
            Assert.Equal(LayerMask.NameToLayer("DragLayer"), photo.gameObject.layer);
            Assert.Single(camera.Find("PhotoRoom").Cast<Transform>());
            Assert.True(camera.Find("Star").gameObject.activeSelf);
            Assert.False(shutter.GetComponent<Button>().enabled);
            // After 1.6 seconds the star is gone and the shutter works again. The photo has
            // dropped more than 100 units below the shutter.
            EngineHost.Seconds(1.6f);
            Assert.False(camera.Find("Star").gameObject.activeSelf);
            Assert.True(shutter.GetComponent<Button>().enabled);
            Assert.True(At(photo).y < At(shutter.transform).y - 100f);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ShoppingBasketTakesGroceriesUpToFive()
        {
            var ui = Room<ClickEventLevel52>(52, c =>
            {
                var basket = RoomParts.Area("basket", c, new Vector2(300f, -200f), new Vector2(200f, 120f));
                // Four groceries already fill the basket, so one more reaches the limit of five.
                for (int i = 1; i <= 4; i++) Item<DragToolLevel52>("20_" + i, basket.transform, Vector2.zero, new Vector2(40f, 40f));
                var shelf = RoomParts.Area("Shelf", c, new Vector2(-400f, 100f), new Vector2(300f, 40f));
                Item<DragToolLevel52>("30_1", shelf.transform, new Vector2(-60f, 65f), new Vector2(60f, 90f), t => t.canEat = true);
                Item<DragToolLevel52>("30_2", shelf.transform, new Vector2(60f, 65f), new Vector2(60f, 90f), t => t.canEat = true);
            });
            var basket = ui.cont.Find("basket");
            var milk = ui.cont.Find("Shelf/30_1");
            var juice = ui.cont.Find("Shelf/30_2");

            // The milk becomes the fifth child at the basket's origin with pivot (0.5, 0.8). Its
            // drag is saved as 30_1_drag.
            EngineHost.DragObject(milk.gameObject, At(basket), 8);
            Assert.Equal(basket, milk.parent);
            Assert.Equal(Vector3.zero, milk.localPosition);
            Assert.Equal(new Vector2(0.5f, 0.8f), ((RectTransform)milk).pivot);
            Assert.True(SQLite.Instance.GetValue("Level52", "30_1_drag", false));
            // The juice would be the sixth, so the basket keeps 5 children. The juice is put back
            // on the room content and falls under physics.
            EngineHost.DragObject(juice.gameObject, At(basket), 8);
            Assert.Equal(5, basket.childCount);
            Assert.Equal(ui.cont, juice.parent);
            Assert.True(juice.GetComponent<Rigidbody2D>().simulated);
            Assert.Empty(EngineHost.Errors);
        }

        // ---- Room 53: the sweet shop (ClickEventLevel53, DragToolLevel53 items).

        [Fact]
        public void CandyMachineRunsThenGivesOneOfItsCandies()
        {
            var ui = Room<ClickEventLevel53>(53, c =>
            {
                var maker = Node("CandyMaker", c, true, new Vector2(-300f, 200f), 300f);
                Picture("smoke", maker, false);
                var candies = Node("CandyMachine", maker);
                for (int i = 1; i <= 3; i++)
                {
                    // Candies 2_1 to 2_3 sit at x -60, 0 and 60, which is -60 + 60 * (i - 1).
                    var candy = Item<DragToolLevel53>("2_" + i, candies, new Vector2(-60f + 60f * (i - 1), 0f), new Vector2(50f, 50f));
                    Img(candy.transform).raycastTarget = false;
                    Picture("shadow", candy.transform, false);
                }
                Tapped("Handle", maker, new Vector2(0f, -150f), "4");
            });
            var maker = ui.cont.Find("CandyMaker");
            var handle = maker.Find("Handle").gameObject;

            // Tapping the handle shows smoke, plays "Freezer running" and disables the handle
            // while the machine runs.
            EngineHost.Tap(handle);
            Assert.True(maker.Find("smoke").gameObject.activeSelf);
            Assert.Contains("Freezer running", AudioManager.Instance.music.Values);
            Assert.False(handle.GetComponent<Button>().enabled);
            EngineHost.Seconds(2.1f);
            Assert.False(maker.Find("smoke").gameObject.activeSelf);
            Assert.DoesNotContain("Freezer running", AudioManager.Instance.music.Values);
            Assert.True(handle.GetComponent<Button>().enabled);
            // After the run a fourth child, a clone, has been added. It is tappable and its
            // shadow, child 0, is shown.
            var candies = maker.Find("CandyMachine");
            Assert.Equal(4, candies.childCount);
            var given = candies.GetChild(3);
            Assert.EndsWith("(Clone)", given.name);
            Assert.True(Img(given).raycastTarget);
            Assert.True(given.GetChild(0).gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void JarOnThePackingMachinePacksItsCandyInTheSlotsKind()
        {
            var ui = Room<ClickEventLevel53>(53, c =>
            {
                var machine = Node("PackMachine", c, true, new Vector2(300f, 0f), 400f);
                var drop = Node("Drop", machine);
                // Drop points 1 to 3 sit at x -100, 0 and 100 with y 60, above slots MachineRoom1
                // to MachineRoom3.
                for (int i = 1; i <= 3; i++) Node(i.ToString(), drop, true, new Vector2(-100f + 100f * (i - 1), 60f));
                var slots = Node("Slots", machine);
                for (int i = 1; i <= 3; i++) RoomParts.Area("MachineRoom" + i, slots, new Vector2(-100f + 100f * (i - 1), -100f), new Vector2(80f, 80f));
                var shelf = RoomParts.Area("Shelf", c, new Vector2(-400f, -300f), new Vector2(200f, 40f));
                var jar = Item<DragToolLevel53>("28_1", shelf.transform, new Vector2(0f, 70f), new Vector2(70f, 100f));
                Node("up", jar.transform);
                var packs = Node("PackCandy", jar.transform);
                for (int i = 1; i <= 3; i++)
                {
                    var pack = Item<DragToolLevel53>("27_" + i, packs, Vector2.zero, new Vector2(40f, 40f));
                    Img(pack.transform).raycastTarget = false;
                    Picture("1", pack.transform, false, 0f);
                }
            });
            var machine = ui.cont.Find("PackMachine");
            var jar = ui.cont.Find("Shelf/28_1");
            var slot = machine.Find("Slots/MachineRoom2");

            // Dropping the jar in slot 2 parents it there, requests "Pour Cereal" and disables
            // dragging for the run.
            EngineHost.DragObject(jar.gameObject, At(slot), 8);
            Assert.Equal(slot, jar.parent);
            Assert.Contains("Pour Cereal", AudioManager.Instance.requested);
            Assert.False(jar.GetComponent<UGUIDrag>().enabled);
            // At 0.5 seconds the jar's up node is tilted to 45 degrees and drop point 2 is below
            // its resting y of 60.
            EngineHost.Seconds(0.5f);
            Assert.Equal(45f, jar.Find("up").localEulerAngles.z, 1);
            Assert.True(machine.Find("Drop/2").localPosition.y < 60f);
            // By 1.1 seconds drop point 2 is back at 60. A fourth pack has been added whose name
            // starts with 27_2, taken from slot 2, and its picture is shown.
            EngineHost.Seconds(0.6f);
            Assert.Equal(60f, machine.Find("Drop/2").localPosition.y, 3);
            var packs = jar.Find("PackCandy");
            Assert.Equal(4, packs.childCount);
            var pack = packs.GetChild(3);
            Assert.StartsWith("27_2", pack.name);
            Assert.True(pack.Find("1").gameObject.activeSelf);
            Assert.True(jar.GetComponent<UGUIDrag>().enabled);
            // Two seconds later the pack is opaque and tappable, and the jar's up node is upright
            // again.
            EngineHost.Seconds(2f);
            Assert.Equal(1f, Img(pack.Find("1")).color.a, 3);
            Assert.True(Img(pack).raycastTarget);
            Assert.Equal(0f, jar.Find("up").localEulerAngles.z, 1);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
