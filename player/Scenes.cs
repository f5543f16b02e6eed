// What the game's scenes hold (Unity keeps this in scene files): objects built with their serialized fields set.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        public const string Timers = "Timers";
        public const string First = Timers;

        public static void Register()
        {
            EngineHost.RegisterScene(Timers, BuildTimers);
        }

        static Transform Node(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go.transform;
        }

        // A state button of the older rooms: Image + Button + its ClickBtn calling `function` by name when pressed.
        static GameObject PressButton<T>(string name, Transform parent, string function, Action<T> fill) where T : MonoBehaviour
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(80f, 80f);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            var press = go.AddComponent<T>();
            typeof(T).GetField("mFunctionName").SetValue(press, function);
            fill(press);
            go.SetActive(true);
            return go;
        }

        // The AppMgr object (its TimeMgr ticks every frame), room 46's cookie machine and room 32's alarm clock.
        static void BuildTimers()
        {
            MyDebug.IsDebug = DebugType.Disable;   // MyDebug's lines off: the machine prints one every frame it shakes
            new GameObject("AppMgr").AddComponent<AppMgr>();

            var machine = Node("CookieMachine", null);
            machine.localPosition = new Vector3(1000f, 700f, 0f);
            var machineStates = Node("States", machine);
            Node("Free", machineStates);
            Node("Work", machineStates, false);
            var cookies = Node("CookiePos", machine);
            for (int i = 1; i <= 3; i++) Node("Obj_15_" + i, cookies, false);
            for (int i = 1; i <= 3; i++)
            {
                var btn = Node("Btn" + i, machine);
                btn.localPosition = new Vector3(-400f + 200f * i, -200f, 0f);
                var states = Node("States", btn);
                PressButton<ClickBtnHKLevel46>("Close", states, "PressCookie", b => b.mPressSoundParams = new PressSoundParam[0]);
                Node("Open", states, false);
            }

            var clock = Node("Clock", null);
            clock.localPosition = new Vector3(400f, 700f, 0f);
            PressButton<ClickBtnHKLevel32>("Button", clock, "PressClock", b => b.mPressSoundParams = new PressSoundParamBase32[0]);
            var clockStates = Node("States", clock);
            Node("Close", clockStates);
            Node("Open", clockStates, false);
        }

        static void Say(string text) { Console.WriteLine($"[{Time.time:F2} s] {text}"); }

        // Runs the frames of the start, pressing what a player would press, and reports what happened.
        public static void Play()
        {
            EngineHost.Frame();
            var machine = GameObject.Find("CookieMachine").transform;
            var cookies = machine.Find("CookiePos");
            Say("AppMgr is up: its TimeMgr runs the timers every frame");

            EngineHost.Tap(machine.Find("Btn1/States/Close").gameObject);
            EngineHost.Until(() => machine.Find("States/Work").gameObject.activeSelf, 1f);
            float pressed = Time.time;
            Say($"cookie button 1 pressed: machine {(machine.Find("States/Work").gameObject.activeSelf ? "working" : "idle")}, " +
                $"shaking on a frame timer of {Level46Const.CreamMachineShakeSec} s");
            EngineHost.Seconds(1f);
            Say($"machine at x={machine.localPosition.x:F1} (it stands at 1000.0), {cookies.childCount - 3} cookies");
            EngineHost.Until(() => cookies.childCount > 3, 5f);
            Say($"timer fired after {Time.time - pressed:F1} s: {cookies.GetChild(3).name} baked, machine back at x={machine.localPosition.x:F1}, " +
                $"{(machine.Find("States/Free").gameObject.activeSelf ? "free" : "working")}");

            var clock = GameObject.Find("Clock").transform;
            EngineHost.Tap(clock.Find("Button").gameObject);
            EngineHost.Frames(2);
            float x0 = clock.localPosition.x;
            EngineHost.Seconds(0.5f);
            Say($"alarm clock pressed: shaking (x {x0:F1} -> {clock.localPosition.x:F1}, it stands at 400.0)");
            EngineHost.Tap(clock.Find("Button").gameObject);
            EngineHost.Frames(2);
            float x1 = clock.localPosition.x;
            EngineHost.Seconds(0.5f);
            Say($"alarm clock pressed again: its timer removed, it stays at x={x1:F1} (0.5 s later: {clock.localPosition.x:F1})");
        }
    }
}
