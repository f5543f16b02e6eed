using System.Collections.Generic;
using System.Linq;
using HotFix.Common;
using HotFix.Room2;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CharacterController = HotFix.Common.CharacterController;

namespace Game.Tests
{
    // Issue 9: the newer rooms' items that work on their people (machines, beds, pools, gifts...), each by its own rule.
    public class RoomItemTests : RoomTest
    {
        static Vector2 At(CharacterController person, string holder)
        {
            return EngineHost.ScreenPoint(person.transform.Find("AdultHolders(Clone)/" + holder).gameObject);
        }

        [Fact]
        public void TheDefibrillatorShocksAPersonWearingBothPadsUntilAPadIsTakenOff()
        {
            DragArea2D floor = null;
            Defibrillators machine = null;
            DragItem2D left = null, right = null;
            InteractButton button = null;
            RectTransform signal = null;
            Sound("defibrilator");
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                machine = Make<Defibrillators>("Defibrillator", c);
                machine.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(-700, 0);
                left = Item("LeftPad", floor.transform, new Vector2(-800, 0), LeftChest);
                right = Item("RightPad", floor.transform, new Vector2(-600, 0), RightChest);
                button = Make<InteractButton>("Button", machine.transform);
                signal = Rect("Signal", machine.transform, new Vector2(-100, 0), new Vector2(10, 10));
                Set(machine, "_leftElectrode", left.gameObject.AddComponent<Ventilator>());
                Set(machine, "_rightElectrode", right.gameObject.AddComponent<Ventilator>());
                Set(machine, "_button", button);
                Set(machine, "_signal", signal);
                Set(machine, "_signalStartPositionX", -100f);
                Set(machine, "_signalMovePositionX", 100f);
                Set(machine, "_ElectricShockVisualPrefab", EngineHost.Prefab("ElectricShock", null, typeof(RectTransform)));
            });
            var person = PersonOnFloor(room, floor);
            var body = person.transform.Find("Anim").GetComponent<CanvasGroup>();

            DragTo(left.gameObject, At(person, "LeftChest"));
            EngineHost.Tap(button.gameObject);
            Assert.Null(person.transform.Find("ElectricShock(Clone)"));
            DragTo(right.gameObject, At(person, "RightChest"));
            EngineHost.Tap(button.gameObject);
            EngineHost.Seconds(0.5f);
            var shock = person.transform.Find("ElectricShock(Clone)");
            Assert.True(shock.gameObject.activeSelf);
            Assert.Equal(0f, body.alpha);
            Assert.True(signal.anchoredPosition.x > -100f);
            Assert.Contains(EngineHost.Played, p => p.clip == "defibrilator");

