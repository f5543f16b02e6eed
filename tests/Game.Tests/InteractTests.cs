/*
 * Exercises the interact steps and room items of the newer rooms through EngineHost. The
 * constructor makes one Room with a screen-sized RectTransform, and the helpers hang every step,
 * tappable item, draggable item and attach area under it. Private fields are given by name through
 * Set. Each test wires all its objects first and only then calls Start, which switches the room on
 * and runs one frame, so components find their fields filled when they wake. Taps, drags and
 * passing frames or seconds go through EngineHost. The checks read object states, transforms,
 * interact states, the sounds asked of AudioManager and its looping music.
 */
using System.Collections.Generic;
using HotFix.Common;
using HotFix.Room1;
using HotFix.Room2;
using HotFix.Room3;
using MAINAPP;
using MAINAPP.ElsaDex.Level22.Scripts;
using MAINAPP.ElsaDex.Level29.Scripts;
using MAINAPP.ElsaDex.Level36.Scripts;
using MAINAPP.ElsaDex.Level41.Scripts;
using MAINAPP.ElsaDex.Level42.Scripts;
using MainApp;
using MainApp.Level30.Scripts;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The interact chains of the newer rooms (pre-interacts, own step, post-interacts, conditions, stops) and their room items.
    public class InteractTests : EngineTest
    {
        /// <summary>
        /// Parent of every object a test makes unless another parent is given. xUnit builds a new
        /// instance of the class for each fact, so every test gets a fresh room.
        /// </summary>
        GameObject room;

        public InteractTests()
        {
            // The room is switched on only in Start, so nothing under it wakes while a test is
            // still setting fields.
            room = Inactive("Room");
            var rt = room.AddComponent<RectTransform>();
            // Centred on and sized to the screen. A child's anchoredPosition such as (-300, 0) is
            // then measured from the screen's centre, because a new RectTransform's anchors sit at
            // the middle of its parent.
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        }

        // A step of a chain on its own object, its lists as the scene serializes them (empty unless given).
        T Step<T>(string name) where T : InteractBase
        {
            // Each step gets a GameObject of its own under the room, so steps in one test never
            // share components. Both chain lists start as empty lists rather than null.
            var go = new GameObject(name);
            go.transform.SetParent(room.transform, false);
            var step = go.AddComponent<T>();
            Set(step, "_preInteracts", new List<InteractBase>());
            Set(step, "_postInteracts", new List<InteractBase>());
            return step;
        }

        /// <summary>
        /// Replaces Step's empty lists with copies of the arrays. The first test checks one
        /// pre-step, then the step itself, then one post-step, in that order.
        /// </summary>
        static void Chain(InteractBase step, InteractBase[] pre, InteractBase[] post)
        {
            Set(step, "_preInteracts", new List<InteractBase>(pre));
            Set(step, "_postInteracts", new List<InteractBase>(post));
        }

        // A tappable item as the rooms hold it: Image + Button + InteractItemInfo + InteractButton, at `pos` on the canvas.
        InteractButton Button(string name, Vector2 pos, InteractBase interact = null, Transform parent = null)
        {
            // Only the RectTransform and InteractButton are added here. Button and Image are read
            // from the same object further down, so the helper counts on InteractButton bringing
            // them along.
            var go = new GameObject(name);
            var rt = go.AddComponent<RectTransform>();
            // With no parent the item hangs straight under the room, so pos is measured from the
            // screen's centre. With a parent it is measured from that parent's centre instead.
            rt.SetParent(parent != null ? parent : room.transform, false);
            rt.anchoredPosition = pos;
            // A 100 by 100 rectangle around pos is the area the item covers. targetGraphic points
            // the Button at the Image that came with it.
            rt.sizeDelta = new Vector2(100, 100);
            var button = go.AddComponent<InteractButton>();
            go.GetComponent<Button>().targetGraphic = go.GetComponent<Image>();
            // An item without an interact still taps. The room items further down hear those taps
            // through their own fields.
            if (interact != null) Set(button, "_interact", interact);
            return button;
        }

        /// <summary>
        /// Parenting happens before the active flag is set. An inactive Thing therefore stays off
        /// when the room is switched on, and the tests use that for lights, stars and visuals that
        /// a step or item must show.
        /// </summary>
        GameObject Thing(string name, bool active, Transform parent = null)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>().SetParent(parent != null ? parent : room.transform, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Fills in a SetActiveInteract that Step made and hands it back typed, so one expression
        /// can create, configure and chain it. The cast throws if step is any other kind.
        /// </summary>
        static SetActiveInteract Switch(InteractBase step, GameObject target, bool active)
        {
            Set(step, "_target", target);
            Set(step, "_active", active);
            return (SetActiveInteract)step;
        }

        /// <summary>
        /// The one-shot sounds asked of AudioManager, in the order asked. Tests compare it with
        /// exact arrays, so an extra or repeated sound fails them. Looping sounds are checked
        /// through AudioManager.Instance.music instead.
        /// </summary>
        static List<string> Asked => AudioManager.Instance.requested;

        /// <summary>
        /// Must come after all wiring. Switching the room on wakes every component beneath it, and
        /// the one frame that follows lets their Start methods run before the first tap.
        /// </summary>
        void Start()
        {
            room.SetActive(true);
            EngineHost.Frame();
        }

        [Fact]
        public void TappedItemRunsPreStepsThenItsOwnThenPostStepsAndEndsFinished()
        {
            var light = Thing("Light", false);
            var shade = Thing("Shade", true).GetComponent<RectTransform>();
            var lightOn = Switch(Step<SetActiveInteract>("LightOn"), light, true);
            var click = Step<PlaySoundInteract>("Click");
            Set(click, "_clip", "Click");
            var move = Step<LocalMoveInteract>("MoveShade");
            Set(move, "_target", shade);
            Set(move, "_localPosition", new Vector3(0, 200, 0));
            Set(move, "_duration", 0.5f);
            // lightOn runs before the move and click after it. The lamp holds move, so its chain
            // starts from the middle step and reaches out both ways.
            Chain(move, new InteractBase[] { lightOn }, new InteractBase[] { click });
            var lamp = Button("Lamp", new Vector2(-300, 0), move);
            Start();

            // Three frames give the pre-step time to switch the light on and the move time to
            // start, but the half-second tween is not done. y must lie strictly between 0 and 200,
            // and the post-step's Click must not have been asked yet.
            EngineHost.Tap(lamp.gameObject);
            EngineHost.Frames(3);
            Assert.True(light.activeSelf);
            Assert.Equal(InteractBase.InteractState.Interacting, move.CurrentState);
            Assert.InRange(shade.anchoredPosition.y, 1f, 199f);
            Assert.DoesNotContain("Click", Asked);

            // After 0.6 s the 0.5 s move has ended exactly at (0, 200), as _localPosition gave.
            // Only then is Click asked, once, and the tapped step reports Finished. No engine
            // error may have been logged on the way.
            EngineHost.Seconds(0.6f);
            Assert.Equal(new Vector2(0, 200), shade.anchoredPosition);
            Assert.Equal(new[] { "Click" }, Asked);
            Assert.Equal(InteractBase.InteractState.Finished, move.CurrentState);
            Assert.Empty(EngineHost.Errors);
        }
        [Fact]
        public void FailingConditionStopsTheChainUntilItHolds()
        {
            var light = Thing("Light", false);
            var shade = Thing("Shade", true).GetComponent<RectTransform>();
            var star = Thing("Star", false);
            // The conditions are components on the room itself. ConditionAnd holds both, so the
            // star needs the light on and the shade's anchored x bigger than 100.
            var lit = room.AddComponent<CheckActiveCondition>();
            Set(lit, "_target", light);
            var right = room.AddComponent<PositionCondition>();
            Set(right, "_target", shade);
            Set(right, "_judgeX", true);
            Set(right, "_isBiggerX", true);
            Set(right, "_compareValueX", 100f);
            var both = room.AddComponent<ConditionAnd>();
            Set(both, "_conditions", new List<Condition> { lit, right });
            var check = Step<ConditionInteract>("Check");
            Set(check, "_condition", both);
            Set(check, "_satifiedInteract", Switch(Step<SetActiveInteract>("StarOn"), star, true));
            var wish = Button("Wish", new Vector2(-300, 0), check);
            Start();

            // First tap: the light is on but the shade still sits at x 0, which is not bigger than
            // 100. The check ends Finished without running its satisfied step, and the star stays
            // off.
            light.SetActive(true);
            EngineHost.Tap(wish.gameObject);
            EngineHost.Frames(3);
            Assert.Equal(InteractBase.InteractState.Finished, check.CurrentState);
            Assert.False(star.activeSelf);

            // At x 150 the position condition holds too. The same button tapped again now runs
            // StarOn, so the condition is judged on every tap, not once.
            shade.anchoredPosition = new Vector2(150, 0);
            EngineHost.Tap(wish.gameObject);
            EngineHost.Frames(3);
            Assert.True(star.activeSelf);
        }

        [Fact]
        public void RandomConditionStepRunsOnlyAStepWhoseConditionHolds()
        {
            var on = Thing("On", true);
            var off = Thing("Off", false);
            var picks = new List<ConditionInteract>();
            var shown = new List<GameObject>();
            // Four picks, each guarded by its own active check. Only index 2 watches the active On
            // object, so with _isSatifiedInteract set, exactly Flag2 must end up shown whichever
            // pick the random step tries first.
            for (int i = 0; i < 4; i++)
            {
                var cond = room.AddComponent<CheckActiveCondition>();
                Set(cond, "_target", i == 2 ? on : off);
                var pick = Step<ConditionInteract>("Pick" + i);
                Set(pick, "_condition", cond);
                var flag = Thing("Flag" + i, false);
                shown.Add(flag);
                Set(pick, "_satifiedInteract", Switch(Step<SetActiveInteract>("Show" + i), flag, true));
                picks.Add(pick);
            }
            var random = Step<RandomConditionInteract>("Random");
            Set(random, "_randomInteractList", picks);
            Set(random, "_isSatifiedInteract", true);
            var box = Button("Box", new Vector2(-300, 0), random);
            Start();

            EngineHost.Tap(box.gameObject);
            // Ten frames leave room for the random step, the chosen condition step and its
            // SetActive step to finish one after another.
            EngineHost.Frames(10);
            Assert.Equal(new[] { false, false, true, false }, shown.ConvertAll(f => f.activeSelf));
            Assert.Equal(InteractBase.InteractState.Finished, random.CurrentState);
        }

        [Fact]
        public void ForceStopHaltsARunningChainBeforeItsPostSteps()
        {
            var glass = Thing("Glass", true);
            var image = glass.AddComponent<Image>();
            // With raycastTarget off, the fading image takes no raycasts; only the two buttons do.
            image.raycastTarget = false;
            var star = Thing("Star", false);
            var fade = Step<DoFadeInteract>("Fade");
            Set(fade, "_targets", new List<Image> { image });
            Set(fade, "_desireAlpha", 0f);
            Set(fade, "_duration", 1f);
            Chain(fade, new InteractBase[0], new InteractBase[] { Switch(Step<SetActiveInteract>("StarOn"), star, true) });
            var stop = Step<ForceStopInteract>("Stop");
            Set(stop, "_stopInteracts", new List<InteractBase> { fade });
            var cup = Button("Cup", new Vector2(-300, 0), fade);
            var hand = Button("Hand", new Vector2(300, 0), stop);
            Start();

            // Tap the cup, let 0.3 s of the 1 s fade pass, then tap the hand. The alpha is caught
            // partway, between 0.1 and 0.9, and the fade is back in Ready rather than Finished.
            EngineHost.Tap(cup.gameObject);
            EngineHost.Seconds(0.3f);
            EngineHost.Tap(hand.gameObject);
            EngineHost.Frames(5);
            float alpha = image.color.a;
            Assert.InRange(alpha, 0.1f, 0.9f);
            Assert.Equal(InteractBase.InteractState.Ready, fade.CurrentState);
            // A further second with no change in alpha shows the tween itself was halted. The star
            // staying off shows that a stopped step's post-steps never run.
            EngineHost.Seconds(1f);
            Assert.Equal(alpha, image.color.a);
            Assert.False(star.activeSelf);
        }

        [Fact]
        public void GenerateStepPutsACopyOfThePrefabUnderItsParent()
        {
            var prefab = EngineHost.Prefab("Cookie", go => go.AddComponent<Image>(), typeof(RectTransform));
            var plate = Thing("Plate", true);
            var make = Step<GenerateObjectInteract>("Bake");
            Set(make, "_prefab", prefab);
            Set(make, "_parent", plate.transform);
            var oven = Button("Oven", new Vector2(-300, 0), make);
            Start();

            // Two taps, two frames each, so the parent gets two copies. Child 1 is the second one,
            // named as Instantiate names copies, the prefab's name plus (Clone), and placed at the
            // parent's origin.
            EngineHost.Tap(oven.gameObject);
            EngineHost.Frames(2);
            EngineHost.Tap(oven.gameObject);
            EngineHost.Frames(2);
            Assert.Equal(2, plate.transform.childCount);
            var cookie = plate.transform.GetChild(1);
            Assert.Equal("Cookie(Clone)", cookie.name);
            Assert.Equal(Vector3.zero, cookie.localPosition);
            Assert.NotNull(cookie.GetComponent<Image>());
        }
        // Room items: each listens to its InteractButton's tap (Awake) and applies its own rule.

        [Fact]
        public void DoorSlidesOpenOnATapAndClosedOnTheNext()
        {
            var door = Thing("Door", true);
            var rule = door.AddComponent<Door>();
            Set(rule, "_openedPositionX", 250f);
            Set(rule, "_closedPositionX", 0f);
            Set(rule, "_soundName", "Door");
            Set(rule, "_button", Button("Handle", new Vector2(-400, 0)));
            Start();

            // The door moves itself, not its handle. Its anchored x goes to 250 on the first tap
            // and back to 0 on the second, each slide done within 0.6 s, and each tap asks the
            // Door sound once.
            EngineHost.Tap(GameObject.Find("Handle"));
            EngineHost.Seconds(0.6f);
            Assert.Equal(250f, door.GetComponent<RectTransform>().anchoredPosition.x);
            EngineHost.Tap(GameObject.Find("Handle"));
            EngineHost.Seconds(0.6f);
            Assert.Equal(0f, door.GetComponent<RectTransform>().anchoredPosition.x);
            Assert.Equal(new[] { "Door", "Door" }, Asked);
        }

        [Fact]
        public void AutoDoorOpensBothLeavesFromEitherSideAndClosesThem()
        {
            var left = Thing("Left", true).GetComponent<RectTransform>();
            var right = Thing("Right", true).GetComponent<RectTransform>();
            var rule = room.AddComponent<AutoDoor>();
            Set(rule, "_leftDoor", left);
            Set(rule, "_rightDoor", right);
            Set(rule, "_leftDoorOpenPosX", -300f);
            Set(rule, "_rightDoorOpenPosX", 300f);
            Set(rule, "_leftDoorClosePosX", -100f);
            Set(rule, "_rightDoorClosePosX", 100f);
            Set(rule, "_duration", 0.5f);
            Set(rule, "_openSound", "Open");
            Set(rule, "_closeSound", "Close");
            // Two buttons on opposite sides drive the same pair of leaves. The first tap from
            // either opens and the next from either closes, so the open state belongs to the door,
            // not to a button.
            var outside = Button("Outside", new Vector2(-600, -300));
            var inside = Button("Inside", new Vector2(600, -300));
            Set(rule, "_interactButton", new[] { outside, inside });
            Start();

            EngineHost.Tap(outside.gameObject);
            EngineHost.Seconds(0.6f);
            Assert.Equal(-300f, left.anchoredPosition.x);
            Assert.Equal(300f, right.anchoredPosition.x);
            EngineHost.Tap(inside.gameObject);
            EngineHost.Seconds(0.6f);
            Assert.Equal(-100f, left.anchoredPosition.x);
            Assert.Equal(100f, right.anchoredPosition.x);
            Assert.Equal(new[] { "Open", "Close" }, Asked);
        }

        [Fact]
        public void ClockHandsTurnWithItsTickingWhileSwitchedOn()
        {
            var hour = Thing("Hour", true).transform;
            var minute = Thing("Minute", true).transform;
            var clock = room.AddComponent<Clock>();
            Set(clock, "_hourHand", hour);
            Set(clock, "_minuteHand", minute);
            Set(clock, "_sound", "Tick");
            var face = Button("Face", new Vector2(0, 300));
            Set(clock, "_button", face);
            Start();

            EngineHost.Tap(face.gameObject);
            EngineHost.Seconds(0.5f);
            // Euler z wraps into 0 to 360, so a clockwise turn reads as 360 minus the angle. After
            // 0.5 s the hour hand has turned about 15 degrees, and the minute hand twelve times as
            // far, modulo 360. For example, 15 degrees of hour turn gives (360 - 180 + 360) % 360
            // = 180 for the minute hand, checked to one decimal.
            float hourTurn = 360f - hour.localEulerAngles.z;
            Assert.InRange(hourTurn, 14f, 16f);
            Assert.Equal((360f - 12f * hourTurn + 360f) % 360f, minute.localEulerAngles.z, 1);
            Assert.Equal("Tick", Assert.Single(AudioManager.Instance.music).Value);

            // The second tap stops both the ticking loop and the hands. The angle read straight
            // after the tap must not change over the next half second.
            EngineHost.Tap(face.gameObject);
            float stopped = hour.localEulerAngles.z;
            EngineHost.Seconds(0.5f);
            Assert.Equal(stopped, hour.localEulerAngles.z);
            Assert.Empty(AudioManager.Instance.music);
        }

        [Fact]
        public void FanSpinsUpWhenSwitchedOnAndWindsDownWhenSwitchedOff()
        {
            var blades = Thing("Blades", true).transform;
            var fan = room.AddComponent<Fan>();
            Set(fan, "_fanTransform", blades);
            Set(fan, "_rotateSpeed", 360f);
            Set(fan, "_clip", "Whirr");
            var knob = Button("Knob", new Vector2(0, -300));
            Set(fan, "_button", knob);
            Start();

            EngineHost.Tap(knob.gameObject);
            // After a second of spinning up, two readings 0.2 s apart still differ, and exactly
            // one looping sound plays.
            EngineHost.Seconds(1f);
            float a = blades.localEulerAngles.z;
            EngineHost.Seconds(0.2f);
            Assert.NotEqual(a, blades.localEulerAngles.z);
            Assert.Single(AudioManager.Instance.music);

            // Switching off removes the loop at once, but the blades wind down. Only after three
            // more seconds do two readings 0.2 s apart agree.
            EngineHost.Tap(knob.gameObject);
            Assert.Empty(AudioManager.Instance.music);
            EngineHost.Seconds(3f);
            a = blades.localEulerAngles.z;
            EngineHost.Seconds(0.2f);
            Assert.Equal(a, blades.localEulerAngles.z);
        }

        [Fact]
        public void CashierShowsASumOnTheFirstTapOnly()
        {
            var text = Thing("Money", true).AddComponent<Text>();
            var cashier = room.AddComponent<Cashier>();
            Set(cashier, "_moneyText", text);
            var keys = Button("Keys", new Vector2(0, -300));
            Set(cashier, "_interactButton", keys);
            Start();

            // Tap acts without a frame here, so the text is read straight after the click. It must
            // hold a number from 0 to 9999. Five more taps leave that exact text, so the sum is
            // drawn only on the first tap.
            EngineHost.Tap(keys.gameObject);
            string sum = text.text;
            Assert.InRange(int.Parse(sum), 0, 9999);
            for (int i = 0; i < 5; i++) EngineHost.Tap(keys.gameObject);
            Assert.Equal(sum, text.text);
        }

        [Fact]
        public void CoinCashierShakesOutCoinsInsideItsBordersThatFadeAway()
        {
            var coin = EngineHost.Prefab("Coin", null, typeof(RectTransform), typeof(Coin));
            var tray = Thing("Tray", true).transform;
            var cashier = Thing("Cashier", true).AddComponent<CoinCashier>();
            Set(cashier, "_coinPrefab", coin.GetComponent<Coin>());
            Set(cashier, "_CoinParent", tray);
            // From one tap with a minimum of 3 and a maximum of 4, exactly 3 coins are expected.
            // Each is anchored inside x -50 to 50 and y 0 to 40 within the tray.
            Set(cashier, "_coinMinCount", 3);
            Set(cashier, "_coinMaxCount", 4);
            Set(cashier, "_coinGenerateLeftBorder", -50f);
            Set(cashier, "_coinGenerateRightBorder", 50f);
            Set(cashier, "_coinGenerateBottomBorder", 0f);
            Set(cashier, "_coinGenerateTopBorder", 40f);
            var slot = Button("Slot", new Vector2(0, -300));
            Set(cashier, "_interactButton", slot);
            Start();

            EngineHost.Tap(slot.gameObject);
            Assert.Equal(3, tray.childCount);
            foreach (Transform c in tray)
            {
                var pos = ((RectTransform)c).anchoredPosition;
                Assert.InRange(pos.x, -50f, 50f);
                Assert.InRange(pos.y, 0f, 40f);
            }
            // No sound field is set on the cashier, so this name is the one it asks for on its
            // own. After 2.2 s every coin has faded and left the tray.
            Assert.Equal(new[] { "Coin toss into piggy bank" }, Asked);
            EngineHost.Seconds(2.2f);
            Assert.Equal(0, tray.childCount);
        }

        [Fact]
        public void TouchPointFadesAwayOnceAndCountsOnlyTheFirstTap()
        {
            var mark = Thing("Mark", true).AddComponent<Image>();
            mark.raycastTarget = false;
            var point = room.AddComponent<TouchPoint>();
            Set(point, "_image", mark);
            var spot = Button("Spot", new Vector2(0, 0));
            Set(point, "_button", spot);
            Start();

            // After the tap the mark fades within 0.6 s and is switched off. A second tap asks no
            // sound, so Crave, which the point picks itself, is heard once.
            EngineHost.Tap(spot.gameObject);
            EngineHost.Seconds(0.6f);
            Assert.False(mark.gameObject.activeSelf);
            EngineHost.Tap(spot.gameObject);
            Assert.Equal(new[] { "Crave" }, Asked);

            // ResetState brings the mark back after one frame, active and at full alpha.
            point.ResetState();
            EngineHost.Frame();
            Assert.True(mark.gameObject.activeSelf);
            Assert.Equal(1f, mark.color.a);
        }
        [Fact]
        public void FaucetRunsWaterAndTurnsItselfOffAfterItsTime()
        {
            var water = Thing("Water", false);
            var on = Thing("TapOn", false);
            var off = Thing("TapOff", true);
            var faucet = room.AddComponent<Faucet>();
            Set(faucet, "_water", water);
            Set(faucet, "_onVisual", on);
            Set(faucet, "_offVisual", off);
            Set(faucet, "_secondsForAutoClose", 0.5f);
            var handle = Button("Handle", new Vector2(0, 300));
            Set(faucet, "_button", handle);
            // OnStateChanged is subscribed before Start. Both the switch-on from the tap and the
            // automatic switch-off after _secondsForAutoClose are recorded, in that order.
            var states = new List<bool>();
            faucet.OnStateChanged += states.Add;
            Start();

            EngineHost.Tap(handle.gameObject);
            Assert.True(water.activeSelf && on.activeSelf && !off.activeSelf);
            // The tap turns water and the on-look on and the off-look off with no frame passing.
            // The pouring sound is the only music entry until 0.6 s later, past the 0.5 s auto
            // close, when everything reverses and the loop ends.
            Assert.Equal("Pouring juice", Assert.Single(AudioManager.Instance.music).Value);
            EngineHost.Seconds(0.6f);
            Assert.False(water.activeSelf || on.activeSelf);
            Assert.True(off.activeSelf);
            Assert.Empty(AudioManager.Instance.music);
            Assert.Equal(new[] { true, false }, states);
        }

        [Fact]
        public void WashbasinFillsWithWaterThenDrainsByItself()
        {
            var water = Thing("Water", false);
            var image = water.AddComponent<Image>();
            image.color = new Color(1, 1, 1, 0);
            image.raycastTarget = false;
            var basin = room.AddComponent<HotFix.Room2.Washbasin>();
            Set(basin, "_water", water);
            Set(basin, "_waterImage", image);
            Set(basin, "_waterSound", "Water");
            Set(basin, "_waterDuration", 0.5f);
            var tap = Button("Tap", new Vector2(0, 300));
            Set(basin, "_interactButton", tap);
            Start();

            EngineHost.Tap(tap.gameObject);
            Assert.True(water.activeSelf);
            Assert.Single(AudioManager.Instance.music);
            // Halfway through the 0.5 s of water, the image alpha, which started at 0, lies
            // between 0.3 and 0.7. By 0.55 s the water is off and its looping sound gone.
            EngineHost.Seconds(0.25f);
            Assert.InRange(image.color.a, 0.3f, 0.7f);
            EngineHost.Seconds(0.3f);
            Assert.False(water.activeSelf);
            Assert.Empty(AudioManager.Instance.music);
        }

        [Fact]
        public void ChemistryExperimentLightsTheBurnerAndBoilsTheSecondFlaskLater()
        {
            var fire = Thing("Fire", false);
            var left = Thing("LeftBubbles", true).AddComponent<Particle2DUGUI>();
            var right = Thing("RightBubbles", true).AddComponent<Particle2DUGUI>();
            var lab = room.AddComponent<ChemistryExperiment>();
            Set(lab, "_fire", fire);
            Set(lab, "_leftEffect", left);
            Set(lab, "_rightEffect", right);
            Set(lab, "_leftSound", "Bubble");
            Set(lab, "_rightSound", "Boil");
            var burner = Button("Burner", new Vector2(0, -300));
            Set(lab, "_interactButton", burner);
            Start();

            EngineHost.Tap(burner.gameObject);
            Assert.True(fire.activeSelf && left.isPlaying);
            // The right flask starts later than 1.5 s but by 2.1 s. Both loops then play, listed
            // as Bubble then Boil.
            EngineHost.Seconds(1.5f);
            Assert.False(right.isPlaying);
            EngineHost.Seconds(0.6f);
            Assert.True(right.isPlaying);
            Assert.Equal(new[] { "Bubble", "Boil" }, AudioManager.Instance.music.Values);

            // A second tap on the burner puts out the fire, stops both effects and ends both loops
            // at once.
            EngineHost.Tap(burner.gameObject);
            Assert.False(fire.activeSelf || left.isPlaying || right.isPlaying);
            Assert.Empty(AudioManager.Instance.music);
        }

        [Fact]
        public void PottedPlantDropsLeavesFromItsPointsThatFallAndFade()
        {
            var leafPrefab = EngineHost.Prefab("Leaf", null, typeof(RectTransform), typeof(Image));
            var plant = Thing("Plant", true);
            var rule = plant.AddComponent<PottedPlant>();
            var point = Thing("Branch", true, plant.transform);
            point.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, 120);
            Set(rule, "_leafPrefabs", new[] { leafPrefab });
            Set(rule, "_leafPoints", new[] { point.transform });
            Set(rule, "_minLeafCount", 2);
            Set(rule, "_maxLeafCount", 3);
            Set(rule, "_clip", "Rustle");
            var pot = Button("Pot", new Vector2(0, -300));
            Set(rule, "_button", pot);
            Start();

            // With 2 to 3 leaves allowed, exactly two Images are found under the plant after 0.25
            // s. The plant and its branch carry no Image, so both are leaves. The second has
            // fallen below its branch point with the same world x, and 1.2 s later every leaf
            // image is gone.
            EngineHost.Tap(pot.gameObject);
            EngineHost.Seconds(0.25f);
            var leaves = plant.GetComponentsInChildren<Image>();
            Assert.Equal(2, leaves.Length);
            Assert.True(leaves[1].transform.position.y < point.transform.position.y);
            Assert.Equal(point.transform.position.x, leaves[1].transform.position.x);
            Assert.Equal(new[] { "Rustle" }, Asked);
            EngineHost.Seconds(1.2f);
            Assert.Empty(plant.GetComponentsInChildren<Image>());
        }
        // A room's draggable thing as its prefab holds it: Image, kinematic body, trigger collider, UGUIDrag, InteractItemInfo.
        static DragItem2D Food(string name)
        {
            // The callback reaches a Rigidbody2D and BoxCollider2D that the type list does not
            // name, so the helper counts on DragItem2D bringing them. It makes the body kinematic
            // and the collider a 100 by 100 trigger.
            var prefab = EngineHost.Prefab(name, go =>
            {
                go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                go.GetComponent<BoxCollider2D>().isTrigger = true;
                go.GetComponent<BoxCollider2D>().size = new Vector2(100, 100);
            }, typeof(RectTransform), typeof(Image), typeof(DragItem2D));
            return prefab.GetComponent<DragItem2D>();
        }

        [Fact]
        public void VendingMachineGivesAFoodThatDropsFromItsTray()
        {
            var tray = Thing("Tray", true).transform;
            tray.localPosition = new Vector3(0, -200, 0);
            var shelf = Thing("Shelf", true).transform;
            var machine = room.AddComponent<VendingMachine>();
            Set(machine, "_foodPrefabs", new List<DragItem2D> { Food("Burger") });
            Set(machine, "_foodShowPoint", tray);
            Set(machine, "_foodParent", shelf);
            Set(machine, "_buttonClip", "Beep");
            Set(machine, "_foodGenerateClip", "Drop");
            var coinSlot = Button("CoinSlot", new Vector2(400, 0));
            Set(machine, "_button", coinSlot);
            Start();

            // The burger is made at once under the shelf, not under the tray. It starts at or up
            // to one unit below the tray's world y and is lower again 0.3 s later. Beep then Drop
            // are the only sounds asked.
            EngineHost.Tap(coinSlot.gameObject);
            var food = Assert.Single(shelf.GetComponentsInChildren<DragItem2D>());
            Assert.Equal("Burger(Clone)", food.name);
            float y = food.transform.position.y;
            Assert.InRange(tray.position.y - y, 0f, 1f);
            EngineHost.Seconds(0.3f);
            Assert.True(food.transform.position.y < y);
            Assert.Equal(new[] { "Beep", "Drop" }, Asked);
            Assert.Empty(EngineHost.Errors);
        }
        [Fact]
        public void AtmPaysOutOneNoteAtATimeThenClosesAgain()
        {
            var open = Thing("Open", false);
            var closed = Thing("Closed", true);
            var slot = Thing("Slot", true).transform;
            var sparkle = Thing("Sparkle", true).AddComponent<Particle2DUGUI>();
            var atm = room.AddComponent<ATM>();
            Set(atm, "_openVisual", open);
            Set(atm, "_closeVisual", closed);
            Set(atm, "_moneyPrefabs", new List<DragItem2D> { Food("Note") });
            Set(atm, "_moneySpawnPoint", slot);
            Set(atm, "_particle", sparkle);
            Set(atm, "_openSound", "AtmOpen");
            Set(atm, "_closeSound", "AtmClose");
            var keypad = Button("Keypad", new Vector2(400, 0));
            Set(atm, "_interactButton", keypad);
            Start();

            // Two taps in a row act as one. After 0.6 s a single note sits under the slot, still
            // kinematic, with the sparkle playing. 0.5 s later the note turns dynamic, the sparkle
            // stops and the machine shows its closed look.
            EngineHost.Tap(keypad.gameObject);
            EngineHost.Tap(keypad.gameObject);
            Assert.True(open.activeSelf && !closed.activeSelf);
            EngineHost.Seconds(0.6f);
            Assert.True(sparkle.isPlaying);
            var note = Assert.Single(slot.GetComponentsInChildren<DragItem2D>());
            Assert.Equal(RigidbodyType2D.Kinematic, note.GetComponent<Rigidbody2D>().bodyType);
            EngineHost.Seconds(0.5f);
            Assert.Equal(RigidbodyType2D.Dynamic, note.GetComponent<Rigidbody2D>().bodyType);
            Assert.False(sparkle.isPlaying);
            Assert.True(closed.activeSelf && !open.activeSelf);
            Assert.Equal(new[] { "AtmOpen", "AtmClose" }, Asked);

            // A tap after the close is heard again: 1.1 s later a second note is under the slot.
            // The second of the first two taps is ignored, but a tap after the payout is not.
            EngineHost.Tap(keypad.gameObject);
            EngineHost.Seconds(1.1f);
            Assert.Equal(2, slot.GetComponentsInChildren<DragItem2D>().Length);
        }

        [Fact]
        public void RefrigeratorDropsIceEachTimeItIsOpened()
        {
            var open = Thing("Open", false);
            var closed = Thing("Closed", true);
            var shelf = Thing("Shelf", true).GetComponent<RectTransform>();
            var fridge = room.AddComponent<Refrigerator>();
            Set(fridge, "_openVisual", open);
            Set(fridge, "_closeVisual", closed);
            Set(fridge, "_icePrefab", Food("Ice"));
            Set(fridge, "_iceParent", shelf);
            var handle = Button("Handle", new Vector2(400, 0));
            Set(fridge, "_interactButton", handle);
            Start();

            // Each opening tap makes one dynamic ice cube, and the closing tap in between makes
            // none. Open, close, open therefore leaves two cubes.
            EngineHost.Tap(handle.gameObject);
            Assert.True(open.activeSelf && !closed.activeSelf);
            var ice = Assert.Single(shelf.GetComponentsInChildren<DragItem2D>());
            Assert.Equal(RigidbodyType2D.Dynamic, ice.GetComponent<Rigidbody2D>().bodyType);
            EngineHost.Tap(handle.gameObject);
            Assert.True(closed.activeSelf && !open.activeSelf);
            Assert.Single(shelf.GetComponentsInChildren<DragItem2D>());
            EngineHost.Tap(handle.gameObject);
            Assert.Equal(2, shelf.GetComponentsInChildren<DragItem2D>().Length);
        }

        [Fact]
        public void CabinetOpensOnlyWhenItsShelfLeavesRoomAndClosesOnTheNextTap()
        {
            var shelf = Thing("Shelf", true);
            Set(shelf.AddComponent<DragArea2D>(), "_heightLimit", 300f);
            var cabinets = new List<RectTransform>();
            // Two cabinets under one shelf whose height limit is 300. The 250 cabinet may open,
            // while the 400 one would not fit and keeps its 100 closed height. Knob x is open * 2
            // - 600, which gives -100 and 200.
            foreach (var open in new[] { 250f, 400f })
            {
                var door = Thing("Cabinet" + open, true, shelf.transform);
                var rt = door.GetComponent<RectTransform>();
                rt.sizeDelta = new Vector2(200, 100);
                var cabinet = door.AddComponent<Cabinet>();
                Set(cabinet, "_openHeight", open);
                Set(cabinet, "_closeHeight", 100f);
                Set(cabinet, "_button", Button("Knob" + open, new Vector2(open * 2 - 600, -400)));
                cabinets.Add(rt);
            }
            Start();

            EngineHost.Tap(GameObject.Find("Knob250"));
            EngineHost.Tap(GameObject.Find("Knob400"));
            Assert.Equal(250f, cabinets[0].sizeDelta.y);
            Assert.Equal(100f, cabinets[1].sizeDelta.y);
            EngineHost.Tap(GameObject.Find("Knob250"));
            Assert.Equal(100f, cabinets[0].sizeDelta.y);
        }
        // An item lying in the scene: an Image to grab, a kinematic body, UGUIDrag, and an AttachItem2D child on `layer` if given.
        DragItem2D Item(string name, Transform parent, int layer = -1)
        {
            // Unlike Food, the item already lies in the scene under parent. Its body is made
            // kinematic and its collider a trigger after adding DragItem2D, which is counted on to
            // bring them.
            var go = Thing(name, true, parent);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            go.AddComponent<Image>();
            var item = go.AddComponent<DragItem2D>();
            go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            if (layer >= 0)
            {
                // The AttachItem child carries its own 25 by 25 trigger and a layer list. Every
                // test here gives the matching area's AttachInteract the same Layer number.
                // Without a layer, the item has no AttachItem at all.
                var attach = Thing("AttachItem", true, go.transform).AddComponent<AttachItem2D>();
                attach.GetComponent<BoxCollider2D>().size = new Vector2(25, 25);
                attach.GetComponent<BoxCollider2D>().isTrigger = true;
                Set(attach, "_colliderLayer", new List<int> { layer });
                Set(attach, "_attachInfos", new List<AttachItem2D.AttachInfo>());
                item.AttachItem = attach;
            }
            return item;
        }

        // An attach area taking one item of `layer` at its attach point, as the furniture's prefab holds it.
        AttachArea2D Seat(string name, int layer, out Transform point, bool sendOnRefresh = true)
        {
            // A 300 by 300 area with one AttachInteract whose point is a child at the area's
            // centre. The out parameter hands that point back so an item can be put on it before
            // Start. sendOnRefresh is false only for the retractable chair.
            var go = Thing(name, true);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
            var area = go.AddComponent<AttachArea2D>();
            go.GetComponent<BoxCollider2D>().size = new Vector2(300, 300);
            point = Thing("AttachPoint", true, go.transform).transform;
            Set(area, "_attachInteracts", new List<AttachArea2D.AttachInteract> { new AttachArea2D.AttachInteract { Layer = layer, AttachPoint = point } });
            Set(area, "_sendOnAttachFinishedEvent", sendOnRefresh);
            return area;
        }

        [Fact]
        public void WheelChairButtonIsOffWhileSomeoneSitsInItAndOnWhenTheyAreDraggedOut()
        {
            var area = Seat("WheelChair", 7, out var point);
            var patient = Item("Patient", point, 7);
            var chair = area.gameObject.AddComponent<WheelChair>();
            Set(chair, "_attachArea", area);
            var push = Button("Push", new Vector2(0, -400));
            Set(chair, "_button", push);
            Start();
            area.Refresh();  // as RoomController does a second after the room opens
            // With the patient already under the attach point, the refresh must count the seat as
            // taken and leave the push button off.
            Assert.False(push.IsInteractable());

            // Dragging the patient away to (300, 300) frees the seat, which turns the push button
            // on.
            EngineHost.DragObject(patient.gameObject, new Vector2(300, 300));
            Assert.True(push.IsInteractable());
            Assert.Empty(EngineHost.Errors);
        }
        [Fact]
        public void CharacterAreaRefreshedWithItemsInBothHandsLetsEitherGo()
        {
            var go = Thing("Hands", true);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
            var area = go.AddComponent<CharacterAttachArea2D>();
            go.GetComponent<BoxCollider2D>().size = new Vector2(300, 300);
            var left = Thing("HandL", true, go.transform).transform;
            var right = Thing("HandR", true, go.transform).transform;
            // HandR sits 120 to the right of HandL so the two points differ. Each hand takes its
            // own layer, 11 or 12, and Item puts the matching item on each before the refresh.
            right.localPosition = new Vector3(120, 0, 0);
            Set(area, "_attachInteracts", new List<AttachArea2D.AttachInteract> {
                new AttachArea2D.AttachInteract { Layer = 11, AttachPoint = left }, new AttachArea2D.AttachInteract { Layer = 12, AttachPoint = right } });
            var cup = Item("Cup", left, 11);
            Item("Toy", right, 12);
            var released = new List<Transform>();
            area.OnDetachItemEvent += released.Add;
            Start();
            area.Refresh();  // as RoomController does a second after the room opens

            // Dragging the cup away releases exactly one thing, and the event reports the cup's
            // AttachItem transform rather than the cup itself. The toy stays held.
            EngineHost.DragObject(cup.gameObject, new Vector2(300, 300));
            Assert.Same(cup.AttachItem.transform, Assert.Single(released));
            Assert.Empty(EngineHost.Errors);
        }
        [Fact]
        public void WashingMachineWashesOnlyWithClothesInsideAndTheDoorShut()
        {
            var area = Seat("Drum", 9, out var drum);
            Item("Shirt", drum, 9);
            var open = Thing("Open", false);
            var closed = Thing("Closed", true);
            var body = Thing("Body", true).GetComponent<RectTransform>();
            var bubbles = Thing("Bubbles", true).AddComponent<ParticleSystem>();
            var machine = room.AddComponent<WashingMachine>();
            Set(machine, "_attachArea2D", area);
            Set(machine, "_openVisual", open);
            Set(machine, "_closeVisual", closed);
            Set(machine, "_clothParent", (RectTransform)drum);
            Set(machine, "_machineVisual", body);
            Set(machine, "_effect", bubbles);
            var shut = Button("Shut", new Vector2(-300, -500));
            var unlatch = Button("Unlatch", new Vector2(0, -500));
            var start = Button("Start", new Vector2(300, -500));
            Set(machine, "_closeDoorButton", shut);
            Set(machine, "_openDoorButton", unlatch);
            Set(machine, "_startButton", start);
            Start();
            area.Refresh();

            // With the door open the area's collider is on, and Start does nothing: after 0.2 s
            // the drum is still at 0.
            EngineHost.Tap(unlatch.gameObject);
            Assert.True(open.activeSelf && !closed.activeSelf && area.GetComponent<BoxCollider2D>().enabled);
            EngineHost.Tap(start.gameObject);
            EngineHost.Seconds(0.2f);
            Assert.Equal(0f, drum.eulerAngles.z);

            // Shut switches the collider off. Start then turns the drum and disables Start and
            // Unlatch. Within 3 s the wash is over: the drum is back at 0, the body at the origin,
            // the bubbles playing and both buttons usable again.
            EngineHost.Tap(shut.gameObject);
            Assert.True(closed.activeSelf && !area.GetComponent<BoxCollider2D>().enabled);
            EngineHost.Tap(start.gameObject);
            EngineHost.Seconds(0.2f);
            Assert.NotEqual(0f, drum.eulerAngles.z);
            Assert.False(start.IsInteractable() || unlatch.IsInteractable());
            EngineHost.Seconds(3f);
            Assert.Equal(0f, drum.eulerAngles.z);
            Assert.Equal(Vector2.zero, body.anchoredPosition);
            Assert.True(bubbles.isPlaying);
            Assert.True(start.IsInteractable() && unlatch.IsInteractable());
        }
        [Fact]
        public void ShowerHeadWashesTheCharactersStandingUnderItWhenTurnedOn()
        {
            var stall = Thing("Stall", true);
            stall.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 400);
            var area = stall.AddComponent<DragArea2D>();
            var kid = Item("Kid", stall.transform);
            var effect = Thing("Effect", true, kid.transform);
            var foam = effect.AddComponent<Particle2DUGUI>();
            var player = effect.AddComponent<ShowerEffectPlayer>();
            Set(player, "_particle", foam);
            // _isOn is set so the kid's effect player plays the foam once the area refreshes. The
            // refresh happens after Start, as the foam check confirms.
            Set(player, "_isOn", true);
            var shower = room.AddComponent<ShowerHead>();
            Set(shower, "_showerArea", area);
            Set(shower, "_clip", "Shower");
            var lever = Button("Lever", new Vector2(600, 0));
            Set(shower, "_showerHeadButton", lever);
            Start();
            area.Refresh();  // as RoomController does when the room opens
            Assert.True(foam.isPlaying);

            // The first lever tap starts the Shower loop, and the foam is expected to stop. The
            // second tap ends the loop.
            EngineHost.Tap(lever.gameObject);
            Assert.False(foam.isPlaying);
            Assert.Equal("Shower", Assert.Single(AudioManager.Instance.music).Value);
            EngineHost.Tap(lever.gameObject);
            Assert.Empty(AudioManager.Instance.music);
        }
        [Fact]
        public void PuzzleOpensFromItsTableIsSolvedPieceByPieceAndResetsWhenLeft()
        {
            var mask = Thing("Mask", true).AddComponent<Image>();
            mask.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
            mask.color = new Color(0, 0, 0, 0);
            mask.raycastTarget = false;
            var panelGo = Thing("Panel", true);
            // The panel starts at scale zero and the game object inactive. Nothing of the puzzle
            // shows until the table's button opens the panel and Page1 opens the game.
            panelGo.transform.localScale = Vector3.zero;
            var game = Thing("Game", true, panelGo.transform).AddComponent<PuzzleDragGame>();
            var pieces = new List<PuzzleDragItem>();
            var areas = new List<PuzzleAttachArea>();
            for (int i = 0; i < 2; i++)
            {
                var piece = Thing("Piece" + i, true, game.transform);
                // Pieces start on the left at y 200 and -100. Cells stand to the right at x 200
                // and 450, each with a Slot 50 above its centre that serves as its piece's target
                // position.
                piece.GetComponent<RectTransform>().anchoredPosition = new Vector2(-500, 200 - 300 * i);
                piece.AddComponent<Image>();
                piece.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
                piece.GetComponent<BoxCollider2D>().isTrigger = true;
                piece.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                pieces.Add(piece.AddComponent<PuzzleDragItem>());
                var cell = Thing("Cell" + i, true, game.transform);
                cell.GetComponent<RectTransform>().anchoredPosition = new Vector2(200 + 250 * i, 0);
                cell.AddComponent<BoxCollider2D>().size = new Vector2(200, 200);
                var area = cell.AddComponent<PuzzleAttachArea>();
                Set(area, "_targetItem", pieces[i]);
                var slot = Thing("Slot", true, cell.transform);
                slot.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
                Set(area, "_targetPosition", slot.transform);
                areas.Add(area);
            }
            Set(game, "_puzzleItems", pieces.ToArray());
            Set(game, "_attachAreas", areas.ToArray());
            Set(game, "_backButton", Button("Back", new Vector2(-500, -400), null, game.transform));
            game.gameObject.SetActive(false);
            var panel = panelGo.AddComponent<PuzzleGamePanel>();
            Set(panel, "_puzzleDragGames", new[] { game });
            Set(panel, "_pageButtons", new[] { Button("Page1", new Vector2(0, 400), null, panelGo.transform) });
            var ui = room.AddComponent<PuzzleGameUI>();
            Set(ui, "_mask", mask);
            Set(ui, "_puzzleGamePanel", panel);
            Set(ui, "_endButton", Button("End", new Vector2(500, 400), null, panelGo.transform));
            var table = room.AddComponent<PuzzleGame>();
            Set(table, "_puzzleGameUI", ui);
            Set(table, "_attachArea2D", Seat("Chair", 3, out _));
            Set(table, "_gameStartButton", Button("Table", new Vector2(0, -600)));
            Start();

            EngineHost.Tap(GameObject.Find("Table"));
            EngineHost.Seconds(0.6f);
            Assert.Equal(Vector3.one, panelGo.transform.localScale);
            // Within 0.6 s of the table tap, the panel reaches full scale and the mask half alpha,
            // to two decimals.
            Assert.Equal(0.5f, mask.color.a, 2);
            EngineHost.Tap(GameObject.Find("Page1"));
            Assert.True(game.gameObject.activeSelf);

            Vector2 home = pieces[0].transform.position;
            // Dropping piece 0 on the wrong cell leaves it exactly where it was dropped, the
            // cell's centre, not at any slot.
            EngineHost.DragObject(pieces[0].gameObject, areas[1].transform.position);
            Assert.Equal(areas[1].transform.position, pieces[0].transform.position);
            for (int i = 0; i < 2; i++)
            {
                // Each piece dropped 40 right and 30 down from its own cell's centre snaps to that
                // cell's slot.
                Vector2 inCell = areas[i].transform.position + new Vector3(40, -30);
                EngineHost.DragObject(pieces[i].gameObject, inCell);
                Assert.Equal(areas[i].TargetPosition.position, pieces[i].transform.position);
            }

            // Back closes the game and sends piece 0 to where it started. End then shrinks the
            // panel back to zero within 0.6 s and takes the mask out of raycasts.
            EngineHost.Tap(GameObject.Find("Back"));
            Assert.False(game.gameObject.activeSelf);
            Assert.Equal(home, (Vector2)pieces[0].transform.position);
            EngineHost.Tap(GameObject.Find("End"));
            EngineHost.Seconds(0.6f);
            Assert.Equal(Vector3.zero, panelGo.transform.localScale);
            Assert.False(mask.raycastTarget);
            Assert.Empty(EngineHost.Errors);
        }
        // The Level29 manicure corner: an entry chair with its StateButton, the game and its panel (mask, monitor, item choice,
        // and the fingernail panel with its style, colour and texture button groups), as the room's prefab holds them.
        sealed class Manicure
        {
            /// <summary>
            /// Only the parts the tests read or tap afterwards are kept. BuildManicure wires
            /// everything else into components and drops its own references.
            /// </summary>
            public ManicureGamePanel Panel;
            public RectTransform Monitor;
            public Image Mask, Nail;
            public GameObject Choice, Nails;
            public StateButton Entry;
            public AttachArea2D Chair;
            public Transform Seat;
            public FingernailButton Red;
        }

        /// <summary>
        /// entryState is the StateButton's starting index into Enabled and Disabled. The entry test
        /// starts at 1 and reads the Disabled child after Start; the panel test starts at 0.
        /// </summary>
        Manicure BuildManicure(int entryState)
        {
            var m = new Manicure();
            m.Mask = Thing("Mask", true).AddComponent<Image>();
            m.Mask.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
            m.Mask.color = new Color(0, 0, 0, 0);
            m.Mask.raycastTarget = false;
            m.Monitor = Thing("Monitor", true).GetComponent<RectTransform>();
            m.Monitor.localScale = Vector3.zero;
            m.Choice = Thing("Choice", true, m.Monitor);
            m.Nails = Thing("Nails", false, m.Monitor);
            var nails = m.Nails.AddComponent<FingernailsPanel>();
            Set(nails, "_finger", Thing("Finger", true, m.Nails.transform).GetComponent<RectTransform>());
            m.Nail = Thing("NailImage", false, m.Nails.transform).AddComponent<Image>();
            m.Nail.raycastTarget = false;
            Set(nails, "_fingerNailImage", m.Nail);
            Set(nails, "_fingernailTexture", Thing("NailTexture", false, m.Nails.transform).AddComponent<Image>());
            var nailBack = Thing("NailBack", true, m.Nails.transform);
            nailBack.GetComponent<RectTransform>().anchoredPosition = new Vector2(-700, 500);
            nailBack.AddComponent<Image>();
            Set(nails, "_backButton", nailBack.AddComponent<Button>());
            // These are anchored positions. The finger moves between -800 and 100, and the groups
            // between -900 and -300. Each group is placed at its hide position, -900, below.
            Set(nails, "_fingerShowPosition", new Vector2(0, 100));
            Set(nails, "_fingerHidePosition", new Vector2(0, -800));
            Set(nails, "_buttonGroupShowPosition", new Vector2(0, -300));
            Set(nails, "_buttonGroupHidePosition", new Vector2(0, -900));
            foreach (var kind in new[] { "Style", "Color", "Texture" })
            {
                var group = Thing(kind + "Group", true, m.Nails.transform);
                group.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -900);
                var visual = Thing("Visual", true, group.transform).GetComponent<RectTransform>();
                var buttons = new List<FingernailButton>();
                foreach (var colour in new[] { "Red", "Blue" })
                {
                    var b = Thing(kind + colour, true, visual);
                    // Red sits at x -100 and Blue at 100 inside each group's visual. Each gets a
                    // TapChecker, a 60 by 90 sprite named after its group and colour (such as
                    // ColorRed), and an inactive Selected marker.
                    b.GetComponent<RectTransform>().anchoredPosition = new Vector2(colour == "Red" ? -100 : 100, 0);
                    b.AddComponent<Image>();
                    var nailButton = b.AddComponent<FingernailButton>();
                    Set(nailButton, "_tapChecker", b.AddComponent<TapChecker>());
                    Set(nailButton, "_fingernailSprite", EngineHost.Sprite(kind + colour, 60, 90));
                    Set(nailButton, "_selectedIndicator", Thing("Selected", false, b.transform));
                    buttons.Add(nailButton);
                }
                var g = group.AddComponent<FingernailButtonGroup>();
                Set(g, "_fingernailButtons", buttons.ToArray());
                Set(g, "_visual", visual);
                Set(g, "_showPosition", new Vector2(0, 0));
                Set(g, "_hidePosition", new Vector2(0, -200));
                // The field name is built from the kind, giving _fingernailStyleButtonGroup,
                // _fingernailColorButtonGroup and _fingernailTextureButtonGroup in turn.
                Set(nails, "_fingernail" + kind + "ButtonGroup", g);
                if (kind == "Color") m.Red = buttons[0];
            }
            m.Panel = room.AddComponent<ManicureGamePanel>();
            Set(m.Panel, "_monitor", m.Monitor);
            Set(m.Panel, "_itemSelectPanel", m.Choice);
            Set(m.Panel, "_gamePanel", nails);
            Set(m.Panel, "_mask", m.Mask);
            Set(m.Panel, "_backButton", Button("Back", new Vector2(700, 500), null, m.Monitor));
            Set(m.Panel, "_backButton2", Button("Back2", new Vector2(700, -500), null, m.Monitor));
            Set(m.Panel, "_changeStyleButton", Button("ChangeStyle", new Vector2(-300, 0), null, m.Choice.transform));
            Set(m.Panel, "_changeColorButton", Button("ChangeColor", new Vector2(0, 0), null, m.Choice.transform));
            Set(m.Panel, "_changeTextureButton", Button("ChangeTexture", new Vector2(300, 0), null, m.Choice.transform));

            // The seat takes layer 4. The entry test puts its kid on m.Seat with that layer before
            // Start.
            m.Chair = Seat("ManicureChair", 4, out m.Seat);
            m.Chair.GetComponent<RectTransform>().anchoredPosition = new Vector2(-600, -500);
            var entryGo = Thing("EntryButton", true);
            entryGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, -500);
            m.Entry = entryGo.AddComponent<StateButton>();
            entryGo.GetComponent<Button>().targetGraphic = entryGo.GetComponent<Image>();
            // Both state objects start inactive, so only _currentStateIndex decides which one the
            // button shows after Start.
            Set(m.Entry, "_states", new List<GameObject> { Thing("Enabled", false, entryGo.transform), Thing("Disabled", false, entryGo.transform) });
            Set(m.Entry, "_currentStateIndex", entryState);
            var entry = room.AddComponent<ManicureGameEntry>();
            Set(entry, "_attachArea", m.Chair);
            Set(entry, "_stateButton", m.Entry);
            var game = room.AddComponent<ManicureGame>();
            Set(game, "_manicureGamePanel", m.Panel);
            Set(game, "_manicureGameEntries", new List<ManicureGameEntry> { entry });
            Set(game, "_soundName", "Welcome");
            return m;
        }

        [Fact]
        public void ManicureEntryOpensTheGameWhenSomeoneSitsAndOnItsButtonOnlyWhileEnabled()
        {
            var m = BuildManicure(1);
            var kid = Item("Kid", m.Seat, 4);
            kid.gameObject.AddComponent<HotFix.Common.CharacterController>();
            Start();
            Assert.True(m.Entry.transform.Find("Disabled").gameObject.activeSelf);

            // While disabled, tapping the entry does nothing: a second later the monitor is still
            // at scale zero.
            EngineHost.Tap(m.Entry.gameObject);
            EngineHost.Seconds(1.1f);
            Assert.Equal(Vector3.zero, m.Monitor.localScale);

            m.Chair.Refresh();  // as RoomController does when the room opens with the kid in the chair
            // The refresh finds the kid on the seat. The entry turns to state 0 and the game opens
            // by itself: monitor at full scale, mask at half alpha, Welcome asked.
            EngineHost.Seconds(1.1f);
            Assert.Equal(0, m.Entry.CurrentStateIndex);
            Assert.Equal(Vector3.one, m.Monitor.localScale);
            Assert.Equal(0.5f, m.Mask.color.a, 2);

            // Back closes the game and takes the mask out of raycasts. The entry, now enabled,
            // opens it again by its own tap, so Welcome is asked twice in all.
            EngineHost.Tap(GameObject.Find("Back"));
            EngineHost.Seconds(1.1f);
            Assert.Equal(Vector3.zero, m.Monitor.localScale);
            Assert.False(m.Mask.raycastTarget);
            EngineHost.Tap(m.Entry.gameObject);
            EngineHost.Seconds(1.1f);
            Assert.Equal(Vector3.one, m.Monitor.localScale);
            Assert.Equal(new[] { "Welcome", "Welcome" }, Asked);
        }

        [Fact]
        public void ManicurePanelPaintsTheNailWithTheChosenColour()
        {
            var m = BuildManicure(0);
            Start();
            // ToggleVisibility opens the panel straight away, with no chair or entry involved.
            m.Panel.ToggleVisibility(true, true);

            // ChangeColor swaps the item choice for the nail panel at once. After 0.5 s for the
            // groups to slide in, Red paints the nail with its sprite, ColorRed, and shows its own
            // Selected marker.
            EngineHost.Tap(GameObject.Find("ChangeColor"));
            Assert.False(m.Choice.activeSelf);
            Assert.True(m.Nails.activeSelf);
            EngineHost.Seconds(0.5f);
            EngineHost.Tap(m.Red.gameObject);
            Assert.True(m.Nail.gameObject.activeSelf);
            Assert.Equal("ColorRed", m.Nail.sprite.name);
            Assert.True(m.Red.transform.Find("Selected").gameObject.activeSelf);

            // NailBack brings the choice back and hides the nail panel and nail image again, with
            // no seconds passing.
            EngineHost.Tap(GameObject.Find("NailBack"));
            Assert.True(m.Choice.activeSelf);
            Assert.False(m.Nails.activeSelf || m.Nail.gameObject.activeSelf);
        }
        [Fact]
        public void RetractableChairFoldsAwayOnATapButNotWhileSomeoneSits()
        {
            // This seat is built with sendOnRefresh off. The kid starts off the seat, directly
            // under the room.
            var area = Seat("Chair", 7, out var seat, false);
            var folded = Thing("Folded", false);
            var unfolded = Thing("Unfolded", true);
            var handle = Button("Handle", new Vector2(0, -400));
            var chair = handle.gameObject.AddComponent<RetractableChair>();
            Set(chair, "_attachArea2D", area);
            Set(chair, "_retractedState", folded);
            Set(chair, "_extendedState", unfolded);
            Set(chair, "_sound", "Fold");
            var kid = Item("Kid", room.transform, 7);
            Start();
            area.Refresh();

            // With the seat empty, a tap folds the chair and switches the area's collider off. The
            // next tap unfolds it and switches the collider back on.
            EngineHost.Tap(handle.gameObject);
            Assert.True(folded.activeSelf && !unfolded.activeSelf);
            Assert.False(area.GetComponent<BoxCollider2D>().enabled);
            EngineHost.Tap(handle.gameObject);
            Assert.True(unfolded.activeSelf && area.GetComponent<BoxCollider2D>().enabled);

            area.AttachItem(kid.AttachItem);  // the kid is dropped onto the seat (DragItem2D's end of drag; its saving needs the room's RoomController)
            // With the kid attached, the tap is refused: the chair stays unfolded and no third
            // Fold is asked.
            EngineHost.Tap(handle.gameObject);
            Assert.True(unfolded.activeSelf);
            Assert.Equal(new[] { "Fold", "Fold" }, Asked);
        }

        [Fact]
        public void SuitcaseLiesDownThenOpensOnlyWhereThereIsRoomThenStandsUpClosed()
        {
            var shelf = Thing("Shelf", true);
            var limit = shelf.AddComponent<DragArea2D>();
            Set(limit, "_heightLimit", 200f);
            var caseGo = Thing("Suitcase", true, shelf.transform);
            var rt = caseGo.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(300, 463);
            var suitcase = caseGo.AddComponent<Suitcase2>();
            var upright = Thing("Upright", true, caseGo.transform);
            var lying = Thing("Lying", false, caseGo.transform);
            var open = Thing("Open", false, caseGo.transform);
            var closed = Thing("Closed", true, caseGo.transform);
            Set(suitcase, "_verticalVisual", upright);
            Set(suitcase, "_horizontalVisual", lying);
            Set(suitcase, "_openVisual", open);
            Set(suitcase, "_closeVisual", closed);
            Set(suitcase, "_openSound", "Zip");
            Set(suitcase, "_closeSound", "Clack");
            var handle = Button("Handle", new Vector2(0, -500));
            Set(suitcase, "_button", handle);
            Start();

            // Lying down changes the height from 463 to 153. With the shelf's limit at 200, the
            // open height of 286 does not fit, so the second tap does nothing. After the limit is
            // raised to 300, the next tap opens the case to 286. The last tap stands it up closed
            // at 463, and only opening and closing ask sounds.
            EngineHost.Tap(handle.gameObject);
            Assert.True(lying.activeSelf && !upright.activeSelf);
            Assert.Equal(153f, rt.sizeDelta.y);
            EngineHost.Tap(handle.gameObject);
            Assert.False(open.activeSelf);
            Set(limit, "_heightLimit", 300f);
            EngineHost.Tap(handle.gameObject);
            Assert.True(open.activeSelf && !closed.activeSelf);
            Assert.Equal(286f, rt.sizeDelta.y);
            EngineHost.Tap(handle.gameObject);
            Assert.True(upright.activeSelf && closed.activeSelf && !open.activeSelf);
            Assert.Equal(463f, rt.sizeDelta.y);
            Assert.Equal(new[] { "Zip", "Clack" }, Asked);
        }

        [Fact]
        public void PianoKeyGoesDownWithItsNoteAndComesBackUp()
        {
            var down = Thing("Down", false);
            var up = Thing("Up", true);
            var keyButton = Button("KeyC", new Vector2(0, -300));
            var key = keyButton.gameObject.AddComponent<PianoKey>();
            Set(key, "_pressedVisual", down);
            Set(key, "_unpressedVisual", up);
            Set(key, "_interactButton", keyButton);
            Set(key, "_soundName", "C4");
            Start();

            // The key shows its pressed look and asks its note at once, then is back up within
            // 0.15 s.
            EngineHost.Tap(keyButton.gameObject);
            Assert.True(down.activeSelf && !up.activeSelf);
            EngineHost.Seconds(0.15f);
            Assert.True(up.activeSelf && !down.activeSelf);
            Assert.Equal(new[] { "C4" }, Asked);
        }

        [Fact]
        public void ItemGeneratorGivesATissueOnlyWhenItsCheckerAllows()
        {
            var box = Thing("TissueBox", true).transform;
            box.localPosition = new Vector3(0, 200, 0);
            var generator = room.AddComponent<ItemGenerator>();
            Set(generator, "_prefab", Food("Tissue"));
            Set(generator, "_parent", box);
            Set(generator, "_generatedItems", new List<DragItem2D>());
            var slot = Button("Slot", new Vector2(0, -300));
            Set(generator, "_interactButton", slot);
            Start();
            bool allow = false;
            // The checker is added after Start and reads the local flag on each call. The same tap
            // is refused while allow is false and accepted once it is true.
            generator.ItemGenerateChecker += () => allow;

            EngineHost.Tap(slot.gameObject);
            Assert.Equal(0, generator.CurrentGeneratedItemCount);
            allow = true;
            EngineHost.Tap(slot.gameObject);
            Assert.Equal(1, generator.CurrentGeneratedItemCount);
            var tissue = box.GetComponentInChildren<DragItem2D>();
            Assert.Equal(RigidbodyType2D.Dynamic, tissue.GetComponent<Rigidbody2D>().bodyType);
            // Destroy takes effect at the end of the frame, so one frame is run before the count
            // is read back as 0. The one sound is a name the generator picks itself.
            Object.Destroy(tissue.gameObject);
            EngineHost.Frame();
            Assert.Equal(0, generator.CurrentGeneratedItemCount);
            Assert.Equal(new[] { "tissue out2" }, Asked);
        }

        [Fact]
        public void ImageSwitcherShowsTheNextPictureOnEachTapAndWrapsAround()
        {
            var frame = Button("Frame", new Vector2(0, 0));
            var pictures = new List<Image>();
            for (int i = 0; i < 3; i++)
            {
                var image = Thing("Picture" + i, true, frame.transform).AddComponent<Image>();
                image.raycastTarget = false;
                pictures.Add(image);
            }
            // The switcher sits on the frame button, and only Picture0 is shown after Start.
            var switcher = frame.gameObject.AddComponent<HotFix.Room1.ImageSwitcher>();
            Set(switcher, "_images", pictures);
            Set(switcher, "_button", frame);
            Set(switcher, "_clips", new[] { "Click" });
            Start();
            Assert.Equal(new[] { true, false, false }, pictures.ConvertAll(p => p.gameObject.activeSelf));

            // Three taps step 0 to 1 to 2 and wrap back to 0. Each tap asks a sound from _clips,
            // so three are asked.
            EngineHost.Tap(frame.gameObject);
            Assert.Equal(new[] { false, true, false }, pictures.ConvertAll(p => p.gameObject.activeSelf));
            EngineHost.Tap(frame.gameObject);
            EngineHost.Tap(frame.gameObject);
            Assert.Equal(new[] { true, false, false }, pictures.ConvertAll(p => p.gameObject.activeSelf));
            Assert.Equal(3, Asked.Count);
        }

        [Fact]
        public void ChangeItemIsReplacedByItsNewItemInPlace()
        {
            var newPrefab = EngineHost.Prefab("Opened", null, typeof(RectTransform), typeof(Image));
            var table = Thing("Table", true);
            var gift = Button("Gift", new Vector2(150, 50), null, table.transform);
            var change = gift.gameObject.AddComponent<ChangeItem>();
            Set(change, "_button", gift);
            Set(change, "_newItemPrefab", newPrefab);
            Set(change, "_soundName", "Unwrap");
            Start();
            Vector3 at = gift.transform.position;

            // One frame after the tap the gift is gone, which Unity's == against null reports for
            // a destroyed object. The opened copy stands under the table at the gift's world
            // position.
            EngineHost.Tap(gift.gameObject);
            EngineHost.Frame();
            Assert.True(gift == null);
            var opened = table.transform.Find("Opened(Clone)");
            Assert.Equal(at, opened.position);
            Assert.Equal(new[] { "Unwrap" }, Asked);
        }

        [Fact]
        public void TieRodLeansOverOnATapAndBackOnTheNext()
        {
            var rod = Thing("Rod", true).transform;
            var lever = Button("Lever", new Vector2(0, -300));
            var tie = lever.gameObject.AddComponent<TieRod>();
            Set(tie, "_target", rod);
            Set(tie, "_sound", "Creak");
            Start();

            EngineHost.Tap(lever.gameObject);
            EngineHost.Seconds(0.3f);
            // The rod's Euler z reads 315, 45 short of a full turn, within 0.3 s. The next tap
            // brings it back to 0, with Creak asked each time.
            Assert.Equal(315f, rod.eulerAngles.z, 1);
            EngineHost.Tap(lever.gameObject);
            EngineHost.Seconds(0.3f);
            Assert.Equal(0f, rod.eulerAngles.z, 1);
            Assert.Equal(new[] { "Creak", "Creak" }, Asked);
        }

        [Fact]
        public void Level17DoorSwapsItsOpenAndClosedLooksAndRunsItsInteract()
        {
            var closed = Thing("Closed", true);
            var open = Thing("Open", false);
            var wall = Thing("Wall", true).AddComponent<BoxCollider2D>();
            var light = Thing("Light", false);
            var lightOn = Switch(Step<SetActiveInteract>("LightOn"), light, true);
            var doorGo = Thing("Door", true);
            doorGo.AddComponent<Image>();
            doorGo.AddComponent<Button>();
            var door = doorGo.AddComponent<OpenDoor>();
            // OpenDoor's fields are public and set directly. Only its interact is private and goes
            // through Set.
            door._close = closed;
            door._open = open;
            door._coll = wall;
            door._audioO = "Creak";
            door._audioC = "Slam";
            Set(door, "_interact", lightOn);
            Start();

            // The first tap opens: open look on, closed look off, wall collider off, and within
            // three frames the interact has lit the light. The second tap closes and re-enables
            // the wall with no frame run, and the sounds are Creak then Slam.
            EngineHost.Tap(doorGo);
            EngineHost.Frames(3);
            Assert.True(open.activeSelf && !closed.activeSelf && !wall.enabled);
            Assert.True(light.activeSelf);
            EngineHost.Tap(doorGo);
            Assert.True(closed.activeSelf && !open.activeSelf && wall.enabled);
            Assert.Equal(new[] { "Creak", "Slam" }, Asked);
        }
    }
}
