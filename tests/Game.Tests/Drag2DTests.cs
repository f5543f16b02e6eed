/*
 * Tests the 2D drag framework and the room components built on it. Each test builds a fresh room
 * with Drag2DRoom.Build, adds items and areas, and fills the components' fields by name through
 * Set. It then calls Open before driving any input. Input goes through room.DragTo, Hold, MoveHeld
 * and Drop, or through EngineHost.Tap, and time moves on only through EngineHost.Frames, Seconds
 * and Until, so each assertion reads state at a known moment. Each test ends by requiring
 * EngineHost.Errors to be empty, so any error logged along the way fails it. Small static helpers
 * build the shared pieces: interacts, pictures, hover spots, particle effects, perfume prefabs and
 * buttons.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Tests.Scenes;
using HotFix.Room2;
using MainApp;
using MainApp.Level30.Scripts;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using MAINAPP.ElsaDex.Level28.Scripts;
using MAINAPP.ElsaDex.Level42.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The Drag2D framework of the newer rooms (DragItem2D, DragArea2D, AttachArea2D, HoverArea2D) and the room items built on it.
    public class Drag2DTests : EngineTest
    {
        /// <summary>
        /// Default 100 by 120 size for test items, also reused for visuals laid over an item so
        /// that they match the item's rect exactly.
        /// </summary>
        static readonly Vector2 ItemSize = new Vector2(100f, 120f);

        // A SetActiveInteract (the interact a scene wires to an area) that shows or hides `target`.
        static SetActiveInteract Shows(GameObject target, bool active, Transform parent)
        {
            // The interact is created under `parent`, normally the area or item that owns it. Its
            // name carries the target and state only so that interacts can be told apart in the
            // hierarchy.
            var interact = Make<SetActiveInteract>("Set " + target.name + " " + active, parent);
            Set(interact, "_target", target);
            Set(interact, "_active", active);
            return interact;
        }

        // A picture of the room (no raycast target), shown or hidden.
        static Image Pic(string name, Transform parent, Vector2 size, bool active = true)
        {
            var rt = Drag2DRoom.Rect(name, parent, Vector2.zero, size);
            var image = rt.gameObject.AddComponent<Image>();
            // With raycastTarget off, the picture does not catch pointer raycasts, so presses
            // reach the drag item beneath it instead of this image.
            image.raycastTarget = false;
            // SetActive runs after AddComponent, so a picture built hidden still has its Image and
            // can be shown later by the component under test.
            rt.gameObject.SetActive(active);
            return image;
        }

        /// <summary>
        /// Reads the UI y of a transform, here the XRay scanner bar. The cast throws if the
        /// transform is not a RectTransform.
        /// </summary>
        static float Y(Transform t) { return ((RectTransform)t).anchoredPosition.y; }

        /// <summary>
        /// The cup carries attach layer 2 and the tray accepts layer 2. The tray's attach point is
        /// moved 60 below its centre, so the checks prove the cup snaps to that point rather than
        /// staying at the drop position (320,10).
        /// </summary>
        [Fact]
        public void ItemDraggedIntoAnAttachAreaThatAllowsItIsAttachedAtItsPoint()
        {
            var room = Drag2DRoom.Build();
            var cup = room.Item("Cup", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, attachLayers: new[] { 2 });
            // The tray is centred at (300,0) and is 300 by 200, so it spans x 150 to 450 and y
            // -100 to 100, and the drop at (320,10) falls inside it.
            var tray = room.AttachArea("Tray", new Vector2(300f, 0f), new Vector2(300f, 200f), 2);
            var mark = Inactive("Mark", tray.transform);
            var attach = tray.GetTargetAttachInteract(2);
            attach.Interact = Shows(mark, true, tray.transform);
            // Offsetting the attach point makes a snap distinguishable from the cup simply resting
            // where it was dropped.
            attach.AttachPoint.localPosition = new Vector3(0f, -60f, 0f);
            room.Open();

            room.DragTo(cup, new Vector2(320f, 10f));
            // Two frames let the attach and its interact run before the checks; the mark being
            // shown proves the interact fired.
            EngineHost.Frames(2);

            Assert.Equal(attach.AttachPoint, cup.transform.parent);
            Assert.Equal(attach.AttachPoint.position, cup.transform.position);
            Assert.True(tray.HasAttachedItem);
            Assert.True(mark.activeSelf);
            // After 0.3 s the cup must still sit exactly on the point, so nothing moves it off
            // after attaching.
            EngineHost.Seconds(0.3f);
            Assert.Equal(attach.AttachPoint.position, cup.transform.position);
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// This is a layer mismatch: the ball carries attach layer 3 while the tray only takes
        /// layer 2, so dropping it on the tray centre must not attach it.
        /// </summary>
        [Fact]
        public void ItemAnAttachAreaRefusesFallsThroughIt()
        {
            var room = Drag2DRoom.Build();
            var ball = room.Item("Ball", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, attachLayers: new[] { 3 });
            var tray = room.AttachArea("Tray", new Vector2(300f, 0f), new Vector2(300f, 200f), 2);
            room.Open();

            room.DragTo(ball, new Vector2(300f, 0f));
            EngineHost.Seconds(0.3f);

            Assert.False(tray.HasAttachedItem);
            Assert.NotEqual(tray.GetTargetAttachInteract(2).AttachPoint, ball.transform.parent);
            // In Content space the ball must end more than 30 below the drop height of 0, which
            // shows it fell through the tray instead of stopping on it. Its body stays Dynamic
            // while falling.
            Assert.True(room.Content.InverseTransformPoint(ball.transform.position).y < -30f);
            Assert.Equal(RigidbodyType2D.Dynamic, ball.GetComponent<Rigidbody2D>().bodyType);
            Assert.Empty(EngineHost.Errors);
        }

        /// <summary>
        /// The box has no attach layers and is dropped in open space at (200,100). It must fall, be
        /// caught by the floor's DragArea2D and be reported through OnItemStopInArea.
        /// </summary>
        [Fact]
        public void ItemDroppedInTheOpenFallsAndStopsInTheFloorsDragArea()
        {
            var room = Drag2DRoom.Build();
            var box = room.Item("Box", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize);
            DragArea2D stoppedIn = null;
            room.Open();
            // The handler is subscribed after Open but before the drop, and it records the area
            // the event names.
            box.OnItemStopInArea += area => stoppedIn = area;

            room.DragTo(box, new Vector2(200f, 100f));
            // Until polls for up to 3 s for the event. The extra 1.2 s then lets the item settle,
            // so the position checks read its final rest.
            Assert.True(EngineHost.Until(() => stoppedIn != null, 3f));
            EngineHost.Seconds(1.2f);

            Assert.Equal(room.Floor, stoppedIn);
            Assert.Equal(room.Floor.transform, box.transform.parent);
            Assert.Contains(box, room.Floor.DragItems);
            Vector2 rest = room.Content.InverseTransformPoint(box.transform.position);
            // The xUnit precision argument rounds both values to that many decimals, so 1 means x
            // must round to 200.0: the box falls straight down with no sideways drift.
            Assert.Equal(200f, rest.x, 1);
            // The resting y lies within 30 below FloorTop. Once the box stops in the area its body
            // becomes Kinematic.
            Assert.InRange(rest.y, Drag2DRoom.FloorTop - 30f, Drag2DRoom.FloorTop);
            Assert.Equal(RigidbodyType2D.Kinematic, box.GetComponent<Rigidbody2D>().bodyType);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void HoverAreaReactsWhileAnItemIsHeldOverItAndStopsWhenItLeaves()
        {
            var room = Drag2DRoom.Build();
            var can = room.Item("WateringCan", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            // The plant spans x 200 to 400 and y -100 to 100 around (300,0), so holding at (300,0)
            // is inside it and (300,400) is outside.
            var plant = room.HoverArea("Plant", new Vector2(300f, 0f), new Vector2(200f, 200f));
            var glow = Inactive("Glow", plant.transform);
            // The hover entry matches the can's hover layer 4. Entering the area shows the glow
            // and leaving it hides the glow again, each checked two frames later.
            plant.AddHoverInteract(new HoverArea2D.HoverInteract { Layer = 4, EnterInteract = Shows(glow, true, plant.transform), ExitInteract = Shows(glow, false, plant.transform) });
            room.Open();

            room.Hold(can, new Vector2(300f, 0f));
            EngineHost.Frames(2);
            Assert.True(glow.activeSelf);
            room.MoveHeld(can, new Vector2(300f, 400f));
            EngineHost.Frames(2);
            Assert.False(glow.activeSelf);
            // Releases the can; only the error log is checked after this.
            room.Drop(can, new Vector2(300f, 400f));
            Assert.Empty(EngineHost.Errors);
        }
    
        [Fact]
        public void CoinSlotTakesTheCoinDownToItsAnchor()
        {
            var room = Drag2DRoom.Build();
            var coin = room.Item("Coin", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(80f, 80f), attachLayers: new[] { 5 });
            var till = room.AttachArea("CoinSlot", new Vector2(300f, 100f), new Vector2(200f, 200f), 5);
            // The anchor sits 40 left of and 250 above the slot's centre. The checks expect the
            // coin at the anchor's height but at the slot's x, so the -40 offset must not carry
            // over to x.
            var anchor = Drag2DRoom.Rect("Anchor", till.transform, new Vector2(-40f, 250f), Vector2.zero);
            var slot = till.gameObject.AddComponent<Slot>();
            Set(slot, "_anchor", (Transform)anchor);
            Set(slot, "_attachArea2D", till);
            room.Open();

            // The checks run right after DragTo with no frames advanced, so the move to the anchor
            // must complete within the drop itself.
            room.DragTo(coin, new Vector2(330f, 120f));

            Assert.Equal(anchor, coin.transform.parent);
            Assert.Equal(till.transform.position.x, coin.transform.position.x, 2);
            Assert.Equal(anchor.position.y, coin.transform.position.y, 2);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void XRayMachineScansTheAttachedItemAndOnlyThenLetsItGo()
        {
            var room = Drag2DRoom.Build();
            var bag = room.Item("Bag", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, attachLayers: new[] { 7 });
            var area = room.AttachArea("XRay", new Vector2(300f, 0f), new Vector2(300f, 300f), 7);
            // The scanner bar starts 100 below the area centre and moves between _topLimit 100 and
            // _bottomLimit -100, which are set below.
            var scanner = Drag2DRoom.Rect("Scanner", area.transform, new Vector2(0f, -100f), new Vector2(300f, 10f));
            var xray = area.gameObject.AddComponent<XRayMachine>();
            Set(xray, "_attachArea2D", area);
            Set(xray, "_scanner", scanner);
            Set(xray, "_topLimit", 100f);
            Set(xray, "_bottomLimit", -100f);
            room.Open();

            room.DragTo(bag, new Vector2(300f, 0f));
            // Drag turns off as soon as the bag attaches, so the bag is locked in place during the
            // scan.
            Assert.False(bag.Drag.enabled);
            // The checks trace this sequence: after 0.5 s the scanner is at y 100, after 1.0 s it
            // is at -100 and the bag is still locked. The drag comes back only after a further
            // 1.05 s, with the scanner left at -100.
            EngineHost.Seconds(0.5f);
            Assert.Equal(100f, Y(scanner), 0);
            EngineHost.Seconds(0.5f);
            Assert.Equal(-100f, Y(scanner), 0);
            Assert.False(bag.Drag.enabled);
            EngineHost.Seconds(1.05f);

            Assert.True(bag.Drag.enabled);
            Assert.Equal(-100f, Y(scanner), 2);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SpoonScoopsTheCakeAndFallsAway()
        {
            var room = Drag2DRoom.Build();
            var cakeItem = room.Item("Cake", new Vector2(300f, Drag2DRoom.FloorTop), new Vector2(200f, 100f));
            var whole = Pic("Whole", cakeItem.transform, new Vector2(200f, 100f));
            var eaten = Pic("Eaten", cakeItem.transform, new Vector2(200f, 100f), false);
            // The eat area is a child of the cake, 100 above its centre, with attach layer 2 to
            // match the spoon, so it moves with the cake. The spoon is later dropped at (300,
            // FloorTop + 100), which is the area's centre.
            var eatArea = Drag2DRoom.AttachArea("EatArea", cakeItem.transform, new Vector2(0f, 100f), new Vector2(200f, 200f), 2);
            var cake = cakeItem.gameObject.AddComponent<Cake>();
            Set(cake, "_attachArea2D", eatArea);
            Set(cake, "_notEatCake", whole.gameObject);
            Set(cake, "_eatCake", eaten.gameObject);
            Set(cake, "_dragItem2D", cakeItem);

            var spoonItem = room.Item("Spoon", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(40f, 160f), attachLayers: new[] { 2 });
            var empty = Pic("NoCake", spoonItem.transform, new Vector2(40f, 160f));
            var full = Pic("HasCake", spoonItem.transform, new Vector2(40f, 160f), false);
            // A zero-size tap button on the spoon. Its image is not a raycast target, so it cannot
            // take the press that starts the spoon's drag.
            var button = Drag2DRoom.Rect("Tap", spoonItem.transform, Vector2.zero, Vector2.zero).gameObject.AddComponent<InteractButton>();
            button.GetComponent<Image>().raycastTarget = false;
            button.GetComponent<Button>().targetGraphic = button.GetComponent<Image>();
            var spoon = spoonItem.gameObject.AddComponent<MainApp.Spoon>();
            Set(spoon, "_cake", cake);
            Set(spoon, "_dragItem2D", spoonItem);
            Set(spoon, "_noCakeVisual", empty.transform);
            Set(spoon, "_hasCakeVisual", full.transform);
            Set(spoon, "_interactButton", button);
            room.Open();

            // Both items lock at once. After 0.3 s the cake shows its eaten picture, the spoon
            // shows its full picture, and the spoon has let go of the eat area.
            room.DragTo(spoonItem, new Vector2(300f, Drag2DRoom.FloorTop + 100f));
            Assert.False(spoonItem.Drag.enabled);
            Assert.False(cakeItem.Drag.enabled);
            EngineHost.Seconds(0.3f);

            Assert.True(eaten.gameObject.activeSelf);
            Assert.False(whole.gameObject.activeSelf);
            Assert.True(full.gameObject.activeSelf);
            // The spoon's attach layers become exactly {100}, replacing the original {2}, so the
            // spoon cannot attach to the eat area again.
            Assert.Equal(new[] { 100 }, spoonItem.AttachItem.ColliderLayer);
            Assert.False(eatArea.HasAttachedItem);
            // The detached spoon goes back under Content with a Dynamic body, so it falls away
            // from the cake, and the drag is back on for both items.
            Assert.Equal(room.Content, spoonItem.transform.parent);
            Assert.Equal(RigidbodyType2D.Dynamic, spoonItem.GetComponent<Rigidbody2D>().bodyType);
            Assert.True(spoonItem.Drag.enabled && cakeItem.Drag.enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void PillTakenFromItsBoxAndGivenLeavesANewBoxOnTheShelf()
        {
            var room = Drag2DRoom.Build();
            // Pill prefab with attach layer 8. Its attach info fires a plain InteractBase when the
            // pill attaches on that layer.
            var pillPrefab = Drag2DRoom.PrefabItem<DragItem2D>("Pill", new Vector2(40f, 40f), attachLayers: new[] { 8 });
            var swallow = Make<InteractBase>("Swallow", pillPrefab.transform);
            pillPrefab.AttachItem.AddAttachInfo(new AttachItem2D.AttachInfo { Layer = 8, OnAttachedInteract = swallow });
            var pill = pillPrefab.gameObject.AddComponent<Pill>();
            // The box prefab and the pill prefab refer to each other: the box holds the pill
            // prefab it gives out, and the pill holds the box prefab it leaves behind.
            var boxPrefab = EngineHost.Prefab("PillBox", null, typeof(RectTransform), typeof(InteractButton));
            var box = boxPrefab.AddComponent<PillBox>();
            boxPrefab.GetComponent<Button>().targetGraphic = boxPrefab.GetComponent<Image>();
            Set(box, "_pillPrefab", pill);
            Set(box, "_button", boxPrefab.GetComponent<InteractButton>());
            Set(pill, "_pillBoxPrefab", box);
            Set(pill, "_dragItem", pillPrefab);
            var shelf = Drag2DRoom.Rect("Shelf", room.Content, new Vector2(-500f, 0f), new Vector2(300f, 100f));
            var mouth = room.AttachArea("Mouth", new Vector2(300f, 0f), new Vector2(200f, 200f), 8);
            // This instance is the only box in the scene, placed at (20,10) on the shelf. The
            // later checks compare the replacement box against this position.
            var first = Object.Instantiate(box, shelf);
            first.transform.localPosition = new Vector3(20f, 10f, 0f);
            room.Open();

            // Tapping the box gives out a pill. Within 0.6 s the box is destroyed, which Unity's
            // == null reports for a destroyed object, and a pill sits under the shelf.
            EngineHost.Tap(first.gameObject);
            EngineHost.Seconds(0.6f);
            Assert.True(first == null);
            var given = shelf.GetComponentInChildren<Pill>().GetComponent<DragItem2D>();
            // Dragging the pill into the mouth area, which takes layer 8, destroys the pill within
            // 0.4 s. A new box then appears on the shelf at the first box's local position, with
            // unit scale.
            room.DragTo(given, new Vector2(300f, 0f));
            EngineHost.Seconds(0.4f);

            Assert.True(given == null);
            var again = shelf.GetComponentInChildren<PillBox>();
            Assert.NotNull(again);
            Assert.Equal(new Vector3(20f, 10f, 0f), again.transform.localPosition);
            Assert.Equal(Vector3.one, again.transform.localScale);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void BacteriaPutBackInThePetriDishBobFromTheirPlaceAgain()
        {
            var room = Drag2DRoom.Build();
            var dish = room.AttachArea("PetriDish", new Vector2(300f, 0f), new Vector2(300f, 200f), 6);
            var point = dish.GetTargetAttachInteract(6).AttachPoint;
            // The germ starts as a child of the dish's attach point, so the dish already counts it
            // as attached at Open. It is then nudged 10 to the right.
            var germ = room.Item("Germ", Vector2.zero, new Vector2(60f, 60f), attachLayers: new[] { 6 }, parent: point);
            germ.RectTransform.anchoredPosition = new Vector2(10f, 0f);
            var bacteria = germ.gameObject.AddComponent<Bacteria>();
            Set(bacteria, "_dragItem", germ);
            // Bob offset of 30 upward with a linear ease. The later check of 14 to 17 after 0.5 s
            // sits roughly halfway along that offset.
            Set(bacteria, "_anchoredPositionOffset", new Vector2(0f, 30f));
            Set(bacteria, "_ease", DG.Tweening.Ease.Linear);
            room.Open();
            Assert.True(dish.HasAttachedItem);

            // While the germ is held it must not bob: its world position stays exactly the same
            // over 0.3 s.
            room.Hold(germ, new Vector2(-300f, 200f));
            Vector3 held = germ.transform.position;
            EngineHost.Seconds(0.3f);
            Assert.Equal(held, germ.transform.position);
            room.Drop(germ, new Vector2(-300f, 200f));
            // When the germ is put back, it reparents to the attach point and starts at a y
            // between 0 and 1. It then bobs upward from there.
            room.DragTo(germ, new Vector2(300f, 0f));

            Assert.Equal(point, germ.transform.parent);
            Assert.InRange(germ.RectTransform.anchoredPosition.y, 0f, 1f);
            EngineHost.Seconds(0.5f);
            Assert.InRange(germ.RectTransform.anchoredPosition.y, 14f, 17f);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void PharmaceuticalMachineTurnsABacteriumIntoAPillThatFalls()
        {
            var room = Drag2DRoom.Build();
            var germ = room.Item("Germ", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(60f, 60f), attachLayers: new[] { 9 });
            var bacteria = germ.gameObject.AddComponent<Bacteria>();
            Set(bacteria, "_dragItem", germ);
            Set(bacteria, "_anchoredPositionOffset", new Vector2(0f, 30f));
            var machineArea = room.AttachArea("Machine", new Vector2(300f, 0f), new Vector2(200f, 200f), 9);
            // The spout where made pills appear, 200 right of and 200 below the machine's centre.
            var spout = Drag2DRoom.Rect("Spout", room.Content, new Vector2(500f, -200f), Vector2.zero);
            var pillPrefab = Drag2DRoom.PrefabItem<DragItem2D>("Pill", new Vector2(40f, 40f));
            var machine = machineArea.gameObject.AddComponent<PharmaceuticalMachine>();
            // The machine's lists line up by index: area 0, bacterium 0, pill prefab 0 and hide
            // offset 0 belong together.
            Set(machine, "_attachAreas", new List<AttachArea2D> { machineArea });
            Set(machine, "_bacterias", new List<Bacteria> { bacteria });
            Set(machine, "_pillPrefabs", new List<DragItem2D> { pillPrefab });
            Set(machine, "_hideOffset", new List<Vector2> { new Vector2(0f, -100f) });
            Set(machine, "_pillGeneratePoint", (Transform)spout);
            Set(machine, "_machineSound", "machine");
            // The germ's starting spot in its parent, used to check that the germ comes back there
            // after processing.
            Vector2 home = germ.RectTransform.anchoredPosition;
            room.Open();

            // The germ locks and the machine sound starts at once. After 2.6 s the germ is back on
            // the floor at its home x and within 2 above its home y, and it is unlocked. By then
            // the sound has stopped and a Dynamic pill has dropped below the spout.
            room.DragTo(germ, new Vector2(300f, 0f));
            Assert.False(germ.Drag.enabled);
            Assert.Contains("machine", AudioManager.Instance.music.Values);
            EngineHost.Seconds(2.6f);

            Assert.Equal(room.Floor.transform, germ.transform.parent);
            Assert.Equal(home.x, germ.RectTransform.anchoredPosition.x, 2);
            Assert.InRange(germ.RectTransform.anchoredPosition.y, home.y, home.y + 2f);
            Assert.True(germ.Drag.enabled);
            Assert.DoesNotContain("machine", AudioManager.Instance.music.Values);
            var made = spout.GetComponentInChildren<DragItem2D>();
            Assert.NotNull(made);
            Assert.Equal(RigidbodyType2D.Dynamic, made.GetComponent<Rigidbody2D>().bodyType);
            // A local y below -1 in spout space means the pill has already started falling from
            // where it was made.
            Assert.True(made.transform.localPosition.y < -1f);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void DispenserFillsTheColaCupPutUnderIt()
        {
            var room = Drag2DRoom.Build();
            var cupItem = room.Item("ColaCup", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(80f, 120f), attachLayers: new[] { 10 });
            var drink = Pic("Drink", cupItem.transform, new Vector2(80f, 120f));
            drink.fillAmount = 0f;
            // Lid attach area on top of the cup, with layer 3. It is checked at the end to be
            // disabled once the cup is full.
            var lidArea = Drag2DRoom.AttachArea("Top", cupItem.transform, new Vector2(0f, 120f), new Vector2(80f, 40f), 3);
            var cup = cupItem.gameObject.AddComponent<ColaCup>();
            Set(cup, "_water", drink);
            Set(cup, "_attachArea2D", lidArea);
            Set(cup, "_dragItem2D", cupItem);
            // The dispenser takes attach layer 10, which is the cup's layer.
            var tap = room.AttachArea("Dispenser", new Vector2(300f, 0f), new Vector2(200f, 200f), 10);
            var stream = Pic("Stream", tap.transform, new Vector2(20f, 200f), false);
            var slot = tap.gameObject.AddComponent<ColaCupSlot>();
            Set(slot, "_attachArea2D", tap);
            Set(slot, "_waterColor", new Color(0.4f, 0.2f, 0.1f, 1f));
            Set(slot, "_water", stream.gameObject);
            Set(slot, "_sound", "pour");
            room.Open();

            // On attach, the stream shows, the cup locks and the pour sound plays. After 1.05 s
            // the cup is full and tinted to _waterColor, with attach layer 106 added and the lid
            // area off. At that point the cup is unlocked, the stream is hidden and the sound has
            // stopped.
            room.DragTo(cupItem, new Vector2(300f, 0f));
            Assert.True(stream.gameObject.activeSelf);
            Assert.False(cupItem.Drag.enabled);
            Assert.Contains("pour", AudioManager.Instance.music.Values);
            EngineHost.Seconds(1.05f);

            Assert.Equal(1f, drink.fillAmount);
            Assert.Equal(new Color(0.4f, 0.2f, 0.1f, 1f), drink.color);
            Assert.Contains(106, cupItem.AttachItem.ColliderLayer);
            Assert.False(lidArea.GetTargetAttachInteract(3).Enable);
            Assert.True(cupItem.Drag.enabled);
            Assert.False(stream.gameObject.activeSelf);
            Assert.DoesNotContain("pour", AudioManager.Instance.music.Values);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void KettleFillsTheCupItIsPutOnThenFallsAway()
        {
            var room = Drag2DRoom.Build();
            var cupItem = room.Item("Cup", new Vector2(300f, Drag2DRoom.FloorTop), new Vector2(100f, 120f), attachLayers: new[] { 12 });
            var water = Pic("Water", cupItem.transform, new Vector2(100f, 120f));
            water.fillAmount = 0f;
            // The cup's mouth sits 160 above the cup and is 200 square, so it spans y FloorTop +
            // 60 to FloorTop + 260. Dropping the kettle at FloorTop + 220 lands inside it.
            var mouth = Drag2DRoom.AttachArea("Mouth", cupItem.transform, new Vector2(0f, 160f), new Vector2(200f, 200f), 11);
            var cup = cupItem.gameObject.AddComponent<WaterCup>();
            Set(cup, "_water", water);
            Set(cup, "_attachItem2D", cupItem.AttachItem);
            var kettleItem = room.Item("Kettle", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(140f, 140f), attachLayers: new[] { 11 });
            var look = Drag2DRoom.Rect("Visual", kettleItem.transform, Vector2.zero, new Vector2(140f, 140f));
            var pour = Pic("Pour", kettleItem.transform, new Vector2(10f, 100f), false);
            var kettle = kettleItem.gameObject.AddComponent<MAINAPP.ElsaDex.Level40.Scripts.WaterKettle>();
            Set(kettle, "_dragItem", kettleItem);
            // _layer 11 matches both the kettle's attach layer and the mouth's area layer.
            Set(kettle, "_layer", 11);
            Set(kettle, "_kettleVisual", look);
            Set(kettle, "_waterVisual", pour.gameObject);
            room.Open();

            room.DragTo(kettleItem, new Vector2(300f, Drag2DRoom.FloorTop + 220f));
            Assert.False(kettleItem.Drag.enabled);
            Assert.False(cupItem.Drag.enabled);
            // At 0.5 s the visual is tilted 45 degrees, the pour picture shows and the faucet
            // sound plays. The fill finishes within the next 0.75 s.
            EngineHost.Seconds(0.5f);
            Assert.Equal(45f, look.localEulerAngles.z, 1);
            Assert.True(pour.gameObject.activeSelf);
            Assert.Contains("water faucet", AudioManager.Instance.music.Values);
            EngineHost.Seconds(0.75f);

            Assert.Equal(1f, water.fillAmount);
            Assert.Contains(106, cupItem.AttachItem.ColliderLayer);
            // After pouring, the mouth no longer accepts layer 11. The kettle is released to
            // Content with a Dynamic body, and its drag is checked only after a further 0.5 s.
            Assert.False(mouth.GetTargetAttachInteract(11).Enable);
            Assert.True(cupItem.Drag.enabled);
            Assert.Equal(0f, look.localEulerAngles.z, 1);
            Assert.False(pour.gameObject.activeSelf);
            Assert.DoesNotContain("water faucet", AudioManager.Instance.music.Values);
            Assert.False(mouth.HasAttachedItem);
            Assert.Equal(room.Content, kettleItem.transform.parent);
            Assert.Equal(RigidbodyType2D.Dynamic, kettleItem.GetComponent<Rigidbody2D>().bodyType);
            EngineHost.Seconds(0.5f);
            Assert.True(kettleItem.Drag.enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void DressHangsOnTheHangerAndLiesFoldedElsewhere()
        {
            var room = Drag2DRoom.Build();
            // The dress is built at its folded size of 120 by 60. The hanging picture is 100 by
            // 300 and starts hidden.
            var dress = room.Item("Dress", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(120f, 60f), attachLayers: new[] { 13 });
            var hanging = Pic("Hanging", dress.transform, new Vector2(100f, 300f), false);
            var folded = Pic("Folded", dress.transform, new Vector2(120f, 60f));
            var look = dress.gameObject.AddComponent<DragVisualChange>();
            Set(look, "_onDragVisual", hanging.gameObject);
            Set(look, "_onDropVisual", folded.gameObject);
            var rail = room.AttachArea("Hanger", new Vector2(300f, 300f), new Vector2(200f, 200f), 13);
            Set(rail.gameObject.AddComponent<SuspendedVisualAttachArea>(), "_attachArea2D", rail);
            room.Open();

            // Holding swaps to the hanging picture and resizes the item rect to 100 by 300.
            // Dropping swaps back to folded at 120 by 60.
            room.Hold(dress, new Vector2(-200f, Drag2DRoom.FloorTop + 20f));
            Assert.True(hanging.gameObject.activeSelf);
            Assert.Equal(new Vector2(100f, 300f), dress.RectTransform.sizeDelta);
            room.Drop(dress, new Vector2(-200f, Drag2DRoom.FloorTop + 20f));
            Assert.True(folded.gameObject.activeSelf);
            Assert.Equal(new Vector2(120f, 60f), dress.RectTransform.sizeDelta);
            // 1.1 s lets the dropped dress fall and settle before the next drag.
            EngineHost.Seconds(1.1f);
            room.DragTo(dress, new Vector2(300f, 300f));

            // On the hanger, whose area has SuspendedVisualAttachArea, the dress keeps its hanging
            // look and size even though it was dropped.
            Assert.True(rail.HasAttachedItem);
            Assert.True(hanging.gameObject.activeSelf);
            Assert.False(folded.gameObject.activeSelf);
            Assert.Equal(new Vector2(100f, 300f), dress.RectTransform.sizeDelta);
            Assert.Empty(EngineHost.Errors);
        }
    
        // A hover area reacting to hover items of `layer` (an item hovers it while held over it).
        static HoverArea2D Spot(string name, Transform parent, Vector2 pos, int layer, Vector2? size = null)
        {
            // The size defaults to 200 by 200. The HoverInteract has only its layer set, with no
            // enter or exit interacts, so any reaction comes from the hovering item's own
            // component.
            return Drag2DRoom.HoverArea(name, parent, pos, size ?? new Vector2(200f, 200f), new HoverArea2D.HoverInteract { Layer = layer });
        }

        static ParticleSystem Effect(string name, Transform parent)
        {
            // The effect is a zero-size rect under `parent`, so it follows that parent's position
            // and rotation.
            var ps = Drag2DRoom.Rect(name, parent, Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
            var main = ps.main;
            // playOnAwake is off, so isPlaying is true only after the component under test plays
            // the effect.
            main.playOnAwake = false;
            return ps;
        }

        [Fact]
        public void YellowKettleTiltsAndWatersOverThePlantAndStopsWhenTakenAway()
        {
            var room = Drag2DRoom.Build();
            var item = room.Item("YellowKettle", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            var look = Drag2DRoom.Rect("Visual", item.transform, Vector2.zero, ItemSize);
            // The water effect is a child of the tilting visual, so it turns with it.
            var spray = Effect("Water", look);
            var kettle = item.gameObject.AddComponent<YellowKettle>();
            Set(kettle, "_kettleVisual", look);
            Set(kettle, "_waterEffect", spray);
            Set(kettle, "_hoverItem2D", item.HoverItem);
            Set(kettle, "_soundName", "watering");
            Spot("Plant", room.Content, new Vector2(300f, 0f), 4);
            room.Open();

            room.Hold(item, new Vector2(300f, 0f));
            // After 0.3 s over the plant, the visual is tilted 45 degrees, the water plays and the
            // watering sound is on. 0.3 s after leaving, the tilt is back to 0 and both the water
            // and the sound have stopped.
            EngineHost.Seconds(0.3f);
            Assert.Equal(45f, look.localEulerAngles.z, 1);
            Assert.True(spray.isPlaying);
            Assert.Contains("watering", AudioManager.Instance.music.Values);
            room.MoveHeld(item, new Vector2(300f, 400f));
            EngineHost.Seconds(0.3f);

            Assert.Equal(0f, look.localEulerAngles.z, 1);
            Assert.False(spray.isPlaying);
            Assert.DoesNotContain("watering", AudioManager.Instance.music.Values);
            room.Drop(item, new Vector2(300f, 400f));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void DrumShakesWhileTheStickIsOverItAndStopsWhenItLeaves()
        {
            var room = Drag2DRoom.Build();
            var stick = room.Item("Stick", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            var spot = Spot("DrumSkin", room.Content, new Vector2(300f, 0f), 4);
            // The drum rect is a child of the spot, but the Drum component on the stick is what
            // rotates it.
            var skin = Drag2DRoom.Rect("Drum", spot.transform, Vector2.zero, new Vector2(200f, 200f));
            var drum = stick.gameObject.AddComponent<Drum>();
            Set(drum, "_hoverItem", stick.HoverItem);
            Set(drum, "_drum", skin);
            room.Open();

            room.Hold(stick, new Vector2(300f, 0f));
            EngineHost.Seconds(0.07f);
            // localEulerAngles.z reads 0 to 360. Adding 180, taking modulo 360 and subtracting 180
            // maps it to -180 to 180, so 330 becomes -30. After 0.07 s the skin must be turned
            // between -45.1 and -20 degrees.
            Assert.InRange((skin.localEulerAngles.z + 180f) % 360f - 180f, -45.1f, -20f);
            room.MoveHeld(stick, new Vector2(300f, 400f));
            EngineHost.Seconds(0.2f);

            // 0.2 s after the stick leaves, the rotation is exactly identity, so the shake ends
            // reset rather than partway through a swing.
            Assert.Equal(Quaternion.identity, skin.localRotation);
            room.Drop(stick, new Vector2(300f, 400f));
            Assert.Empty(EngineHost.Errors);
        }

        static PerfumeEffect PerfumeEffectPrefab()
        {
            // Builds a fresh prefab-state PerfumeEffect with its own ParticleSystem that does not
            // auto-play. The HairStyle and Perfume tests use it, and each call makes a new prefab.
            var prefab = EngineHost.Prefab("PerfumeEffect", null, typeof(RectTransform));
            var effect = prefab.AddComponent<PerfumeEffect>();
            var ps = prefab.AddComponent<ParticleSystem>();
            var main = ps.main;
            main.playOnAwake = false;
            Set(effect, "_particleSystem", ps);
            return effect;
        }

        [Fact]
        public void HairStyleSprayPlaysItsEffectOnTheHairEachTimeItComes()
        {
            var room = Drag2DRoom.Build();
            var spray = room.Item("Spray", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            var style = spray.gameObject.AddComponent<HairStyle>();
            Set(style, "_perfumeEffectPrefab", PerfumeEffectPrefab());
            Set(style, "_hoverItem2D", spray.HoverItem);
            var hair = Spot("Hair", room.Content, new Vector2(300f, 0f), 4);
            room.Open();

            room.Hold(spray, new Vector2(300f, 0f));
            // On Hold the effect is created under the hair spot, at the spot's position, and it is
            // already playing.
            var effect = hair.GetComponentInChildren<PerfumeEffect>();
            Assert.NotNull(effect);
            Assert.Equal(hair.transform.position, effect.transform.position);
            Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
            // Stopping the effect by hand lets the re-entry below prove that the same effect is
            // played again.
            effect.GetComponent<ParticleSystem>().Stop();
            // Leaving and then returning to (320,10), which is still inside the 200 square spot,
            // must reuse the one effect: a single PerfumeEffect remains under the hair.
            room.MoveHeld(spray, new Vector2(300f, 400f));
            room.MoveHeld(spray, new Vector2(320f, 10f));

            Assert.Single(hair.GetComponentsInChildren<PerfumeEffect>());
            Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
            room.Drop(spray, new Vector2(320f, 10f));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void PerfumeSpraysOnlyAfterASecondOverTheHair()
        {
            var room = Drag2DRoom.Build();
            var bottle = room.Item("Perfume", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            var perfume = bottle.gameObject.AddComponent<Perfume>();
            Set(perfume, "_perfumeEffectPrefab", PerfumeEffectPrefab());
            Set(perfume, "_hoverItem2D", bottle.HoverItem);
            var hair = Spot("Hair", room.Content, new Vector2(300f, 0f), 4);
            room.Open();

            room.Hold(bottle, new Vector2(300f, 0f));
            // The mist is looked up right after Hold, so the effect already exists when the bottle
            // first enters.
            var mist = hair.GetComponentInChildren<ParticleSystem>();
            // Timer trace: 0.5 s over the hair and then 1 s away gives no mist, so hover time does
            // not add up across visits. On return, 0.9 s is not enough and 1.05 s is, so spraying
            // needs about one second of continuous hover.
            EngineHost.Seconds(0.5f);
            room.MoveHeld(bottle, new Vector2(300f, 400f));
            EngineHost.Seconds(1f);
            Assert.False(mist.isPlaying);
            room.MoveHeld(bottle, new Vector2(300f, 0f));
            EngineHost.Seconds(0.9f);
            Assert.False(mist.isPlaying);
            EngineHost.Seconds(0.15f);

            Assert.True(mist.isPlaying);
            room.Drop(bottle, new Vector2(300f, 0f));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ScalpInstrumentShowsWhetherTheHeadUnderItIsWashed()
        {
            var room = Drag2DRoom.Build();
            var probe = room.Item("Probe", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            var dirty = Pic("HasScalp", probe.transform, ItemSize, false);
            var clean = Pic("NoScalp", probe.transform, ItemSize, false);
            var instrument = probe.gameObject.AddComponent<ScalpDetectionInstrument>();
            Set(instrument, "_hoverItem2D", probe.HoverItem);
            Set(instrument, "_hasScalpVisual", dirty.gameObject);
            Set(instrument, "_noScalpVisual", clean.gameObject);
            Spot("Head", room.Content, new Vector2(-100f, 0f), 4);
            // The second head differs only by HeadWashTag, so the instrument must tell the two
            // spots apart by that tag.
            Spot("WashedHead", room.Content, new Vector2(300f, 0f), 4).gameObject.AddComponent<HeadWashTag>();
            room.Open();

            // Over the plain head the has-scalp picture shows, over the tagged head the no-scalp
            // picture shows, and away from both neither shows. No frames are advanced, so each
            // switch happens within the move itself.
            room.Hold(probe, new Vector2(-100f, 0f));
            Assert.True(dirty.gameObject.activeSelf);
            Assert.False(clean.gameObject.activeSelf);
            room.MoveHeld(probe, new Vector2(300f, 0f));
            Assert.False(dirty.gameObject.activeSelf);
            Assert.True(clean.gameObject.activeSelf);
            room.MoveHeld(probe, new Vector2(300f, 400f));

            Assert.False(dirty.gameObject.activeSelf);
            Assert.False(clean.gameObject.activeSelf);
            room.Drop(probe, new Vector2(300f, 400f));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void FootToolShowsTheFootOnTheMonitorFadingWhileItWorks()
        {
            var room = Drag2DRoom.Build();
            var tool = room.Item("FootTool", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            var screen = Drag2DRoom.Rect("Monitor", room.Content, new Vector2(-300f, 300f), new Vector2(300f, 200f));
            var before = Pic("Before", screen, new Vector2(300f, 200f), false);
            var after = Pic("After", screen, new Vector2(300f, 200f), false);
            var other = Pic("Other", screen, new Vector2(300f, 200f));
            // The monitor lists three images. Only the tool's _previousImage and _nextImage appear
            // during hover; the third is hidden.
            var monitor = screen.gameObject.AddComponent<MAINAPP.ElsaDex.Level40.Scripts.FootMonitor>();
            Set(monitor, "_images", new List<Image> { before, after, other });
            Set(monitor, "_effect", Effect("Sparkle", screen));
            var foot = tool.gameObject.AddComponent<MAINAPP.ElsaDex.Level40.Scripts.FootTool>();
            Set(foot, "_hoverItem2D", tool.HoverItem);
            Set(foot, "_previousImage", before);
            Set(foot, "_nextImage", after);
            Set(foot, "_footMonitor", monitor);
            Set(foot, "_soundName", "scan");
            Spot("Foot", room.Content, new Vector2(300f, 0f), 4);
            room.Open();

            room.Hold(tool, new Vector2(300f, 0f));
            Assert.True(before.gameObject.activeSelf && after.gameObject.activeSelf);
            Assert.False(other.gameObject.activeSelf);
            Assert.Contains("scan", AudioManager.Instance.music.Values);
            // After 0.6 s the previous image has faded to an alpha of 0.7 to 0.85 while the next
            // image stays at 1.
            EngineHost.Seconds(0.6f);
            Assert.InRange(before.color.a, 0.7f, 0.85f);
            Assert.Equal(1f, after.color.a);
            // Leaving hides all three monitor images and stops the scan sound.
            room.MoveHeld(tool, new Vector2(300f, 400f));

            Assert.False(before.gameObject.activeSelf || after.gameObject.activeSelf || other.gameObject.activeSelf);
            Assert.DoesNotContain("scan", AudioManager.Instance.music.Values);
            room.Drop(tool, new Vector2(300f, 400f));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void WaterContainerFillsUnderTheTap()
        {
            var room = Drag2DRoom.Build();
            var bucket = room.Item("Bucket", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            var water = Pic("Water", bucket.transform, ItemSize, false);
            var container = bucket.gameObject.AddComponent<MAINAPP.WaterContainer>();
            Set(container, "_water", water.gameObject);
            Set(container, "_hoverItem2D", bucket.HoverItem);
            Spot("Tap", room.Content, new Vector2(300f, 0f), 4);
            room.Open();

            // Holding at (-100,0) is outside the tap spot, which spans x 200 to 400, so the water
            // stays hidden until the bucket moves over the tap.
            room.Hold(bucket, new Vector2(-100f, 0f));
            Assert.False(water.gameObject.activeSelf);
            room.MoveHeld(bucket, new Vector2(300f, 0f));

            Assert.True(water.gameObject.activeSelf);
            room.Drop(bucket, new Vector2(300f, 0f));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void JugPoursColouredWaterIntoTheCupWhileHeldOverIt()
        {
            var room = Drag2DRoom.Build();
            var cupItem = room.Item("Cup", new Vector2(300f, Drag2DRoom.FloorTop), new Vector2(100f, 120f), attachLayers: new[] { 12 });
            var water = Pic("Water", cupItem.transform, new Vector2(100f, 120f));
            water.fillAmount = 0f;
            var cup = cupItem.gameObject.AddComponent<WaterCup>();
            Set(cup, "_water", water);
            Set(cup, "_attachItem2D", cupItem.AttachItem);
            // The hover spot sits 160 above the cup and is 200 square, so holding at FloorTop +
            // 220 is over it.
            Spot("Mouth", cupItem.transform, new Vector2(0f, 160f), 4);
            var jug = room.Item("Jug", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            var pour = jug.gameObject.AddComponent<MAINAPP.ElsaDex.Level41.Scripts.AddWaterOperator>();
            Set(pour, "_hoverItem", jug.HoverItem);
            Set(pour, "_waterColor", new Color(1f, 0f, 0f, 1f));
            room.Open();

            room.Hold(jug, new Vector2(300f, Drag2DRoom.FloorTop + 220f));
            EngineHost.Seconds(1f);
            room.MoveHeld(jug, new Vector2(-300f, 300f));
            // The fill is read right after leaving. It is about half after 1 s, so roughly 0.5 per
            // second, and it must not change during the next 0.5 s away.
            float poured = water.fillAmount;
            EngineHost.Seconds(0.5f);

            Assert.InRange(poured, 0.45f, 0.55f);
            Assert.Equal(poured, water.fillAmount);
            Assert.Equal(new Color(1f, 0f, 0f, 1f), water.color);
            // The pour tints the water to _waterColor and adds layer 106 to the cup's attach
            // layers.
            Assert.Contains(106, cupItem.AttachItem.ColliderLayer);
            room.Drop(jug, new Vector2(-300f, 300f));
            Assert.Empty(EngineHost.Errors);
        }
    
        [Fact]
        public void SelfReplicatingStickerLeavesACopyInItsPlaceTheFirstTimeOnly()
        {
            var room = Drag2DRoom.Build();
            var sheet = room.DragArea("Sheet", new Vector2(-500f, -200f), new Vector2(300f, 100f), Drag2DRoom.Ground);
            // A plain item is added first, so the sticker becomes child 1 of the sheet.
            room.Item("Star", new Vector2(-550f, -250f), ItemSize, parent: sheet.transform);
            var sticker = room.Item<MainApp.Level13.Common.Interact.SelfReplicableDragItem2D>("Heart", new Vector2(-450f, -250f), ItemSize, parent: sheet.transform);
            Vector3 place = sticker.transform.localPosition;
            room.Open();

            // The first drag off the sheet leaves exactly one sticker under the sheet: a new copy
            // at the original local position and at sibling index 1.
            room.DragTo(sticker, new Vector2(200f, Drag2DRoom.FloorTop + 10f));
            var copy = sheet.GetComponentsInChildren<MainApp.Level13.Common.Interact.SelfReplicableDragItem2D>().Single();
            Assert.NotEqual(sticker, copy);
            Assert.Equal(place, copy.transform.localPosition);
            Assert.Equal(1, copy.transform.GetSiblingIndex());
            EngineHost.Seconds(1.1f);
            // After 1.1 s to settle, dragging the original again adds no further copy.
            room.DragTo(sticker, new Vector2(400f, Drag2DRoom.FloorTop + 10f));
            Assert.Single(sheet.GetComponentsInChildren<MainApp.Level13.Common.Interact.SelfReplicableDragItem2D>());
            // Dragging the copy for the first time makes a copy of its own, so three stickers
            // exist in all: the original, the copy and the copy's copy.
            room.DragTo(copy, new Vector2(0f, Drag2DRoom.FloorTop + 10f));

            Assert.Equal(3, Object.FindObjectsOfType<MainApp.Level13.Common.Interact.SelfReplicableDragItem2D>().Length);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void LiquidBottlePoursWhileItIsCarried()
        {
            var room = Drag2DRoom.Build();
            var bottle = room.Item("Bottle", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize);
            var look = Drag2DRoom.Rect("Visual", bottle.transform, Vector2.zero, ItemSize);
            var drops = Effect("Drops", look);
            var liquid = Pic("Liquid", look, new Vector2(10f, 100f), false);
            var container = bottle.gameObject.AddComponent<MAINAPP.ElsaDex.Level40.Scripts.LiquidContainer>();
            Set(container, "_visual", look);
            Set(container, "_effect", drops);
            Set(container, "_liquidVisual", liquid.gameObject);
            Set(container, "_dragItem2D", bottle);
            Set(container, "_soundName", "pour");
            room.Open();

            // The bottle is held at (0,0), away from any area, so pouring depends only on being
            // carried. After 0.25 s the visual is tilted 45 degrees, the drops and liquid show and
            // the pour sound is on.
            room.Hold(bottle, new Vector2(0f, 0f));
            EngineHost.Seconds(0.25f);
            Assert.Equal(45f, look.localEulerAngles.z, 1);
            Assert.True(drops.isPlaying);
            Assert.True(liquid.gameObject.activeSelf);
            Assert.Contains("pour", AudioManager.Instance.music.Values);
            // Dropping stops the drops, liquid and sound at once, while the tilt goes back to 0
            // over the next 0.25 s.
            room.Drop(bottle, new Vector2(0f, 0f));
            Assert.False(drops.isPlaying);
            Assert.False(liquid.gameObject.activeSelf);
            Assert.DoesNotContain("pour", AudioManager.Instance.music.Values);
            EngineHost.Seconds(0.25f);

            Assert.Equal(0f, look.localEulerAngles.z, 1);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void BathBallDissolvesInTheBathAndComesBackToItsBasket()
        {
            var room = Drag2DRoom.Build();
            // The bath spans y -500 to -300 and carries layer 7, which matches the ball's _layer.
            var bath = room.DragArea("Bath", new Vector2(300f, -400f), new Vector2(400f, 200f), Drag2DRoom.Ground, 7);
            var basket = Drag2DRoom.Rect("Basket", room.Content, new Vector2(-500f, 300f), new Vector2(200f, 100f));
            var ball = room.Item("BathBall", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(60f, 60f));
            var bathBall = ball.gameObject.AddComponent<BathBall>();
            Set(bathBall, "_image", ball.GetComponent<Image>());
            Set(bathBall, "_dragItem", ball);
            Set(bathBall, "_layer", 7);
            Set(bathBall, "_parent", (Transform)basket);
            // With _worldPositionStays false, the ball's local position in the basket is expected
            // to be exactly zero after it returns.
            Set(bathBall, "_worldPositionStays", false);
            room.Open();

            // The ball is dropped at y -290, just above the bath, so it falls in.
            room.DragTo(ball, new Vector2(300f, -290f));
            Assert.True(EngineHost.Until(() => ball.transform.parent == bath.transform, 1f));
            // In the bath the ball is locked. After 1.5 s its alpha is 0.2 to 0.3. After 3.1 s in
            // all it is back in the basket at zero, white again and unlocked.
            Assert.False(ball.Drag.enabled);
            EngineHost.Seconds(1.5f);
            Assert.InRange(ball.GetComponent<Image>().color.a, 0.2f, 0.3f);
            EngineHost.Seconds(1.6f);

            Assert.Equal(basket, ball.transform.parent);
            Assert.Equal(Vector3.zero, ball.transform.localPosition);
            Assert.Equal(Color.white, ball.GetComponent<Image>().color);
            Assert.True(ball.Drag.enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void BookLaidOnTheBookshelfStandsOnItsSide()
        {
            var room = Drag2DRoom.Build();
            var shelf = room.DragArea("Bookshelf", new Vector2(300f, -200f), new Vector2(400f, 100f), Drag2DRoom.Ground);
            Set(shelf.gameObject.AddComponent<MAINAPP.ElsaDex.Level40.Scripts.BookArea>(), "_dragArea2D", shelf);
            var book = room.Item("Book", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize);
            book.gameObject.AddComponent<MAINAPP.ElsaDex.Level40.Scripts.Book>();
            // The vase is a control item: it lands on the same shelf and keeps 0 rotation, so the
            // 90 degree turn depends on the Book component and not on BookArea alone.
            var vase = room.Item("Vase", new Vector2(-300f, Drag2DRoom.FloorTop), ItemSize);
            room.Open();

            room.DragTo(book, new Vector2(250f, -140f));
            room.DragTo(vase, new Vector2(350f, -140f));
            EngineHost.Seconds(0.2f);

            Assert.Equal(shelf.transform, book.transform.parent);
            Assert.Equal(shelf.transform, vase.transform.parent);
            Assert.Equal(90f, book.transform.localEulerAngles.z, 2);
            Assert.Equal(0f, vase.transform.localEulerAngles.z, 2);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void DuckFloatsInThePoolInItsWaterColourAndStopsWhenTakenOut()
        {
            var room = Drag2DRoom.Build();
            var pool = room.DragArea("Pool", new Vector2(300f, -400f), new Vector2(400f, 200f), Drag2DRoom.Ground);
            var waterArea = pool.gameObject.AddComponent<MAINAPP.ElsaDex.Level22.Scripts.WaterArea>();
            Set(waterArea, "_dragArea", pool);
            Set(waterArea, "_waterColor", new Color(0f, 0.5f, 1f, 1f));
            var duck = room.Item("Duck", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize);
            // The floating part starts 10 above the item. In the water it rises to a y of 30 to 40
            // after 1 s, and picking the duck up puts it back at exactly (0,10).
            var floating = Drag2DRoom.Rect("Float", duck.transform, new Vector2(0f, 10f), ItemSize);
            var waveObject = Drag2DRoom.Rect("Water", duck.transform, Vector2.zero, new Vector2(100f, 30f));
            var wave = waveObject.gameObject.AddComponent<MAINAPP.WaterWave>();
            var waveImage = Pic("Wave", waveObject, new Vector2(100f, 30f));
            Set(wave, "_waterWaveRect", waveImage.rectTransform);
            Set(wave, "_waterWaveImage", waveImage);
            var waterItem = duck.gameObject.AddComponent<MAINAPP.ElsaDex.Level22.Scripts.WaterItem>();
            Set(waterItem, "_floatingItem", floating);
            Set(waterItem, "_water", wave);
            Set(waterItem, "_dragItem", duck);
            room.Open();
            // The wave is hidden after Open. It is shown with the pool's _waterColor once the duck
            // enters the pool.
            Assert.False(waveObject.gameObject.activeSelf);

            room.DragTo(duck, new Vector2(300f, -280f));
            Assert.True(EngineHost.Until(() => duck.transform.parent == pool.transform, 1f));
            Assert.True(waveObject.gameObject.activeSelf);
            Assert.Equal(new Color(0f, 0.5f, 1f, 1f), waveImage.color);
            EngineHost.Seconds(1f);
            Assert.InRange(floating.anchoredPosition.y, 30f, 40f);
            // Picking the duck up stops the float at once and hides the wave. 0.3 s later the
            // position is still unchanged.
            room.Hold(duck, new Vector2(0f, 0f));

            Assert.Equal(new Vector2(0f, 10f), floating.anchoredPosition);
            Assert.False(waveObject.gameObject.activeSelf);
            EngineHost.Seconds(0.3f);
            Assert.Equal(new Vector2(0f, 10f), floating.anchoredPosition);
            room.Drop(duck, new Vector2(0f, 0f));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ShowerRunsOnTheDollItIsHeldOverAndStopsWhenTheDollIsPutInTheShowerArea()
        {
            var room = Drag2DRoom.Build();
            // Effect prefab with a Particle2DUGUI and a ShowerEffectPlayer that holds it.
            var effectPrefab = EngineHost.Prefab("ShowerEffect", null, typeof(RectTransform));
            var particle = effectPrefab.AddComponent<Particle2DUGUI>();
            var player = effectPrefab.AddComponent<HotFix.Room3.ShowerEffectPlayer>();
            Set(player, "_particle", particle);
            var head = room.Item("ShowerHead", new Vector2(-500f, Drag2DRoom.FloorTop), ItemSize, hoverLayers: new[] { 4 });
            var shower = head.gameObject.AddComponent<HotFix.Room3.ShowerItem>();
            Set(shower, "_hoverItem", head.HoverItem);
            Set(shower, "_showerEffectPlayer", player);
            var doll = room.Item("Doll", new Vector2(0f, Drag2DRoom.FloorTop), new Vector2(120f, 300f));
            // The doll carries the hover spot, so the shower head is held over the doll's body.
            var body = Spot("Body", doll.transform, Vector2.zero, 4);
            var stall = room.DragArea("ShowerStall", new Vector2(500f, -400f), new Vector2(300f, 200f), Drag2DRoom.Ground);
            Set(stall.gameObject.AddComponent<ShowerArea>(), "_dragArea", stall);
            room.Open();

            room.Hold(head, new Vector2(0f, Drag2DRoom.FloorTop + 150f));
            // While the head hovers, the effect instance is created under the body spot, switched
            // on and playing.
            var running = body.GetComponentInChildren<HotFix.Room3.ShowerEffectPlayer>();
            Assert.True(running.IsOn);
            Assert.True(running.GetComponent<Particle2DUGUI>().isPlaying);
            // The head is dropped away first. Moving the doll into the stall, which has
            // ShowerArea, must then switch the still-existing effect off.
            room.Drop(head, new Vector2(-300f, Drag2DRoom.FloorTop + 10f));
            room.DragTo(doll, new Vector2(500f, -280f));
            Assert.True(EngineHost.Until(() => doll.transform.parent == stall.transform, 1f));

            Assert.False(running.IsOn);
            Assert.False(running.GetComponent<Particle2DUGUI>().isPlaying);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TakingTheTrayMakesTheCupOnItFall()
        {
            var room = Drag2DRoom.Build();
            var shelf = Drag2DRoom.Rect("Shelf", room.Content, new Vector2(300f, 0f), new Vector2(300f, 20f));
            // The cup sits on a plain rect shelf, not a DragArea, and must not move during the 0.2
            // s after Open.
            var cup = room.Item("Cup", new Vector2(300f, 10f), ItemSize, parent: shelf);
            var tray = room.Item("Tray", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(200f, 40f));
            // The component is on the tray but points at the cup, so holding the tray is what
            // makes the cup fall.
            Set(tray.gameObject.AddComponent<MAINAPP.ElsaDex.Level29.Scripts.DragWithOtherObjectFallDown>(), "_dragItem2D", cup);
            room.Open();
            Vector3 rest = cup.transform.position;
            EngineHost.Seconds(0.2f);
            Assert.Equal(rest, cup.transform.position);

            room.Hold(tray, new Vector2(-300f, 0f));
            // Within 2 s the cup lands in the floor area, still at x 300, so it falls straight
            // down.
            Assert.True(EngineHost.Until(() => cup.transform.parent == room.Floor.transform, 2f));

            Assert.Equal(300f, room.Content.InverseTransformPoint(cup.transform.position).x, 1);
            room.Drop(tray, new Vector2(-300f, 0f));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void NeedlePushedOutOfTheHandDisappearsInsteadOfFalling()
        {
            var room = Drag2DRoom.Build();
            var hand = room.AttachArea("LeftHand", new Vector2(300f, 0f), new Vector2(200f, 200f), 14);
            // MaxAttachCount is -1 on layer 14. A second item dropped in is then expected to take
            // the hand from the first.
            hand.GetTargetAttachInteract(14).MaxAttachCount = -1;
            hand.gameObject.AddComponent<HotFix.Common.CharacterItemHolder>();
            var needle = room.Item<MAINAPP.ElsaDex.Level30.Scripts.NeedleDragItem2D>("Needle", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(30f, 120f), attachLayers: new[] { 14 });
            var bandage = room.Item("Bandage", new Vector2(-300f, Drag2DRoom.FloorTop), ItemSize, attachLayers: new[] { 14 });
            room.Open();

            room.DragTo(needle, new Vector2(300f, 0f));
            Assert.Equal(needle, hand.GetComponent<HotFix.Common.CharacterItemHolder>().HolderItem);
            // The bandage is dropped in after the needle. The needle ends inactive rather than
            // falling, and the bandage becomes the holder's item, parented to the attach point.
            room.DragTo(bandage, new Vector2(300f, 0f));

            Assert.False(needle.gameObject.activeSelf);
            Assert.Equal(bandage, hand.GetComponent<HotFix.Common.CharacterItemHolder>().HolderItem);
            Assert.Equal(hand.GetTargetAttachInteract(14).AttachPoint, bandage.transform.parent);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TissueBoxGivesATissueThatFallsToTheFloorAsAnyRoomItem()
        {
            var room = Drag2DRoom.Build();
            // Sound played when an item stops in an area. It is read back from
            // AudioManager.requested once the tissue lands.
            Set(room.Input, "_stopInAreaAudioClip", "thud");
            var tissue = Drag2DRoom.PrefabItem<DragItem2D>("Tissue", new Vector2(80f, 60f));
            var box = Drag2DRoom.Rect("TissueBox", room.Content, new Vector2(-300f, 300f), new Vector2(150f, 100f));
            box.gameObject.AddComponent<Image>();
            var giver = box.gameObject.AddComponent<MAINAPP.InstanceObject>();
            Set(giver, "paper", box.gameObject.AddComponent<Button>());
            Set(giver, "_prefab", new[] { tissue.gameObject });
            // With MaxNumber 1, the second tap below must not add a second tissue.
            Set(giver, "MaxNumber", 1);
            Set(giver, "_Parent", (Transform)room.Content);
            // The tissue appears at _point and moves to _move, (-100,350), within 0.5 s. It then
            // falls to the floor within 3 s, keeping the same x.
            Set(giver, "_point", new Vector3(-300f, 300f, 0f));
            Set(giver, "_move", new Vector3(-100f, 350f, 0f));
            room.Open();

            EngineHost.Tap(box.gameObject);
            // Single throws unless exactly one tissue exists under Content after the first tap.
            var given = room.Content.GetComponentsInChildren<DragItem2D>().Single(d => d.name.StartsWith("Tissue"));
            EngineHost.Seconds(0.5f);
            Assert.Equal(new Vector3(-100f, 350f, 0f), given.transform.localPosition);
            Assert.True(EngineHost.Until(() => given.transform.parent == room.Floor.transform, 3f));
            EngineHost.Tap(box.gameObject);

            Assert.Equal(-100f, room.Content.InverseTransformPoint(given.transform.position).x, 1);
            Assert.Contains("thud", AudioManager.Instance.requested);
            Assert.Single(Object.FindObjectsOfType<DragItem2D>(), d => d.name.StartsWith("Tissue"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void WaterDispenserFillsTheCupStandingUnderItAndThenLetsItGo()
        {
            var room = Drag2DRoom.Build();
            var dispenser = Drag2DRoom.Rect("Dispenser", room.Content, new Vector2(300f, 0f), new Vector2(300f, 400f));
            var point = Drag2DRoom.Rect("Point", dispenser, new Vector2(0f, -150f), Vector2.zero);
            var stream = Pic("Stream", dispenser, new Vector2(20f, 200f));
            stream.fillAmount = 0f;
            var press = Drag2DRoom.Rect("Button", dispenser, new Vector2(100f, 150f), new Vector2(60f, 60f));
            press.gameObject.AddComponent<Image>();
            // The cup starts on the dispenser's point, 150 below the dispenser's centre.
            var cup = room.Item("Cup", Vector2.zero, ItemSize, attachLayers: new[] { 15 }, parent: point);
            cup.transform.localPosition = Vector3.zero;
            var blue = Pic("blue", cup.transform, ItemSize);
            blue.fillAmount = 0f;
            // A 60 by 20 collider at the cup's mouth, checked to be disabled once the cup is full.
            var mouth = Drag2DRoom.Rect("hoverArea", cup.transform, new Vector2(0f, 120f), new Vector2(60f, 20f)).gameObject.AddComponent<BoxCollider2D>();
            var tap = dispenser.gameObject.AddComponent<MAINAPP.ClickOutWater>();
            Set(tap, "btn", press.gameObject.AddComponent<Button>());
            Set(tap, "water", stream);
            Set(tap, "_point", (Transform)point);
            Set(tap, "_audio", "water");
            Set(tap, "_speed", 2f);
            room.Open();

            // Pressing locks the cup and starts the water sound. The cup is about half full at 0.5
            // s and full at 1.05 s.
            EngineHost.Tap(press.gameObject);
            Assert.False(cup.Drag.enabled);
            Assert.Contains("water", AudioManager.Instance.music.Values);
            EngineHost.Seconds(0.5f);
            Assert.InRange(blue.fillAmount, 0.45f, 0.55f);
            EngineHost.Seconds(0.55f);

            // End state: the mouth collider is off, attach layer 100 is added and the cup is
            // unlocked. The stream fill is reset to 0, the sound has stopped and the button can be
            // pressed again.
            Assert.Equal(1f, blue.fillAmount);
            Assert.False(mouth.enabled);
            Assert.Contains(100, cup.AttachItem.ColliderLayer);
            Assert.True(cup.Drag.enabled);
            Assert.Equal(0f, stream.fillAmount);
            Assert.DoesNotContain("water", AudioManager.Instance.music.Values);
            Assert.True(press.GetComponent<Button>().interactable);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void DragManagerScrollsTheRoomWhileAnItemIsHeldAtTheScreensEdge()
        {
            // The room is built with inputManager false, and a DragManager is added under GameUI
            // with the room's scroll rect.
            var room = Drag2DRoom.Build(inputManager: false);
            // Content is twice the screen width so there is room to scroll, and the room opens
            // centred at normalized 0.5.
            room.Content.sizeDelta = new Vector2(Screen.width * 2f, Screen.height);
            var manager = Drag2DRoom.Rect("DragManager", room.GameUI.transform, Vector2.zero, Vector2.zero).gameObject.AddComponent<DragManager>();
            Set(manager, "_scrollRect", room.Scroll);
            var toy = room.Item("Toy", new Vector2(0f, Drag2DRoom.FloorTop), ItemSize);
            // dragingParent is set to a path, yet the check after Hold expects the toy to stay
            // under Content.
            toy.Drag.dragingParent = "GameUI/Somewhere";
            room.Open();
            Assert.Equal(0.5f, room.Scroll.horizontalNormalizedPosition, 3);

            // The toy is held at 0.45 of the screen width, near the right edge. In 30 frames the
            // scroll must move on by 0.06, which is 0.002 per frame.
            room.Hold(toy, new Vector2(Screen.width * 0.45f, 0f));
            float start = room.Scroll.horizontalNormalizedPosition;
            EngineHost.Frames(30);
            Assert.Equal(start + 0.06f, room.Scroll.horizontalNormalizedPosition, 3);
            Assert.Equal(room.Content, toy.transform.parent);
            room.Drop(toy, new Vector2(Screen.width * 0.45f, 0f));
            // After the drop, 30 more frames must leave the scroll unchanged to 4 decimals.
            float after = room.Scroll.horizontalNormalizedPosition;
            EngineHost.Frames(30);

            Assert.Equal(after, room.Scroll.horizontalNormalizedPosition, 4);
            Assert.Empty(EngineHost.Errors);
        }
    
        static Button Press(string name, Transform parent, Vector2 pos)
        {
            // An 80 by 80 rect with an Image, so the Button has a graphic and can take taps.
            var rt = Drag2DRoom.Rect(name, parent, pos, new Vector2(80f, 80f));
            rt.gameObject.AddComponent<Image>();
            return rt.gameObject.AddComponent<Button>();
        }

        [Fact]
        public void ConveyorCarriesTheBoxToTheNextStretchUntilItIsStopped()
        {
            var room = Drag2DRoom.Build();
            var stops = new Transform[4];
            // The stops sit at x -600, -200, 200 and 600. The stretches are 400 wide and centred
            // at -400, 0 and 400, so stretch i lies between stop i and stop i+1.
            for (int i = 0; i < 4; i++) stops[i] = Drag2DRoom.Rect("Stop" + i, room.Content, new Vector2(-600f + 400f * i, 0f), Vector2.zero);
            var stretches = new Transform[3];
            for (int i = 0; i < 3; i++) stretches[i] = room.DragArea("Stretch" + i, new Vector2(-400f + 400f * i, -50f), new Vector2(400f, 100f), Drag2DRoom.Ground).transform;
            var beltObject = Drag2DRoom.Rect("Belt", room.Content, new Vector2(0f, 300f), new Vector2(1200f, 100f));
            var belt = beltObject.gameObject.AddComponent<MAINAPP.BoxObjectMove>();
            // The parcel starts at x -500 in stretch 0.
            var parcel = room.Item("Parcel", new Vector2(-500f, 0f), ItemSize, parent: stretches[0]);
            parcel.gameObject.AddComponent<CanvasGroup>();
            var mover = parcel.gameObject.AddComponent<MAINAPP.GetBoxMove>();
            mover.dragitem = parcel;
            mover.Box = belt;
            var left = Press("Left", beltObject, new Vector2(-200f, 0f));
            var right = Press("Right", beltObject, new Vector2(200f, 0f));
            var stop = Press("Stop", beltObject, new Vector2(0f, 0f));
            belt._Trs = stops;
            belt._dragArea = stretches;
            belt.hover = Spot("Entry", room.Content, new Vector2(-600f, 0f), 4);
            belt.leftBtn = left;
            belt.rightBtn = right;
            belt.clickBtn = stop;
            // The red light starts as a visible Image; its alpha is expected to be 0 after Stop.
            belt.redLight = Pic("RedLight", beltObject, new Vector2(20f, 20f));
            belt._speed = 200f;
            room.Open();

            // After the Right button is tapped and 108 frames pass, the parcel is in stretch 1 at
            // x -140.
            EngineHost.Tap(right.gameObject);
            EngineHost.Frames(108);
            Assert.Equal(stretches[1], parcel.transform.parent);
            Assert.Equal(-140f, room.Content.InverseTransformPoint(parcel.transform.position).x, 0);
            // The Stop button freezes the parcel: its x does not change over 20 frames.
            EngineHost.Tap(stop.gameObject);
            float stopped = parcel.transform.position.x;
            EngineHost.Frames(20);

            Assert.Equal(stopped, parcel.transform.position.x);
            Assert.Equal(0f, belt.redLight.color.a);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void VeilPutOnTheStandShowsItsFrontPartBeforeTheStandUntilTakenAway()
        {
            var room = Drag2DRoom.Build();
            // Two sprites are registered as bundle assets under veil index 3. At Open the front
            // picture must carry sprite "3", which matches _veilIndex.
            EngineHost.RegisterBundleAsset("level20/level20_person_texture.unity3d", "Assets/ElsaDex/Level20/Texture/CreatePerson/veil/3.png", EngineHost.Sprite("3", 100, 200));
            EngineHost.RegisterBundleAsset("level20/level20_person_texture.unity3d", "Assets/ElsaDex/Level20/Texture/CreatePerson/veil/3_1.png", EngineHost.Sprite("3_1", 100, 200));
            var veil = room.Item("Veil", new Vector2(-500f, Drag2DRoom.FloorTop), new Vector2(100f, 200f), attachLayers: new[] { 16 });
            var front = Pic("Front", veil.transform, new Vector2(100f, 200f));
            var back = Pic("Back", veil.transform, new Vector2(100f, 200f));
            // The back part sits 20 above the front.
            back.rectTransform.anchoredPosition = new Vector2(0f, 20f);
            var sample = veil.gameObject.AddComponent<MAINAPP.ElsaDex.Level20.Scripts.VeilSample>();
            Set(sample, "_veil_0", front);
            Set(sample, "_veil_1", back);
            Set(sample, "_veilIndex", 3);
            Set(sample, "_roomID", 20);
            Set(sample, "_dragItem2D", veil);
            Set(sample, "_originalSize", new Vector2(100f, 200f));
            Set(sample, "_originalColliderYOffset", 5f);
            Set(sample, "_originalDragOffset", veil.Drag.dragOffset);
            var stand = room.AttachArea("Stand", new Vector2(300f, 0f), new Vector2(200f, 200f), 16);
            var before = Drag2DRoom.Rect("FrontLayer", room.Content, Vector2.zero, Vector2.zero);
            var container = stand.gameObject.AddComponent<MAINAPP.ElsaDex.Level20.Scripts.VeilContainer>();
            Set(container, "_forwardVeilParent", (Transform)before);
            Set(container, "_attachArea2D", stand);
            room.Open();
            Assert.Equal("3", front.sprite.name);

            // Once attached to the stand, the front picture moves under FrontLayer. Picking the
            // veil up puts it back under the veil at (0,20).
            room.DragTo(veil, new Vector2(300f, 0f));
            Assert.Equal(stand.GetTargetAttachInteract(16).AttachPoint, veil.transform.parent);
            Assert.Equal(before, front.transform.parent);
            room.Hold(veil, new Vector2(-300f, 0f));

            Assert.Equal(veil.transform, front.transform.parent);
            Assert.Equal(new Vector2(0f, 20f), front.rectTransform.anchoredPosition);
            room.Drop(veil, new Vector2(-300f, 0f));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void HeightConditionHoldsOnlyInAHolderWithinItsOwnHeightLimit()
        {
            var room = Drag2DRoom.Build();
            var low = room.DragArea("LowShelf", new Vector2(-300f, -200f), new Vector2(300f, 100f), Drag2DRoom.Ground);
            var tall = room.DragArea("TallShelf", new Vector2(300f, -200f), new Vector2(300f, 300f), Drag2DRoom.Ground);
            // Only the tall shelf gets _heightLimit 200; the low shelf keeps whatever the builder
            // gives it.
            Set(tall, "_heightLimit", 200f);
            GameObject yes = null, no = null;
            // Local function that builds a lamp on a shelf. Tapping the lamp runs a
            // ConditionInteract that shows its `On` object when the height condition holds and its
            // `TooTall` object when it does not.
            DragItem2D Lamp(string name, DragArea2D shelf)
            {
                // The lamp is placed at the shelf's position, converted into Content space, and
                // parented to the shelf.
                var lamp = room.Item(name, (Vector2)room.Content.InverseTransformPoint(shelf.transform.position), ItemSize, parent: shelf.transform);
                var button = lamp.gameObject.AddComponent<InteractButton>();
                button.GetComponent<Button>().targetGraphic = lamp.GetComponent<Image>();
                var condition = lamp.gameObject.AddComponent<MAINAPP.ElsaDex.Level13.Common.Interact.CheckHeightCondition>();
                Set(condition, "_dragItem2D", lamp);
                var check = Make<ConditionInteract>("Check", lamp.transform);
                Set(check, "_condition", condition);
                yes = Inactive(name + "On", lamp.transform);
                no = Inactive(name + "TooTall", lamp.transform);
                Set(check, "_satifiedInteract", Shows(yes, true, lamp.transform));
                Set(check, "_unsatifiedInteract", Shows(no, true, lamp.transform));
                Set(button, "_interact", check);
                return lamp;
            }
            var lowLamp = Lamp("LowLamp", low);
            // Each Lamp call overwrites yes and no, so the low lamp's pair is saved here before
            // the tall lamp is built.
            GameObject lowYes = yes, lowNo = no;
            var tallLamp = Lamp("TallLamp", tall);
            room.Open();

            // After both taps and 3 frames, the low lamp must pass the condition and the tall lamp
            // must fail it.
            EngineHost.Tap(lowLamp.gameObject);
            EngineHost.Tap(tallLamp.gameObject);
            EngineHost.Frames(3);

            Assert.True(lowYes.activeSelf);
            Assert.False(lowNo.activeSelf);
            Assert.False(yes.activeSelf);
            Assert.True(no.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
