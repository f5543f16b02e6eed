/*
 * Drives room behaviours frame by frame through EngineHost and checks what they visibly change:
 * positions, active states, rotation, alpha and timers. Each test builds its objects in code. The
 * builders Node, PressButton and Clock add the RectTransforms, Images, Buttons and ClickBtn
 * components a scene file would hold, and EngineTest.Set fills their serialized fields by
 * reflection. Tests that use timers make an AppMgr before anything else, so its TimeMgr exists
 * before any behaviour wakes or any frame runs.
 */
using System.Collections.Generic;
using MainApp.Level30.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Behaviours driven by the frame loop through coroutines, tweens and the timers of AppMgr's TimeMgr.
    public class FoundationTests : EngineTest
    {
        /// <summary>
        /// Makes a bare RectTransform object under parent, or a scene root when parent is null. The
        /// tests pass active false for the alternate state (Open, Work, the cookie templates), so
        /// only one state of each pair starts shown.
        /// </summary>
        static Transform Node(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go.transform;
        }

        // A pressable state button of the older rooms: Image + Button + its ClickBtn, calling `function` by name.
        static GameObject PressButton<T>(string name, Transform parent, string function) where T : Component
        {
            // Starts inactive, so mFunctionName is set before the component's Awake or OnEnable
            // can run. The caller activates it once its other fields are filled.
            var go = Inactive(name, parent);
            ((RectTransform)go.AddComponent<RectTransform>()).sizeDelta = new Vector2(80f, 80f);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            var press = go.AddComponent<T>();
            // EngineTest.Set walks the type and its base classes for the field and throws
            // ArgumentException if none of them declares it.
            Set(press, "mFunctionName", function);
            return go;
        }

        // Room 32's alarm clock: a button beside the States (Close, Open) of the clock it shakes.
        static GameObject Clock(out Transform clock)
        {
            // The clock is a root at (800, 600); the shake test checks that x stays within 2 of
            // 800.
            clock = Node("Clock", null);
            clock.localPosition = new Vector3(800f, 600f, 0f);
            var button = PressButton<ClickBtnHKLevel32>("Button", clock, "PressClock");
            // An empty sound list, so the press has no press sounds to play.
            Set(button.GetComponent<ClickBtnHKLevel32>(), "mPressSoundParams", new PressSoundParamBase32[0]);
            var states = Node("States", clock);
            Node("Close", states);
            Node("Open", states, false);
            // Activated last, once the States children exist beside it, as a loaded scene would
            // have them.
            button.SetActive(true);
            return button;
        }

        [Fact]
        public void ClockOfRoom32ShakesFromItsPressUntilTheNextPress()
        {
            // AppMgr comes first so its timers exist before the button wakes.
            Make<AppMgr>("AppMgr");
            var button = Clock(out var clock);
            EngineHost.Frame();

            EngineHost.Tap(button);
            // Over ten frames after the first press, x must stay within 2 of 800, and more than
            // five distinct x values show that it really moves from frame to frame.
            var xs = new HashSet<float>();
            for (int i = 0; i < 10; i++)
            {
                EngineHost.Frame();
                xs.Add(clock.localPosition.x);
                Assert.InRange(clock.localPosition.x, 798f, 802f);
            }
            Assert.True(xs.Count > 5);
            // The press also swaps States to Open.
            Assert.True(clock.Find("States/Open").gameObject.activeSelf);

            EngineHost.Tap(button);
            // A second press stops the shake: after two settling frames, ten more must leave x
            // unchanged and States back on Close.
            EngineHost.Frames(2);
            float stopped = clock.localPosition.x;
            EngineHost.Frames(10);
            Assert.Equal(stopped, clock.localPosition.x);
            Assert.True(clock.Find("States/Close").gameObject.activeSelf);
        }

        [Fact]
        public void CookieMachineOfRoom46ShakesForItsTimeThenBakesOneCookie()
        {
            Make<AppMgr>("AppMgr");
            var machine = Node("CookieMachine", null);
            machine.localPosition = new Vector3(1000f, 700f, 0f);
            var machineStates = Node("States", machine);
            Node("Free", machineStates);
            Node("Work", machineStates, false);
            var cookies = Node("CookiePos", machine);
            // Three inactive templates Obj_15_1..3 under CookiePos; the bake is expected to add a
            // clone of Obj_15_1 as a fourth child.
            for (int i = 1; i <= 3; i++) Node("Obj_15_" + i, cookies, false);
            var buttons = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                var btn = Node("Btn" + (i + 1), machine);
                btn.localPosition = new Vector3(-200f + 200f * i, -200f, 0f);
                var states = Node("States", btn);
                // Each button is the Close child of its own States, with an inactive Open sibling
                // for the press to swap in.
                buttons[i] = PressButton<ClickBtnHKLevel46>("Close", states, "PressCookie");
                Set(buttons[i].GetComponent<ClickBtnHKLevel46>(), "mPressSoundParams", new PressSoundParam[0]);
                Node("Open", states, false);
                buttons[i].SetActive(true);
            }
            EngineHost.Frame();

            // After the first press and three frames, the machine shows Work and has left x =
            // 1000, so it is shaking.
            EngineHost.Tap(buttons[0]);
            EngineHost.Frames(3);
            Assert.True(machineStates.Find("Work").gameObject.activeSelf);
            Assert.NotEqual(1000f, machine.localPosition.x);
            // A second press during the work: 1.5 s later there is still no fourth cookie, and
            // button 2 has not switched to Open.
            EngineHost.Tap(buttons[1]);
            EngineHost.Seconds(1.5f);
            Assert.Equal(3, cookies.childCount);
            Assert.False(buttons[1].transform.parent.Find("Open").gameObject.activeSelf);

            // 0.6 s more (about 2.1 s after the first press) must give exactly one active
            // Obj_15_1(Clone), the machine back at x = 1000 on Free, and button 1 still shown.
            EngineHost.Seconds(0.6f);
            Assert.Equal(4, cookies.childCount);
            Assert.Equal("Obj_15_1(Clone)", cookies.GetChild(3).name);
            Assert.True(cookies.GetChild(3).gameObject.activeSelf);
            Assert.Equal(1000f, machine.localPosition.x);
            Assert.True(machineStates.Find("Free").gameObject.activeSelf);
            Assert.True(buttons[0].activeSelf);
            // Five more frames with x unchanged show that the shake ended with the bake.
            float x = machine.localPosition.x;
            EngineHost.Frames(5);
            Assert.Equal(x, machine.localPosition.x);
        }

        [Fact]
        public void BubblesLeftOnTheKidHideAfterTheToolsSecondsUnlessTheirTimerIsRemoved()
        {
            Make<AppMgr>("AppMgr");
            // The timer is tied to kid.transform: the later RemoveTimer call passes that transform
            // together with the timer.
            var kid = Inactive("Kid").AddComponent<DragToolPlayer>();
            var bubbles = Node("WashBubbles", kid.transform);
            var orange = Node("3", bubbles);
            var blue = Node("4", bubbles);
            // mIndependentSec of 1 s is the delay measured below: the orange bubble is still shown
            // at 0.9 s and hidden by 1.1 s.
            var shower = new HoverParam { mIndependentSec = 1f };

            shower.SetIndependentObj(orange);
            shower.Release(kid);
            EngineHost.Seconds(0.9f);
            Assert.True(orange.gameObject.activeSelf);
            EngineHost.Seconds(0.2f);
            Assert.False(orange.gameObject.activeSelf);
            // Once the timer has fired, GetTimer is null, so the next Release starts a fresh one.
            Assert.Null(shower.GetTimer());

            shower.SetIndependentObj(blue);
            shower.Release(kid);
            EngineHost.Seconds(0.5f);
            // Removing the timer halfway, at 0.5 of its 1 s, keeps the blue bubble shown even 1.5
            // s after Release.
            HKTools.RemoveTimer(kid.transform, shower.GetTimer());
            EngineHost.Seconds(1f);
            Assert.True(blue.gameObject.activeSelf);
        }

        [Fact]
        public void ShakingAnObjectAgainRestartsItsTimerSoOneRemoveStopsIt()
        {
            Make<AppMgr>("AppMgr");
            var kid = Node("Kid", null);
            kid.localPosition = new Vector3(500f, 300f, 0f);

            // Shaking the same transform again returns the same timer object, so it restarts that
            // timer rather than adding a second shake. One RemoveTimer with it then stops all
            // movement.
            var first = MyTween.DoShakeLocalX(kid, -1f);
            EngineHost.Frames(5);
            var second = MyTween.DoShakeLocalX(kid, -1f);
            Assert.Same(first, second);
            EngineHost.Frames(5);
            // While shaking, x stays within 2 of its 500 start.
            Assert.InRange(kid.localPosition.x, 498f, 502f);

            HKTools.RemoveTimer(kid, second);
            EngineHost.Frame();
            float stopped = kid.localPosition.x;
            EngineHost.Frames(10);
            Assert.Equal(stopped, kid.localPosition.x);
        }

        /// <summary>
        /// Maps eulerAngles.z from 0..360 into -180..180 (350 becomes -10), so swings to either
        /// side can be compared by absolute value.
        /// </summary>
        static float Z(Transform t) { float z = t.eulerAngles.z; return z > 180f ? z - 360f : z; }

        // The widest angle the object swings to over the next `seconds`.
        static float Swing(float seconds, Transform t)
        {
            // Runs frames until Time.time passes end and keeps the widest |Z|. The loop ends only
            // because each Frame moves Time.time forward.
            float end = Time.time + seconds, widest = 0f;
            while (Time.time < end) { EngineHost.Frame(); widest = Mathf.Max(widest, Mathf.Abs(Z(t))); }
            return widest;
        }

        [Fact]
        public void ShakeClockShakesAsItsCurveSaysSlowsAfterSixSecondsAndStopsAtTen()
        {
            // Clock sits under Alarm with an inactive Close sibling, which ShakeClock is expected
            // to show when it stops.
            var alarm = Node("Alarm", null);
            var go = Inactive("Clock", alarm);
            var shake = go.AddComponent<ShakeClock>();
            // The curve goes 0, 1, -1, 0, so with mMaxShake 30 the widest swing in the first
            // second must land between 28 and 30.5 degrees.
            shake.mCurve = new MyCurve { mCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f), new Keyframe(0.75f, -1f), new Keyframe(1f, 0f)) };
            shake.mMaxShake = 30f;
            var closed = Node("Close", alarm, false);
            go.SetActive(true);

            Assert.InRange(Swing(1f, go.transform), 28f, 30.5f);
            // After the first 1 s sample plus 7.2 s, the next sample covers about 8.2 to 9.2 s,
            // past the six-second slow-down, so the swing must drop to 10..18 degrees.
            EngineHost.Seconds(7.2f);
            Assert.InRange(Swing(1f, go.transform), 10f, 18f);
            Assert.False(closed.gameObject.activeSelf);

            // Two more seconds take the total past ten: the clock is deactivated, Close is shown,
            // the angle is back to 0 within three decimals and IsEnd is true.
            EngineHost.Seconds(2f);
            Assert.False(go.activeSelf);
            Assert.True(closed.gameObject.activeSelf);
            Assert.Equal(0f, Z(go.transform), 3);
            Assert.True(shake.IsEnd());
        }
        [Fact]
        public void ImageShineFadesDownAndBackInALoop()
        {
            // The shine's fields are set while it is inactive, so it starts with them already in
            // place.
            var go = Inactive("Light");
            var image = go.AddComponent<Image>();
            var shine = go.AddComponent<ImageShine>();
            Set(shine, "_image", image);
            Set(shine, "_minAlpha", 0.2f);
            Set(shine, "_shineDuration", 0.5f);
            go.SetActive(true);

            // Each 0.5 s is one _shineDuration: alpha reaches 0.2, then 1, then 0.2 again, so the
            // fade keeps running down and back up.
            EngineHost.Seconds(0.5f);
            Assert.Equal(0.2f, image.color.a, 2);
            EngineHost.Seconds(0.5f);
            Assert.Equal(1f, image.color.a, 2);
            EngineHost.Seconds(0.5f);
            Assert.Equal(0.2f, image.color.a, 2);
        }

        [Fact]
        public void AnimFrameColorFadeRunsItsCoroutineAndCallsBack()
        {
            var frame = Make<AnimFrame>("Frame");
            var image = Make<Image>("Target");
            bool done = false;

            // The test expects alpha about halfway (0.4 to 0.6) at 0.5 s, and 0 with the callback
            // fired by 1.1 s: a one-second fade from 1 to 0.
            frame.ColorFade(1f, 1f, 0f, image, () => done = true);
            EngineHost.Seconds(0.5f);
            Assert.InRange(image.color.a, 0.4f, 0.6f);
            Assert.False(done);
            EngineHost.Seconds(0.6f);
            Assert.Equal(0f, image.color.a, 2);
            Assert.True(done);
        }

        [Fact]
        public void AnimFrameStateShowsOneChildAtATurn()
        {
            var frame = Make<AnimFrame>("Switch");
            // Three children, state0..state2; each Play is expected to show the next child alone.
            for (int i = 0; i < 3; i++) new GameObject("state" + i).transform.SetParent(frame.transform, false);
            frame.SetAnimType(E_anim.state);

            frame.Play();
            Assert.True(frame.transform.GetChild(0).gameObject.activeSelf);
            Assert.False(frame.transform.GetChild(1).gameObject.activeSelf);
            frame.Play();
            frame.Play();
            Assert.True(frame.transform.GetChild(2).gameObject.activeSelf);
            Assert.False(frame.transform.GetChild(0).gameObject.activeSelf);
            // The fourth Play wraps back to child 0.
            frame.Play();
            Assert.True(frame.transform.GetChild(0).gameObject.activeSelf);
        }
    }
}