            DragTo(right.gameObject, new Vector2(300, 500));
            Assert.False(shock.gameObject.activeSelf);
            Assert.Equal(1f, body.alpha);
            Assert.Equal(-100f, signal.anchoredPosition.x);
            Assert.Empty(EngineHost.Errors);
        }
    
        static GameObject[] Lights(Transform parent)
        {
            return new[] { "NoItem", "Safe", "Unsafe" }.Select(n => Rect(n, parent, Vector2.zero, new Vector2(20, 20)).gameObject).ToArray();
        }

        // A knife: a room item whose safety tag (on its hover part) says it must not pass the checks.
        static DragItem2D Knife(Transform parent, Vector2 pos, params int[] layers)
        {
            var knife = Item("Knife", parent, pos, layers);
            HoverPart(knife.transform, new Vector2(40, 40), 1, 2).gameObject.AddComponent<MainApp.SafeTag>().IsSafe = false;
            return knife;
        }

        [Fact]
        public void TheSecurityGateScansAPersonAndRingsForAKnifeInTheirHand()
        {
            DragArea2D floor = null;
            DragItem2D knife = null;
            GameObject[] lights = null;
            AttachArea2D inside = null;
            Sound("safe", "alarm");
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                knife = Knife(floor.transform, new Vector2(-600, 0), Hand);
                var gate = Make<MainApp.SecurityGate>("SecurityGate", c);
                Rect("Frame", gate.transform, Vector2.zero, Vector2.zero);
                gate.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                inside = Area("Inside", gate.transform, Vector2.zero, new Vector2(200, 400), Stand);
                Set(gate, "_attachArea", inside);
                Set(gate, "_horizontalLaser", Rect("HLaser", gate.transform, Vector2.zero, new Vector2(10, 400)));
                Set(gate, "_verticalLaser", Rect("VLaser", gate.transform, Vector2.zero, new Vector2(200, 10)));
                Set(gate, "_alertLights", (lights = Lights(gate.transform)).ToList());
                Set(gate, "_safeSound", "safe");
                Set(gate, "_unsafeSound", "alarm");
                Set(gate, "_laserDuration", 0.4f);
            });
            var person = PersonOnFloor(room, floor);
            DragTo(knife.gameObject, At(person, "RightHand"));

            DragTo(person.gameObject, inside.transform.position);
            Assert.Equal(inside.transform.Find("Point"), person.transform.parent);
            EngineHost.Seconds(0.5f);
            Assert.True(lights[0].activeSelf);
            EngineHost.Seconds(0.4f);
            Assert.True(lights[2].activeSelf);
            Assert.False(lights[1].activeSelf);
            Assert.Contains(EngineHost.Played, p => p.clip == "alarm");

            DragTo(person.gameObject, new Vector2(300, 500));
            Assert.True(lights[0].activeSelf);
            Assert.False(lights[2].activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheConveyorCarriesASuitcaseWithAKnifeIntoTheXRayWhichFlagsIt()
        {
            const int InSuitcase = 4;
            DragArea2D floor = null;
            DragItem2D knife = null, suitcase = null;
            MainApp.ConveyorBelt belt = null;
            DragArea2D beltTop = null;
            GameObject[] lights = null;
            GameObject safe = null, unsafeSignal = null;
            InteractButton right = null, stop = null;
            Sound("belt", "safe", "alarm");
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                knife = Knife(floor.transform, new Vector2(-800, 0), InSuitcase);
                suitcase = Item("Suitcase", floor.transform, new Vector2(-600, 0));
                suitcase.RectTransform.sizeDelta = new Vector2(200, 120);
                var bag = suitcase.gameObject.AddComponent<MainApp.Suitcase>();
                var tag = HoverPart(suitcase.transform, new Vector2(60, 60), 1, 2).gameObject.AddComponent<MainApp.SafeTag>();
                tag.IsSafe = true;
                Set(bag, "_safeTag", tag);
                Set(bag, "_attachArea", Area("Inside", suitcase.transform, Vector2.zero, new Vector2(80, 80), InSuitcase, 5));
                Set(bag, "_horizontalLayout", Rect("Open", suitcase.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(bag, "_verticalLayout", Rect("Closed", suitcase.transform, Vector2.zero, Vector2.zero).gameObject);

                belt = Make<MainApp.ConveyorBelt>("ConveyorBelt", c);
                belt.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
                var scroller = Make<ImageScroller>("Rollers", belt.transform);
                Set(scroller, "_images", new List<Image> { Make<Image>("Roller0", scroller.transform), Make<Image>("Roller1", scroller.transform) });
                Set(scroller, "_leftBorder", -1000f);
                Set(scroller, "_rightBorder", 1000f);
                var top = Rect("Top", belt.transform, new Vector2(0, 0), new Vector2(1000, 100));
                top.gameObject.AddComponent<BoxCollider2D>().size = top.sizeDelta;
                top.GetComponent<BoxCollider2D>().isTrigger = true;
                beltTop = top.gameObject.AddComponent<DragArea2D>();
                Set(beltTop, "_colliderLayer", new List<int> { 1 });
                Set(belt, "_imageScroller", scroller);
                Set(belt, "_hoverArea2D", HoverZone("OnBelt", belt.transform, new Vector2(0, 150), new Vector2(1000, 300), 1));
                Set(belt, "_dragArea2D", beltTop);
                Set(belt, "_rightButton", right = Make<InteractButton>("Right", belt.transform));
                Set(belt, "_stopButton", stop = Make<InteractButton>("Stop", belt.transform));
                Set(belt, "_speed", 600f);
                Set(belt, "_sound", "belt");

                var xray = Make<MainApp.BaggageSecurityInspectionMachine>("XRay", c);
                xray.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                Set(xray, "_raycastChecker", HoverZone("Scanner", xray.transform, new Vector2(0, 150), new Vector2(150, 300), 2));
                Set(xray, "_alertLights", (lights = Lights(xray.transform)).ToList());
                Set(xray, "_safeSignal", safe = Rect("SafeSignal", xray.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(xray, "_unsafeSignal", unsafeSignal = Rect("UnsafeSignal", xray.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(xray, "_safeSound", "safe");
                Set(xray, "_unsafeSound", "alarm");
                Set(xray, "_conveyorBelt", belt);
            });
            right.transform.localPosition = new Vector3(0, -300, 0);
            stop.transform.localPosition = new Vector3(150, -300, 0);

            DragTo(knife.gameObject, EngineHost.ScreenPoint(suitcase.gameObject));
            Assert.Equal(suitcase.transform.Find("Inside/Point"), knife.transform.parent);
            EngineHost.Drag((Vector2)suitcase.transform.position + new Vector2(80, 0), (Vector2)beltTop.transform.position + new Vector2(-400, 150), 8);
            Assert.True(EngineHost.Until(() => suitcase.transform.parent == beltTop.transform, 2f));
            Assert.True(lights[0].activeSelf);

            EngineHost.Tap(right.gameObject);
            Assert.True(EngineHost.Until(() => unsafeSignal.activeSelf, 3f));
            Assert.True(suitcase.transform.position.x > 1400f);
            Assert.True(lights[2].activeSelf);
            Assert.False(safe.activeSelf);
            EngineHost.Tap(stop.gameObject);
            float x = suitcase.transform.position.x;
            EngineHost.Frames(10);
            Assert.Equal(x, suitcase.transform.position.x);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
