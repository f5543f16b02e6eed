/*
 * Runs each machine and item of the newer rooms in a scripted room and checks what it does to the
 * people, items and visuals wired into it. Each test builds its room with BuildRoom, creating
 * objects and filling their named fields with Set. It then moves people and items with DragTo or
 * taps buttons through EngineHost, advances simulated time with Seconds, Frames or Until, and
 * asserts on parents, active flags, positions, colours and played clips. Each test ends by
 * asserting that EngineHost.Errors is empty, so a recorded error fails it even when the visible
 * checks pass. Small static helpers build the repeated parts: a holder's screen point, alert
 * lights, a knife, a state button and a gift toy.
 */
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
    // The newer rooms' items that work on their people (machines, beds, pools, gifts...), each by its own rule.
    public class RoomItemTests : RoomTest
    {
        /// <summary>
        /// Finds the named holder under the person's "Holders(Clone)" child and returns its screen
        /// point, so drags land on a hand, chest, mouth or head spot. If the holder name is wrong,
        /// Find returns null and reading .gameObject throws.
        /// </summary>
        static Vector2 At(CharacterController person, string holder)
        {
            return EngineHost.ScreenPoint(person.transform.Find("Holders(Clone)/" + holder).gameObject);
        }

        /// <summary>
        /// A shock needs both pads: the first tap, with only the left pad placed, must leave no
        /// ElectricShock clone on the person. After the second pad and tap, half a second is enough
        /// for the shock visual to show, the body's alpha to reach 0 and the signal to leave its
        /// start x. Lifting one pad must undo all three with no time passing.
        /// </summary>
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
                // The machine is placed at x -700, midway between the pads at -800 and -600.
                machine.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(-700, 0);
                left = Item("LeftPad", floor.transform, new Vector2(-800, 0), LeftChest);
                right = Item("RightPad", floor.transform, new Vector2(-600, 0), RightChest);
                button = Button("Button", machine.transform, Vector2.zero);
                signal = Rect("Signal", machine.transform, new Vector2(-100, 0), new Vector2(10, 10));
                // The electrode fields take Ventilator components added to each pad object, one
                // per pad, while the test keeps dragging the pads' DragItem2D.
                Set(machine, "_leftElectrode", left.gameObject.AddComponent<Ventilator>());
                Set(machine, "_rightElectrode", right.gameObject.AddComponent<Ventilator>());
                Set(machine, "_button", button);
                Set(machine, "_signal", signal);
                // These two values match the signal's own start at x -100. The later asserts
                // expect it past -100 during a shock and back at exactly -100 after a pad is
                // removed.
                Set(machine, "_signalStartPositionX", -100f);
                Set(machine, "_signalMovePositionX", 100f);
                // The shock visual is a bare prefab with a RectTransform. The test only looks for
                // its clone, "ElectricShock(Clone)", directly under the person.
                Set(machine, "_ElectricShockVisualPrefab", EngineHost.Prefab("ElectricShock", null, typeof(RectTransform)));
            });
            var person = PersonOnFloor(room, floor);
            // The body's visibility is read from the Anim child's CanvasGroup, whose alpha goes to
            // 0 while the shock shows.
            var body = person.transform.Find("Anim").GetComponent<CanvasGroup>();

            // Only the left pad is on the chest here, so the tap that follows must not produce a
            // shock.
            DragTo(left.gameObject, At(person, "LeftChest"));
            EngineHost.Tap(button.gameObject);
            Assert.Null(person.transform.Find("ElectricShock(Clone)"));
            DragTo(right.gameObject, At(person, "RightChest"));
            EngineHost.Tap(button.gameObject);
            // Half a second lets the shock start and the signal move before the three checks read
            // them.
            EngineHost.Seconds(0.5f);
            var shock = person.transform.Find("ElectricShock(Clone)");
            Assert.True(shock.gameObject.activeSelf);
            Assert.Equal(0f, body.alpha);
            Assert.True(signal.anchoredPosition.x > -100f);
            Assert.Contains(EngineHost.Played, p => p.clip == "defibrilator");

            // Dropping the right pad at an empty point away from the person breaks the pair. The
            // checks after it advance no time, so the reset is expected within this drag.
            DragTo(right.gameObject, new Vector2(300, 500));
            Assert.False(shock.gameObject.activeSelf);
            Assert.Equal(1f, body.alpha);
            Assert.Equal(-100f, signal.anchoredPosition.x);
            Assert.Empty(EngineHost.Errors);
        }
    
        /// <summary>
        /// Builds the three alert lights in a fixed order: index 0 "NoItem", 1 "Safe", 2 "Unsafe".
        /// Tests index the returned array by that order, so reordering the names changes what each
        /// assert checks.
        /// </summary>
        static GameObject[] Lights(Transform parent)
        {
            return new[] { "NoItem", "Safe", "Unsafe" }.Select(n => Rect(n, parent, Vector2.zero, new Vector2(20, 20)).gameObject).ToArray();
        }

        // A knife: a room item whose safety tag (on its hover part) says it must not pass the checks.
        static DragItem2D Knife(Transform parent, Vector2 pos, params int[] layers)
        {
            // The knife is a plain room item on the given layers. What makes it a knife for the
            // scanners is the tag added next.
            var knife = Item("Knife", parent, pos, layers);
            // The SafeTag goes on a 40×40 hover part rather than on the knife's root. Its IsSafe
            // false is what the gate and X-ray tests expect to set off their unsafe light.
            HoverPart(knife.transform, new Vector2(40, 40), 1, 2).gameObject.AddComponent<MainApp.SafeTag>().IsSafe = false;
            return knife;
        }

        /// <summary>
        /// The knife goes into the person's right hand first, then the person is dragged into the
        /// gate, which parents them to the Inside area's Point. With a 0.4 s laser, the NoItem
        /// light still shows at 0.5 s. By 0.9 s the Unsafe light is on, the Safe light is off and
        /// the alarm has played. Pulling the person out puts the lights back to NoItem.
        /// </summary>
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
                // The gate sits at x 500, to the right of the floor's start positions.
                gate.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                // The Inside area takes the Stand layer, the layer the person is dropped onto.
                inside = Area("Inside", gate.transform, Vector2.zero, new Vector2(200, 400), Stand);
                Set(gate, "_attachArea", inside);
                Set(gate, "_horizontalLaser", Rect("HLaser", gate.transform, Vector2.zero, new Vector2(10, 400)));
                Set(gate, "_verticalLaser", Rect("VLaser", gate.transform, Vector2.zero, new Vector2(200, 10)));
                // The same array is kept in lights so the asserts can read the gate's lights by
                // index.
                Set(gate, "_alertLights", (lights = Lights(gate.transform)).ToList());
                Set(gate, "_safeSound", "safe");
                Set(gate, "_unsafeSound", "alarm");
                // The laser duration sets the scan time. The test waits 0.5 s and then 0.4 s more,
                // so the result is read at 0.9 s, past 0.4 s.
                Set(gate, "_laserDuration", 0.4f);
            });
            var person = PersonOnFloor(room, floor);
            // With the knife in the right hand, it travels with the person into the gate.
            DragTo(knife.gameObject, At(person, "RightHand"));

            DragTo(person.gameObject, inside.transform.position);
            // Landing in the gate means being parented to the area's "Point" child, not to the
            // area itself.
            Assert.Equal(inside.transform.Find("Point"), person.transform.parent);
            EngineHost.Seconds(0.5f);
            Assert.True(lights[0].activeSelf);
            EngineHost.Seconds(0.4f);
            Assert.True(lights[2].activeSelf);
            Assert.False(lights[1].activeSelf);
            Assert.Contains(EngineHost.Played, p => p.clip == "alarm");

            // An empty screen point away from the gate ends the scan without advancing time.
            DragTo(person.gameObject, new Vector2(300, 500));
            Assert.True(lights[0].activeSelf);
            Assert.False(lights[2].activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// The knife is dropped into a suitcase whose own tag is safe. The suitcase goes onto the
        /// belt, and moving the belt right carries it under the X-ray, which must raise the unsafe
        /// signal and light. The stop button must then hold the suitcase still.
        /// </summary>
        [Fact]
        public void TheConveyorCarriesASuitcaseWithAKnifeIntoTheXRayWhichFlagsIt()
        {
            // Layer 4 is shared by the knife and the suitcase's inside area, which is what lets
            // the knife be stored there.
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
                // The suitcase is made 200×120 so that a press 80 units right of its centre still
                // lands on it.
                suitcase.RectTransform.sizeDelta = new Vector2(200, 120);
                var bag = suitcase.gameObject.AddComponent<MainApp.Suitcase>();
                var tag = HoverPart(suitcase.transform, new Vector2(60, 60), 1, 2).gameObject.AddComponent<MainApp.SafeTag>();
                // The suitcase's own tag is safe, so an unsafe result can only come from the knife
                // inside it.
                tag.IsSafe = true;
                Set(bag, "_safeTag", tag);
                // The inside area accepts layers 4 (the knife's) and 5.
                Set(bag, "_attachArea", Area("Inside", suitcase.transform, Vector2.zero, new Vector2(80, 80), InSuitcase, 5));
                Set(bag, "_horizontalLayout", Rect("Open", suitcase.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(bag, "_verticalLayout", Rect("Closed", suitcase.transform, Vector2.zero, Vector2.zero).gameObject);

                belt = Make<MainApp.ConveyorBelt>("ConveyorBelt", c);
                belt.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(200, 0);
                var scroller = Make<ImageScroller>("Rollers", belt.transform);
                // Two roller images are scrolled between the borders -1000 and 1000.
                Set(scroller, "_images", new List<Image> { Make<Image>("Roller0", scroller.transform), Make<Image>("Roller1", scroller.transform) });
                Set(scroller, "_leftBorder", -1000f);
                Set(scroller, "_rightBorder", 1000f);
                // The belt top is a trigger drop area on collider layer 1. Dropped items end up
                // parented to it, which the Until check below waits for.
                var top = Rect("Top", belt.transform, new Vector2(0, 0), new Vector2(1000, 100));
                top.gameObject.AddComponent<BoxCollider2D>().size = top.sizeDelta;
                top.GetComponent<BoxCollider2D>().isTrigger = true;
                beltTop = top.gameObject.AddComponent<DragArea2D>();
                Set(beltTop, "_colliderLayer", new List<int> { 1 });
                Set(belt, "_imageScroller", scroller);
                // The hover zone sits 150 above the belt on layer 1, 1000×300. The suitcase is
                // dropped 150 above the belt top so that it falls into this zone.
                Set(belt, "_hoverArea2D", HoverZone("OnBelt", belt.transform, new Vector2(0, 150), new Vector2(1000, 300), 1));
                Set(belt, "_dragArea2D", beltTop);
                Set(belt, "_rightButton", right = Button("Right", belt.transform, new Vector2(0, -300)));
                Set(belt, "_stopButton", stop = Button("Stop", belt.transform, new Vector2(150, -300)));
                // A speed of 600 sets how fast the belt carries its load.
                Set(belt, "_speed", 600f);
                Set(belt, "_sound", "belt");

                var xray = Make<MainApp.BaggageSecurityInspectionMachine>("XRay", c);
                xray.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                // The X-ray checks through a 150×300 hover zone on layer 2, the same layer the
                // knife's hover part was given.
                Set(xray, "_raycastChecker", HoverZone("Scanner", xray.transform, new Vector2(0, 150), new Vector2(150, 300), 2));
                Set(xray, "_alertLights", (lights = Lights(xray.transform)).ToList());
                Set(xray, "_safeSignal", safe = Rect("SafeSignal", xray.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(xray, "_unsafeSignal", unsafeSignal = Rect("UnsafeSignal", xray.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(xray, "_safeSound", "safe");
                Set(xray, "_unsafeSound", "alarm");
                Set(xray, "_conveyorBelt", belt);
            });

            // Dropping the knife on the suitcase's centre must store it under Inside/Point.
            DragTo(knife.gameObject, EngineHost.ScreenPoint(suitcase.gameObject));
            Assert.Equal(suitcase.transform.Find("Inside/Point"), knife.transform.parent);
            // The press starts 80 right of the suitcase's centre, away from the knife now sitting
            // there. The drag runs in 8 steps to 400 left of and 150 above the belt top.
            EngineHost.Drag((Vector2)suitcase.transform.position + new Vector2(80, 0), (Vector2)beltTop.transform.position + new Vector2(-400, 150), 8);
            // Until polls for up to 2 s, since the suitcase may need frames to settle onto the
            // belt top.
            Assert.True(EngineHost.Until(() => suitcase.transform.parent == beltTop.transform, 2f));
            // Before anything moves, the X-ray shows its NoItem light.
            Assert.True(lights[0].activeSelf);

            EngineHost.Tap(right.gameObject);
            // Up to 3 s is allowed for the suitcase to reach the scanner. By then it must be past
            // world x 1400.
            Assert.True(EngineHost.Until(() => unsafeSignal.activeSelf, 3f));
            Assert.True(suitcase.transform.position.x > 1400f);
            Assert.True(lights[2].activeSelf);
            Assert.False(safe.activeSelf);
            // After stop, the suitcase's x must stay the same over 10 frames.
            EngineHost.Tap(stop.gameObject);
            float x = suitcase.transform.position.x;
            EngineHost.Frames(10);
            Assert.Equal(x, suitcase.transform.position.x);
            Assert.Empty(EngineHost.Errors);
        }
    
        /// <summary>
        /// Dropping a person above the pool must end with them parented to it, with their Water
        /// child shown in the pool's colour. A splash clone and sound must appear, and the body
        /// must bob up over a second. Taking them out hides the water again.
        /// </summary>
        [Fact]
        public void APersonDroppedInThePoolFloatsInItsColouredWaterAndSplashes()
        {
            var blue = new Color(0.2f, 0.5f, 1f);
            DragArea2D floor = null, pool = null;
            Sound("splash");
            // The splash prefab carries a WaterWaveEffect that drives a ParticleSystem child. Only
            // the component is handed to the pool.
            var splash = EngineHost.Prefab("Splash", go =>
            {
                var ps = Rect("Drops", go.transform, Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
                Set(go.AddComponent<MAINAPP.WaterWaveEffect>(), "_waterWaveEffect", ps);
            }, typeof(RectTransform)).GetComponent<MAINAPP.WaterWaveEffect>();
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                // The pool is a 600×200 trigger rect at (500, -250). It takes collider layer 1 and
                // priority 1 as a drag area.
                var rt = Rect("Pool", c, new Vector2(500, -250), new Vector2(600, 200));
                rt.gameObject.AddComponent<BoxCollider2D>().size = rt.sizeDelta;
                rt.GetComponent<BoxCollider2D>().isTrigger = true;
                pool = rt.gameObject.AddComponent<DragArea2D>();
                Set(pool, "_colliderLayer", new List<int> { 1 });
                Set(pool, "_priority", 1);
                var water = rt.gameObject.AddComponent<MAINAPP.ElsaDex.Level22.Scripts.WaterArea>();
                Set(water, "_dragArea", pool);
                // The water colour given here is the one the test later expects on the person's
                // Surface image.
                Set(water, "_waterColor", blue);
                Set(water, "_waterWaveEffectPrefab", splash);
                Set(water, "_waterSoundName", "splash");
            }, go =>
            {
                // The overlay starts inactive, so the later activeSelf check shows that the pool
                // switched it on.
                var wave = Rect("Water", go.transform, new Vector2(0, 100), new Vector2(300, 60)).gameObject.AddComponent<MAINAPP.WaterWave>();
                var surface = Rect("Surface", wave.transform, Vector2.zero, new Vector2(300, 60));
                Set(wave, "_waterWaveRect", surface);
                Set(wave, "_waterWaveImage", surface.gameObject.AddComponent<Image>());
                wave.gameObject.SetActive(false);
                var floating = go.AddComponent<MAINAPP.ElsaDex.Level22.Scripts.CharacterWaterItem>();
                // The water component is wired to the person's own controller and drag item.
                Set(floating, "_characterController", go.GetComponent<CharacterController>());
                Set(floating, "_dragItem", go.GetComponent<DragItem2D>());
            });
            var person = AddPerson(room);
            var body = person.transform.Find("Anim");
            var water = person.transform.Find("Water");

            // The drop point is 250 above the pool's centre. Until allows up to 2 s for the person
            // to end under the pool.
            DragTo(person.gameObject, (Vector2)pool.transform.position + new Vector2(0, 250));
            Assert.True(EngineHost.Until(() => person.transform.parent == pool.transform, 2f));
            Assert.True(water.gameObject.activeSelf);
            Assert.Equal(blue, water.Find("Surface").GetComponent<Image>().color);
            Assert.NotNull(pool.transform.Find("Splash(Clone)"));
            Assert.Contains(EngineHost.Played, p => p.clip == "splash");
            // Floating is checked by comparing the body's local y before and after a second. The
            // body must rise more than 20 units.
            float y = body.localPosition.y;
            EngineHost.Seconds(1f);
            Assert.True(body.localPosition.y > y + 20f);

            // Dragging back onto the floor must hide the overlay.
            DragTo(person.gameObject, (Vector2)floor.transform.position + new Vector2(-400, 300));
            Assert.False(water.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// The shower, moved over a person's head, must start a bubbles effect in its foam colour
        /// under the head holder and play its spray. After its 1 s duration has passed, the effect
        /// must stop.
        /// </summary>
        [Fact]
        public void TheShowerHeldOverAPersonCoversThemInBubblesForAWhile()
        {
            DragArea2D floor = null;
            DragItem2D shower = null;
            Sound("spray");
            var foam = new Color(0.9f, 0.8f, 1f);
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                shower = Item("Shower", floor.transform, new Vector2(-600, 0), Hand);
                // The shower's hover part uses the HeadHover layer, which is what makes it react
                // over the head.
                shower.HoverItem = HoverPart(shower.transform, new Vector2(40, 40), HeadHover);
                var washer = shower.gameObject.AddComponent<MAINAPP.ElsaDex.Level40.Scripts.BodyWasher>();
                Set(washer, "_hoverItem", shower.HoverItem);
                Set(washer, "_color", foam);
                Set(washer, "_duration", 1f);
                // The bubbles prefab pairs a ShowerEffectPlayer with a Particle2DUGUI it plays.
                // The test reads isPlaying and color from that particle.
                Set(washer, "_bubbleEffectPrefab", EngineHost.Prefab("Bubbles", go =>
                    Set(go.AddComponent<HotFix.Room3.ShowerEffectPlayer>(), "_particle", go.AddComponent<Particle2DUGUI>()), typeof(RectTransform))
                    .GetComponent<HotFix.Room3.ShowerEffectPlayer>());
            });
            var person = PersonOnFloor(room, floor);

            // The drag is done by hand: pointer down, eight equal moves, then up on the HeadHover
            // point. For example, move 4 is at from + (to − from) × 0.5, halfway.
            Vector2 from = EngineHost.ScreenPoint(shower.gameObject), to = At(person, "HeadHover");
            EngineHost.PointerDown(from);
            for (int i = 1; i <= 8; i++) EngineHost.PointerMove(from + (to - from) * (i / 8f));
            EngineHost.PointerUp(to);
            // The bubbles clone must be parented under the person's HeadHover holder.
            var bubbles = person.transform.Find("Holders(Clone)/HeadHover/Bubbles(Clone)").GetComponent<Particle2DUGUI>();
            Assert.True(bubbles.isPlaying);
            Assert.Equal(foam, bubbles.color);
            Assert.Contains(EngineHost.Played, p => p.clip == "spray");
            // 1.1 s is just past the 1 s duration.
            EngineHost.Seconds(1.1f);
            Assert.False(bubbles.isPlaying);
            Assert.Empty(EngineHost.Errors);
        }
    
        /// <summary>
        /// The kid is seated in the machine. The sample's hair choice is moved from 1 to 2, and the
        /// machine is run. The hood must drop to 200 with steam, the kid's hair slot must show kid
        /// hair 2, the choice must be saved, and the hood must rise back to 400.
        /// </summary>
        [Fact]
        public void ThePermMachineGivesAKidTheHairChosenOnIt()
        {
            const string level2 = "level2/level2_person_texture.unity3d", hairs = "Assets/ElsaDex/Level2/Texture/CreatePerson/hairmale/";
            // Both adult and kid textures are registered for hairs 1 and 2, so either kind of
            // person finds its art.
            foreach (var i in new[] { 1, 2 })
            {
                Art(level2, hairs + "adult/" + i + "/hair_0.png");
                Art(level2, hairs + "kid/" + i + "/hair_0.png");
            }
            Sound("perm");
            DragArea2D floor = null;
            AttachArea2D chair = null;
            InteractButton perm = null, next = null;
            RectTransform hood = null;
            MAINAPP.HairSample sample = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                var machine = Make<MainApp.PermMachine>("PermMachine", c);
                machine.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                chair = Area("Chair", machine.transform, Vector2.zero, new Vector2(200, 300), Stand);
                hood = Rect("Hood", machine.transform, new Vector2(0, 400), new Vector2(200, 100));
                sample = Make<MAINAPP.HairSample>("HairSample", machine.transform);
                // The sample's four hair images are each created as a child and given to the field
                // of the same name.
                foreach (var part in new[] { "_hair0", "_hair1", "_hairb0", "_hairb1" })
                    Set(sample, part, Rect(part, sample.transform, Vector2.zero, new Vector2(50, 50)).gameObject.AddComponent<Image>());
                Set(sample, "_roomID", RoomId);
                Set(machine, "_attachArea2D", chair);
                Set(machine, "_button", perm = Button("Perm", machine.transform, new Vector2(-300, -300)));
                Set(machine, "_leftButton", Button("Left", machine.transform, new Vector2(0, -300)));
                Set(machine, "_rightButton", next = Button("Right", machine.transform, new Vector2(300, -300)));
                Set(machine, "_machineRectTransform", hood);
                // The hood rests at y 400 and drops to 200 once someone sits in the chair. It is
                // created at y 400 to match.
                Set(machine, "_noCharacterPosition", 400f);
                Set(machine, "_hasCharacterPosition", 200f);
                Set(machine, "_effect", Make<Particle2DUGUI>("Steam", machine.transform));
                Set(machine, "_starEffect", Make<ParticleSystem>("Stars", machine.transform));
                Set(machine, "_permSound", "perm");
                Set(machine, "_hairSample", sample);
                // The machine offers hairs 1 and 2. The sample starts on 1, and one tap of the
                // right button moves it to 2.
                Set(machine, "_permHairIndex", new List<int> { 1, 2 });
            });
            // A kid is used so that the hair path picks the "kid" folder.
            var kid = PersonOnFloor(room, floor, "kid");
            Assert.Equal(1, sample.CurrentHairIndex);
            EngineHost.Tap(next.gameObject);
            Assert.Equal(2, sample.CurrentHairIndex);

            DragTo(kid.gameObject, chair.transform.position);
            Assert.Equal(chair.transform.Find("Point"), kid.transform.parent);
            EngineHost.Tap(perm.gameObject);
            // After 1 s the hood must be down at 200, within one decimal, with the steam playing.
            EngineHost.Seconds(1f);
            Assert.Equal(200f, hood.anchoredPosition.y, 1);
            Assert.True(room.Content.Find("PermMachine/Steam").GetComponent<Particle2DUGUI>().isPlaying);
            EngineHost.Seconds(2f);
            var hair = kid.SpineManager.Model.Skeleton.FindSlot("hair");
            // The hair slot's sprite must be the kid's hair 2 texture.
            Assert.Equal(hairs + "kid/2/hair_0.png", hair.Attachment.Sprite.name);
            // The test expects exactly this saved string under this key.
            Assert.Equal("hairmale-2-2", PlayerPrefs.GetString("create_model_0_61"));
            // The hood is back at 400 by 3.2 s after the tap.
            EngineHost.Seconds(0.2f);
            Assert.Equal(400f, hood.anchoredPosition.y, 1);
            Assert.Empty(EngineHost.Errors);
        }
    
        // A two-state button (StateButton) with its "tapped" and "untapped" looks.
        static MAINAPP.ElsaDex.Level36.Scripts.StateButton StateButton(string name, Transform parent, Vector2 pos, int state)
        {
            var button = Make<MAINAPP.ElsaDex.Level36.Scripts.StateButton>(name, parent);
            // The button is switched off while it is set up and on again at the end, so
            // enable-time setup runs with _states and _currentStateIndex already in place.
            button.gameObject.SetActive(false);
            var rt = button.gameObject.AddComponent<RectTransform>();
            rt.anchoredPosition = pos;
            rt.sizeDelta = new Vector2(80, 80);
            // Reading Button and Image here without adding them expects Make to have produced an
            // object that already has both.
            button.GetComponent<Button>().targetGraphic = button.GetComponent<Image>();
            // State index 0 is the "Tapped" look and 1 is "Untapped", in list order.
            Set(button, "_states", new List<GameObject> { Rect("Tapped", rt, Vector2.zero, Vector2.zero).gameObject, Rect("Untapped", rt, Vector2.zero, Vector2.zero).gameObject });
            Set(button, "_currentStateIndex", state);
            button.gameObject.SetActive(true);
            return button;
        }

        /// <summary>
        /// The person is placed in the cabin and the darker button is tapped. The button must go to
        /// state 0 and the person must be locked against dragging. Their skin red must fall during
        /// the 1 s use and settle 0.1 lower. Then the button returns to 1, the lamp goes off and
        /// dragging is restored.
        /// </summary>
        [Fact]
        public void TheTanningCabinDarkensTheSkinOfThePersonInsideWhileItShines()
        {
            DragArea2D floor = null;
            AttachArea2D inside = null;
            MAINAPP.ElsaDex.Level36.Scripts.StateButton darker = null;
            GameObject lamp = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                var cabin = Make<MAINAPP.ElsaDex.Level22.Scripts.TanningCabin>("TanningCabin", c);
                cabin.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                inside = Area("Inside", cabin.transform, Vector2.zero, new Vector2(200, 400), Stand);
                var light = Make<MAINAPP.ElsaDex.Level22.Scripts.ShinningLight>("Light", cabin.transform);
                Set(light, "_closeVisual", Rect("Off", light.transform, Vector2.zero, Vector2.zero).gameObject);
                // lamp keeps the light's "On" visual, which must be inactive once the use ends.
                Set(light, "_openVisual", lamp = Rect("On", light.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(cabin, "_shinningLight", light);
                Set(cabin, "_machineButton", Button("Door", cabin.transform, new Vector2(0, 300)));
                Set(cabin, "_setSkinWhiteButton", StateButton("Lighter", cabin.transform, new Vector2(-150, -300), 1));
                // Both skin buttons start in state 1. The test taps only the darker one.
                Set(cabin, "_setSkinBlackButton", darker = StateButton("Darker", cabin.transform, new Vector2(150, -300), 1));
                Set(cabin, "_machineCloseVisual", Rect("Closed", cabin.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(cabin, "_machineOpenVisual", Rect("Open", cabin.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(cabin, "_setSkinWhiteLightVisual", Rect("WhiteLight", cabin.transform, Vector2.zero, Vector2.zero).gameObject);
                Set(cabin, "_setSkinBlackLightVisual", Rect("BlackLight", cabin.transform, Vector2.zero, Vector2.zero).gameObject);
                // Each gradient gets its own Image and is handed to the cabin field of the same
                // name.
                foreach (var g in new[] { "_setSkinWhiteAutoColorGradient", "_setSkinBlackAutoColorGradient" })
                {
                    var gradient = Make<MAINAPP.ElsaDex.Level22.Scripts.AutoColorGradient>(g, cabin.transform);
                    Set(gradient, "_image", gradient.gameObject.AddComponent<Image>());
                    Set(cabin, g, gradient);
                }
                Set(cabin, "_characterCheckArea", inside);
                // The use lasts 1 s. The checks at 0.5 s and 1.1 s fall inside it and just past
                // it.
                Set(cabin, "_usingDuration", 1f);
            });
            var person = PersonOnFloor(room, floor);
            // The starting skin colour is the reference for both checks that follow.
            var skin = person.SpineManager.GetSkinColor();
            DragTo(person.gameObject, inside.transform.position);
            Assert.Equal(inside.transform.Find("Point"), person.transform.parent);

            EngineHost.Tap(darker.gameObject);
            // During use the darker button shows state 0, and UGUIDrag is disabled so the person
            // cannot be pulled out.
            Assert.Equal(0, darker.CurrentStateIndex);
            Assert.False(person.GetComponent<UGUIDrag>().enabled);
            EngineHost.Seconds(0.5f);
            // Halfway through, red must already be more than 0.02 lower. At 1.1 s it must be
            // exactly 0.1 lower to 3 places, so a start red of 0.80 ends at 0.70.
            Assert.True(person.SpineManager.GetSkinColor().r < skin.r - 0.02f);
            EngineHost.Seconds(0.6f);
            Assert.Equal(skin.r - 0.1f, person.SpineManager.GetSkinColor().r, 3);
            Assert.Equal(1, darker.CurrentStateIndex);
            Assert.False(lamp.activeSelf);
            Assert.True(person.GetComponent<UGUIDrag>().enabled);
            Assert.Empty(EngineHost.Errors);
        }
    
        // A toy that comes out of a gift box: a room item kept as a prefab.
        static DragItem2D GiftPrefab()
        {
            return Item("Teddy", EngineHost.Prefab("Gifts").transform, Vector2.zero, Hand);
        }

        /// <summary>
        /// Tapping the ribbon locks the box and tips its lid. It spawns the toy under GiftPoint,
        /// unable to be dragged, then destroys the box and lets the toy fall to the floor. There
        /// the toy must be draggable again at full scale.
        /// </summary>
        [Fact]
        public void TheBirthdayGiftBoxOpensAndItsToyFallsIntoTheRoom()
        {
            DragArea2D floor = null;
            DragItem2D box = null;
            InteractButton open = null;
            RectTransform cover = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                // The box sits 140 above the floor's origin, so the toy later has somewhere to
                // fall.
                box = Item("GiftBox", floor.transform, new Vector2(0, 140));
                var gift = box.gameObject.AddComponent<MainApp.GiftBox>();
                Set(gift, "_button", open = Button("Ribbon", box.transform, Vector2.zero));
                var firework = Make<Image>("Firework", box.transform);
                // The firework starts transparent, at zero scale and ignoring raycasts, so it does
                // not catch the tap meant for the ribbon button at the same spot.
                firework.raycastTarget = false;
                firework.color = new Color(1, 1, 1, 0);
                firework.transform.localScale = Vector3.zero;
                Set(gift, "_firework", firework);
                Set(gift, "_cover", cover = Rect("Cover", box.transform, new Vector2(0, 40), new Vector2(80, 20)));
                Set(gift, "_effect", Make<ParticleSystem>("Confetti", box.transform));
                Set(gift, "_gift", GiftPrefab());
                Set(gift, "_canvasGroup", box.gameObject.AddComponent<CanvasGroup>());
                // The toy appears at this point, 100 above the box's centre.
                Set(gift, "_generatePoint", Rect("GiftPoint", box.transform, new Vector2(0, 100), Vector2.zero));
                // The gift box is given its own DragItem2D so it can turn off the box's dragging.
                Set(gift, "_self", box);
            });

            EngineHost.Tap(open.gameObject);
            // Dragging is turned off as soon as the ribbon is tapped.
            Assert.False(box.Drag.enabled);
            EngineHost.Seconds(0.8f);
            // By 0.8 s the lid has turned to 45 degrees on z.
            Assert.Equal(45f, cover.localEulerAngles.z, 1);
            var toy = box.transform.Find("GiftPoint/Teddy(Clone)");
            Assert.False(toy.GetComponent<DragItem2D>().Drag.enabled);
            EngineHost.Seconds(0.8f);
            // By 1.6 s the box is destroyed. The check relies on Unity treating a destroyed object
            // as equal to null.
            Assert.True(box == null);
            // The toy, no longer under the destroyed box, must fall to the floor within 2 s and
            // there regain dragging and scale 1.
            Assert.True(EngineHost.Until(() => toy.parent == floor.transform, 2f));
            Assert.True(toy.GetComponent<DragItem2D>().Drag.enabled);
            Assert.Equal(Vector3.one, toy.localScale);
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// A box held in a person's hand is opened. In one frame the box must be gone and the hand
        /// must be empty. The toy must appear in the room's content with a sparkle and a pop sound,
        /// and then fall to the floor.
        /// </summary>
        [Fact]
        public void AGiftBoxOpenedInAPersonsHandLeavesTheHandForItsToy()
        {
            DragArea2D floor = null;
            DragItem2D box = null;
            InteractButton open = null;
            Sound("pop");
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                box = Item("GiftBox", floor.transform, new Vector2(-600, 0), Hand);
                var gift = box.gameObject.AddComponent<MAINAPP.ElsaDex.Level29.Scripts.GiftBox2>();
                Set(gift, "_GiftPrefab", GiftPrefab());
                Set(gift, "_interactButton", open = Button("Ribbon", box.transform, new Vector2(0, 30)));
                // The ribbon is a 30×30 button 30 above the box's centre, and it is tapped while
                // the box is in the hand.
                open.GetComponent<RectTransform>().sizeDelta = new Vector2(30, 30);
                // The toy's parent is the box itself.
                Set(gift, "_giftParent", box.transform);
                Set(gift, "_effectPrefab", EngineHost.Prefab("Sparkles", null, typeof(RectTransform), typeof(ParticleSystem)).GetComponent<ParticleSystem>());
                Set(gift, "_dragItem2D", box);
                Set(gift, "_soundName", "pop");
            });
            var person = PersonOnFloor(room, floor);
            var hand = person.RightHandHolder;
            DragTo(box.gameObject, At(person, "RightHand"));
            // After the drag the right hand holder must report the box as its item.
            Assert.Equal(box, hand.HolderItem);

            EngineHost.Tap(open.gameObject);
            // One frame is enough for the box to be destroyed and the hand cleared.
            EngineHost.Frame();
            Assert.True(box == null);
            Assert.False(hand.HasItem());
            Assert.Contains(EngineHost.Played, p => p.clip == "pop");
            // The toy ends directly under the room's content, not under the hand or the destroyed
            // box.
            var toy = room.Content.Find("Teddy(Clone)");
            Assert.NotNull(room.Content.Find("Sparkles(Clone)"));
            Assert.True(EngineHost.Until(() => toy.parent == floor.transform, 2f));
            Assert.Empty(EngineHost.Errors);
        }
    
        /// <summary>
        /// A person dropped on a bed must have their eye slot switched to the closed texture and
        /// their right hand collider turned off. Taking them off must restore both.
        /// </summary>
        [Fact]
        public void APersonLaidOnABedClosesTheirEyesAndHoldsNothingUntilTakenOff()
        {
            const string people = "mainapp/mainapp_person_texture.unity3d";
            // Both eye textures are registered so the slot can switch between open and closed.
            Art(people, ModelSpineManager.assetPath + "eye/adult/0.png");
            Art(people, ModelSpineManager.assetPath + "eye/adult/close.png");
            DragArea2D floor = null;
            AttachArea2D bed = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                bed = Area("Bed", c, new Vector2(500, 0), new Vector2(400, 150), Stand);
                // The Bed component is added with no fields set; the area it sits on is all it is
                // given.
                bed.gameObject.AddComponent<MAINAPP.ElsaDex.Level30.Scripts.Bed>();
            });
            var person = PersonOnFloor(room, floor);
            var eye = person.SpineManager.Model.Skeleton.FindSlot("eye");
            // The right hand's BoxCollider2D is what the bed turns off, so nothing can be put into
            // that hand while lying down.
            var hand = person.RightHandHolder.GetComponent<BoxCollider2D>();
            Assert.True(hand.enabled);

            DragTo(person.gameObject, bed.transform.position);
            Assert.Equal(bed.transform.Find("Point"), person.transform.parent);
            // Two frames are allowed for the eye and collider change after landing.
            EngineHost.Frames(2);
            Assert.Equal(ModelSpineManager.assetPath + "eye/adult/close.png", eye.Attachment.Sprite.name);
            Assert.False(hand.enabled);

            // Moving the person off must restore the hand and the open eye with no further frames.
            DragTo(person.gameObject, new Vector2(300, 600));
            Assert.True(hand.enabled);
            Assert.Equal(ModelSpineManager.assetPath + "eye/adult/0.png", eye.Attachment.Sprite.name);
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// Lying on the scanner bed turns on its light and panel. Tapping a touch point fades its
        /// mark within 0.6 s. Leaving the bed hides light and panel. Coming back shows the mark
        /// again at full alpha.
        /// </summary>
        [Fact]
        public void TheScannerBedLightsUpForAPersonLyingOnItAndItsTouchPointsFadeWhenTapped()
        {
            Sound("Crave");
            DragArea2D floor = null;
            AttachArea2D bed = null;
            GameObject light = null, panel = null;
            Image mark = null;
            InteractButton point = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                var scanner = Make<MAINAPP.ElsaDex.Level36.Scripts.NMRBed>("NMRBed", c);
                scanner.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                bed = Area("Bed", scanner.transform, Vector2.zero, new Vector2(400, 150), Stand);
                light = Rect("Light", scanner.transform, Vector2.zero, Vector2.zero).gameObject;
                panel = Rect("Panel", scanner.transform, new Vector2(0, 400), new Vector2(300, 200)).gameObject;
                // Light and panel start hidden so the checks show the bed turning them on.
                light.SetActive(false);
                panel.SetActive(false);
                var touch = Make<MAINAPP.ElsaDex.Level36.Scripts.TouchPoint>("TouchPoint", panel.transform);
                Set(touch, "_button", point = Button("Spot", touch.transform, Vector2.zero));
                mark = Make<Image>("Mark", touch.transform);
                // The mark ignores raycasts so the tap reaches the Spot button under it.
                mark.raycastTarget = false;
                Set(touch, "_image", mark);
                Set(scanner, "_characterCheckArea", bed);
                Set(scanner, "_light", light);
                Set(scanner, "_panel", panel);
                Set(scanner, "_touchPoints", new List<MAINAPP.ElsaDex.Level36.Scripts.TouchPoint> { touch });
            });
            var person = PersonOnFloor(room, floor);

            DragTo(person.gameObject, bed.transform.position);
            Assert.True(light.activeSelf);
            Assert.True(panel.activeSelf);
            EngineHost.Tap(point.gameObject);
            // 0.6 s lets the fade finish and the mark be hidden.
            EngineHost.Seconds(0.6f);
            Assert.False(mark.gameObject.activeSelf);
            Assert.Contains(EngineHost.Played, p => p.clip == "Crave");

            DragTo(person.gameObject, new Vector2(300, 600));
            Assert.False(light.activeSelf);
            Assert.False(panel.activeSelf);
            // Returning to the bed must reset the mark to shown with alpha 1, even though it was
            // faded before.
            DragTo(person.gameObject, bed.transform.position);
            Assert.True(mark.gameObject.activeSelf);
            Assert.Equal(1f, mark.color.a);
            Assert.Empty(EngineHost.Errors);
        }
    
        /// <summary>
        /// With a person on the examination bed, the show button makes the stomach screen visible.
        /// A pill put in the person's mouth spawns a copy on the screen that slides to the enter
        /// offset. The stomach then moves to its empty position with bubbles. Leaving the bed hides
        /// the screen and resets the button.
        /// </summary>
        [Fact]
        public void TheStomachScreenShowsAPillSwallowedByThePersonOnTheExaminationBed()
        {
            DragArea2D floor = null;
            AttachArea2D bed = null;
            DragItem2D pill = null;
            MAINAPP.ElsaDex.Level36.Scripts.StomachScreen screen = null;
            MAINAPP.ElsaDex.Level36.Scripts.StateButton show = null;
            RectTransform stomach = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                // The pill is on the Eat layer, the one the person's mouth holder takes.
                pill = Item("Pill", floor.transform, new Vector2(-600, 0), Eat);
                Set(pill.gameObject.AddComponent<MainApp.Level30.Scripts.Pill>(), "_dragItem", pill);
                var machine = Make<MAINAPP.ElsaDex.Level36.Scripts.GastrointestinalExaminationMachine>("Examination", c);
                machine.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                bed = Area("Bed", machine.transform, Vector2.zero, new Vector2(400, 150), Stand);
                screen = Make<MAINAPP.ElsaDex.Level36.Scripts.StomachScreen>("StomachScreen", machine.transform);
                screen.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, 500);
                Set(screen, "_effect", Make<ParticleSystem>("Bubbles", screen.transform));
                Set(screen, "_pillSpawnPoint", Rect("PillSpawn", screen.transform, new Vector2(0, 100), Vector2.zero));
                Set(screen, "_stomachImage", stomach = Rect("Stomach", screen.transform, Vector2.zero, new Vector2(100, 100)));
                // The copy slides to y -100 from its spawn point. The stomach moves between y 0
                // when full and -40 when empty.
                Set(screen, "_enterOffset", new Vector2(0, -100));
                Set(screen, "_stomachFullPosition", new Vector2(0, 0));
                Set(screen, "_stomachEmptyPosition", new Vector2(0, -40));
                // The show button starts at state 0. Being shown is marked by state 1.
                show = StateButton("ShowStomach", machine.transform, new Vector2(-300, 300), 0);
                Set(machine, "_characterCheckArea", bed);
                Set(machine, "_screenButtonValuePairs", new List<MAINAPP.ElsaDex.Level36.Scripts.GastrointestinalExaminationMachine.ScreenButtonValuePair>
                {
                    new MAINAPP.ElsaDex.Level36.Scripts.GastrointestinalExaminationMachine.ScreenButtonValuePair { Screen = screen, Button = show }
                });
            });
            var person = PersonOnFloor(room, floor);
            // The screen's visibility is read from its CanvasGroup alpha.
            var view = screen.GetComponent<CanvasGroup>();

            DragTo(person.gameObject, bed.transform.position);
            EngineHost.Tap(show.gameObject);
            Assert.Equal(1f, view.alpha);
            Assert.Equal(1, show.CurrentStateIndex);

            DragTo(pill.gameObject, At(person, "Mouth"));
            // The swallowed pill appears as a clone under the screen's PillSpawn point.
            var copy = screen.transform.Find("PillSpawn/Pill(Clone)");
            Assert.NotNull(copy);
            EngineHost.Seconds(1.6f);
            // By 1.6 s the copy is at y -100, the enter offset, within one decimal.
            Assert.Equal(-100f, ((RectTransform)copy).anchoredPosition.y, 1);
            EngineHost.Seconds(0.5f);
            // 0.5 s later the stomach is at -40, its empty position, and the bubbles play.
            Assert.Equal(-40f, stomach.anchoredPosition.y, 1);
            Assert.True(screen.transform.Find("Bubbles").GetComponent<ParticleSystem>().isPlaying);

            // Leaving the bed must hide the screen (alpha 0) and put the button back to 0.
            DragTo(person.gameObject, new Vector2(300, 600));
            Assert.Equal(0f, view.alpha);
            Assert.Equal(0, show.CurrentStateIndex);
            Assert.Empty(EngineHost.Errors);
        }
    
        /// <summary>
        /// The right button starts the belt, carrying the bag through its check points. A second
        /// tap stops it in place. A third tap runs it on to the last point, where it must stop
        /// exactly.
        /// </summary>
        [Fact]
        public void TheAirportBeltCarriesItsBagsAlongItsPointsToTheEndAndStopsWhenTappedAgain()
        {
            Sound("belt");
            DragItem2D bag = null;
            Transform[] points = null;
            InteractButton right = null;
            var room = BuildRoom(c =>
            {
                var belt = Make<MainApp.AirPlaneConveyorBelt>("BaggageBelt", c);
                belt.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(0, 200);
                var top = Rect("Top", belt.transform, Vector2.zero, new Vector2(1400, 100));
                top.gameObject.AddComponent<BoxCollider2D>().size = top.sizeDelta;
                top.GetComponent<BoxCollider2D>().isTrigger = true;
                var area = top.gameObject.AddComponent<DragArea2D>();
                Set(area, "_colliderLayer", new List<int> { 1 });
                // The bag starts at local x -500, left of the first check point at -200.
                bag = Item("Bag", top, new Vector2(-500, 0));
                // In the belt's local space the path runs 300 to the first point, about 310 up to
                // (100, 80), then 300 to (400, 80), about 910 in all.
                points = new[] { new Vector2(-200, 0), new Vector2(100, 80), new Vector2(400, 80) }
                    .Select((p, i) => (Transform)Rect("Point" + i, belt.transform, p, Vector2.zero)).ToArray();
                Set(belt, "_speed", 1200f);
                Set(belt, "_checkPoints", points);
                Set(belt, "_dragArea2Ds", new[] { area });
                Set(belt, "_leftButton", Button("Left", belt.transform, new Vector2(-100, -300)));
                Set(belt, "_rightButton", right = Button("Right", belt.transform, new Vector2(100, -300)));
                Set(belt, "_moveSound", "belt");
            });

            EngineHost.Tap(right.gameObject);
            EngineHost.Seconds(0.4f);
            Assert.True(bag.transform.position.x > points[0].position.x);
            // After 0.4 s the bag must be past the first point and climbing toward the second.
            Assert.True(bag.transform.position.y > points[0].position.y);
            Assert.Contains(EngineHost.Played, p => p.clip == "belt");
            EngineHost.Tap(right.gameObject);
            var stopped = bag.transform.position;
            EngineHost.Seconds(0.3f);
            // While stopped, the bag's position must not change over 0.3 s.
            Assert.Equal(stopped, bag.transform.position);
            EngineHost.Tap(right.gameObject);
            EngineHost.Seconds(0.8f);
            // After resuming, 0.8 s is enough to finish the path. The bag must sit exactly on the
            // last point and not overshoot it.
            Assert.Equal(points[2].position, bag.transform.position);
            Assert.Empty(EngineHost.Errors);
        }
    
        /// <summary>
        /// A person placed on the gauge is locked against dragging. Within 0.6 s the bar drops to
        /// the top of their model, and the measure sound plays. After the wait the bar returns to
        /// its origin at 600 and dragging comes back.
        /// </summary>
        [Fact]
        public void TheHeightGaugeLowersItsBarToTheTopOfThePersonStandingOnItAndRaisesItAgain()
        {
            Sound("measure");
            DragArea2D floor = null;
            AttachArea2D spot = null;
            RectTransform bar = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                var gauge = Make<MAINAPP.ElsaDex.Level42.Scripts.HeightMeasuringInstrument>("HeightGauge", c);
                gauge.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                spot = Area("Spot", gauge.transform, Vector2.zero, new Vector2(200, 300), Stand);
                // The bar starts at local y 600, the same value given as its origin.
                bar = Rect("Bar", gauge.transform, new Vector2(0, 600), new Vector2(200, 10));
                Set(gauge, "_heightLine", bar);
                Set(gauge, "_attachArea", spot);
                Set(gauge, "_originLocalPositionY", 600f);
                // The drop takes 0.5 s, so the check at 0.6 s sees it finished.
                Set(gauge, "_measureDuration", 0.5f);
                Set(gauge, "_measureSound", "measure");
            });
            var person = PersonOnFloor(room, floor);

            DragTo(person.gameObject, spot.transform.position);
            Assert.False(person.GetComponent<UGUIDrag>().enabled);
            EngineHost.Seconds(0.6f);
            var model = (RectTransform)person.transform.Find("Anim");
            // The top of the person is the world y of their Anim rect's upper edge. The bar's
            // world y must match it to one decimal.
            float top = model.TransformPoint(new Vector3(0, model.rect.yMax, 0)).y;
            Assert.Equal(top, bar.position.y, 1);
            Assert.Contains(EngineHost.Played, p => p.clip == "measure");
            // By 3.2 s after the drop the bar is back at 600 and the person can be dragged again.
            EngineHost.Seconds(2.6f);
            Assert.Equal(600f, bar.localPosition.y, 1);
            Assert.True(person.GetComponent<UGUIDrag>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// Standing on the scale fills its text with a weight and plays its sound. Stepping off
        /// clears the text.
        /// </summary>
        [Fact]
        public void TheScaleShowsAWeightWhileSomeoneStandsOnIt()
        {
            Sound("scale");
            DragArea2D floor = null;
            AttachArea2D plate = null;
            Text display = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                var scale = Make<MainApp.Steelyard>("Scale", c);
                scale.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                plate = Area("Plate", scale.transform, Vector2.zero, new Vector2(200, 300), Stand);
                Set(scale, "_attachArea", plate);
                Set(scale, "_weightText", display = Make<Text>("Weight", scale.transform));
                display.raycastTarget = false;
                Set(scale, "_sound", "scale");
            });
            var person = PersonOnFloor(room, floor);

            DragTo(person.gameObject, plate.transform.position);
            // The weight must be one to three digits, a dot, two digits and "kg", for example
            // "45.20kg".
            Assert.Matches(@"^\d{1,3}\.\d\dkg$", display.text);
            Assert.Contains(EngineHost.Played, p => p.clip == "scale");
            DragTo(person.gameObject, new Vector2(300, 600));
            Assert.Equal("", display.text);
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// Seating a person and tapping the basin starts the water, plays the wash sound and turns
        /// the person's blink off. After about 3 s the water stops, the head hover area carries a
        /// HeadWashTag, and blinking returns.
        /// </summary>
        [Fact]
        public void TheShampooChairWashesTheHairOfThePersonSeatedInIt()
        {
            Sound("wash");
            DragArea2D floor = null;
            AttachArea2D chair = null;
            InteractButton tap = null;
            Particle2DUGUI water = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                var basin = Make<MainApp.ShampooChair>("ShampooChair", c);
                basin.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(500, 0);
                Set(basin, "_attachArea2D", chair = Area("Chair", basin.transform, Vector2.zero, new Vector2(200, 300), Stand));
                Set(basin, "_interactButton", tap = Button("Tap", basin.transform, new Vector2(0, 400)));
                Set(basin, "_waterEffect", water = Make<Particle2DUGUI>("Water", basin.transform));
                Set(basin, "_smokeEffect", Make<ParticleSystem>("Steam", basin.transform));
                Set(basin, "_washSound", "wash");
            });
            var person = PersonOnFloor(room, floor);
            // The head hover area is taken before washing, because the wash tag is expected on it.
            var head = person.GetHeadHoverArea();

            DragTo(person.gameObject, chair.transform.position);
            Assert.Equal(chair.transform.Find("Point"), person.transform.parent);
            EngineHost.Tap(tap.gameObject);
            Assert.True(water.isPlaying);
            // Blinking is off while the wash runs and on again after it.
            Assert.False(person.GetComponent<DragToolPlayer>().isBlink);
            Assert.Contains(EngineHost.Played, p => p.clip == "wash");
            EngineHost.Seconds(3.1f);
            Assert.False(water.isPlaying);
            Assert.NotNull(head.GetComponent<MainApp.HeadWashTag>());
            Assert.True(person.GetComponent<DragToolPlayer>().isBlink);
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// The dispenser puts out its sheet after 0.6 s. Throwing the sheet in the bin shows its
        /// crumpled look. 0.6 s later the sheet is destroyed, and the dispenser still reports a
        /// count of 2 with 2 tracked objects.
        /// </summary>
        [Fact]
        public void PaperFromTheDispenserThrownInTheBinCrumplesAndIsGoneFromTheDispensersCount()
        {
            // Layer 43 links the sheet's attach part to the bin's area, so only these sheets go in
            // this bin.
            const int Paper = 43;
            Sound("tissue out2");
            MAINAPP.DrawingPaper dispenser = null;
            AttachArea2D bin = null;
            var room = BuildRoom(c =>
            {
                Floor(c);
                // The dispenser's sheet (a prefab whose name holds "55"): a Drag2D item with its flat and crumpled looks under "zhi".
                var sheet = EngineHost.Prefab("Paper55", go =>
                {
                    go.AddComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
                    go.AddComponent<Image>();
                    var item = go.AddComponent<DragItem2D>();
                    // A BoxCollider2D and Rigidbody2D are read without being added, so adding
                    // DragItem2D must have brought them.
                    go.GetComponent<BoxCollider2D>().size = new Vector2(10, 10);
                    go.GetComponent<BoxCollider2D>().isTrigger = true;
                    go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                    Set(item, "_colliderLayer", new List<int> { 1 });
                    var attach = Rect("AttachItem", go.transform, Vector2.zero, new Vector2(40, 40));
                    attach.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
                    attach.GetComponent<BoxCollider2D>().isTrigger = true;
                    item.AttachItem = attach.gameObject.AddComponent<AttachItem2D>();
                    Set(item.AttachItem, "_colliderLayer", new List<int> { Paper });
                    // The attach part has an empty attach info list.
                    Set(item.AttachItem, "_attachInfos", new List<AttachItem2D.AttachInfo>());
                    var look = Rect("zhi", go.transform, Vector2.zero, new Vector2(80, 80));
                    Rect("Flat", look, Vector2.zero, new Vector2(80, 80));
                    // Flat is child 0 and Crumpled is child 1 of "zhi", hidden at first. The
                    // asserts below read them by those indexes.
                    Rect("Crumpled", look, Vector2.zero, new Vector2(80, 80)).gameObject.SetActive(false);
                });
                dispenser = Make<MAINAPP.DrawingPaper>("DrawingPaper", c);
                dispenser.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(-400, 200);
                // The dispenser's fields are public and set directly, with no Set.
                dispenser.btn1 = Make<Button>("Left", dispenser.transform);
                dispenser.btn2 = Make<Button>("Right", dispenser.transform);
                dispenser._point1 = Rect("Point1", dispenser.transform, new Vector2(-100, 0), Vector2.zero);
                dispenser._point2 = Rect("Point2", dispenser.transform, new Vector2(100, 0), Vector2.zero);
                dispenser.zhi = sheet;
                dispenser.AllObj = new List<GameObject>();
                bin = Area("Bin", c, new Vector2(500, 0), new Vector2(200, 200), Paper);
                // The bin points back to the dispenser, which is how a binned sheet reaches the
                // dispenser's count and list.
                bin.gameObject.AddComponent<Garbage_43>().drawing = dispenser;
            });
            // After 0.6 s the first sheet is expected as the first child of Point1, with the count
            // at 2.
            EngineHost.Seconds(0.6f);
            var paper = dispenser._point1.GetChild(0);
            Assert.Equal(2, dispenser.Allnumber);

            DragTo(paper.gameObject, bin.transform.position);
            // In the bin the crumpled look is shown and the flat one hidden, by child index.
            Assert.True(paper.Find("zhi").GetChild(1).gameObject.activeSelf);
            Assert.False(paper.Find("zhi").GetChild(0).gameObject.activeSelf);
            EngineHost.Seconds(0.6f);
            // By 0.6 s later the sheet is destroyed, while the dispenser's count and list both
            // still hold 2.
            Assert.True(paper == null);
            Assert.Equal(2, dispenser.Allnumber);
            Assert.Equal(2, dispenser.AllObj.Count);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
