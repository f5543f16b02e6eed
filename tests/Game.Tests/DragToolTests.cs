/*
 * Checks pointer-driven items running inside the hosted engine. Each test builds a small UI tree
 * under a screen-sized canvas and activates it. It then feeds pointer down, moves and up, or a
 * tap, through EngineHost, and asserts on positions, parents, colliders, sounds and saved values.
 * Canvas, Box and Slide build the shared pieces and interpolate the finger's path. Tray, Plate and
 * Hat assemble parts for RoomParts rooms 46 and 32, and the Room5 tests build their own shelf,
 * bin, lamp and switch. Most tests end by asserting that EngineHost.Errors is empty, so any error
 * logged during the run also fails them.
 */
using System.Collections.Generic;
using System.Linq;
using MainApp.Level30.Scripts;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;
using Game.Tests.Scenes;
using SQLiteExtension;
using Xunit;

namespace Game.Tests
{
    // Items dragged with the pointer (UGUIDrag) and what their rooms do with them.
    public class DragToolTests : EngineTest
    {
        // The scene's canvas: laid out in screen pixels, centred on the screen.
        static RectTransform Canvas()
        {
            // The canvas position is half the screen size and its size is the full screen. A
            // child's world position therefore works out to the screen centre plus its
            // anchoredPosition. For example, on a 1920x1080 screen a child at (-400, 0) lands at
            // (560, 540).
            var rt = new GameObject("GameUI").AddComponent<RectTransform>();
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            return rt;
        }

        /// <summary>
        /// Gives each rect a BoxCollider2D of the same size, so hit tests and overlaps cover
        /// exactly the drawn area. With image set to false the rect gets a collider but no Image.
        /// The tests use that for the puzzle area, the rocker, the clip and its claws, and the
        /// table.
        /// </summary>
        static RectTransform Box(string name, Transform parent, Vector2 pos, Vector2 size, bool image = true)
        {
            var go = new GameObject(name);
            var rt = go.AddComponent<RectTransform>();
            // Passing false keeps the local values, so anchoredPosition below is measured from the
            // parent's centre rather than from the world origin.
            rt.SetParent(parent, false);
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            if (image) go.AddComponent<Image>();
            go.AddComponent<BoxCollider2D>().size = size;
            return rt;
        }

        /// <summary>
        /// Treats the world position as a screen point. This holds because Canvas() lays the UI out
        /// in pixels. The z component is dropped.
        /// </summary>
        static Vector2 Screen2(Transform t) { return t.position; }

        // The finger, already down at `from`, slides to `to` in `steps` frames.
        static void Slide(Vector2 from, Vector2 to, int steps)
        {
            // The loop starts at i = 1, so the first move is already one step from `from`, and the
            // last step lands exactly on `to`. For example, from (0,0) to (200,0) in 10 steps
            // moves 20 px per call, ending at (200,0).
            for (int i = 1; i <= steps; i++) EngineHost.PointerMove(from + (to - from) * ((float)i / steps));
        }

        [Fact]
        public void PuzzlePieceFollowsTheFingerAndSnapsIntoItsArea()
        {
            var canvas = Canvas();
            // The root stays inactive until every private field below has been set. The
            // components' Awake and OnEnable then see a complete setup when SetActive(true) runs.
            var root = Inactive("PuzzleGame", canvas);
            root.AddComponent<RectTransform>();
            var game = root.AddComponent<PuzzleDragGame>();
            var piece = Box("Piece", root.transform, new Vector2(-400, 0), new Vector2(100, 100));
            // The trigger collider plus a kinematic Rigidbody2D let the piece report trigger
            // contacts with the area's collider without gravity moving it.
            piece.GetComponent<BoxCollider2D>().isTrigger = true;
            piece.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var item = piece.gameObject.AddComponent<PuzzleDragItem>();
            // The area is 200x200 with a collider and no image. Its Slot child keeps
            // anchoredPosition zero, so the slot sits at the area's centre.
            var area = Box("Area", root.transform, new Vector2(300, 100), new Vector2(200, 200), false);
            var slot = new GameObject("Slot").AddComponent<RectTransform>();
            slot.SetParent(area, false);
            var attach = area.gameObject.AddComponent<PuzzleAttachArea>();
            // Set writes the component's private serialized fields by name.
            Set(attach, "_targetItem", item);
            Set(attach, "_targetPosition", slot);
            Set(game, "_puzzleItems", new[] { item });
            Set(game, "_attachAreas", new[] { attach });
            Set(game, "_backButton", Make<InteractButton>("Back", root.transform));
            root.SetActive(true);
            EngineHost.Frame();

            // The target is offset (40, -30) from the area's centre but stays well inside its 100
            // px half-size. Ending exactly on the slot afterwards therefore has to come from the
            // snap, not from where the finger stopped.
            Vector2 from = Screen2(piece), to = Screen2(area) + new Vector2(40, -30);
            EngineHost.PointerDown(from);
            Slide(from, to, 10);
            // While the finger is held, the piece sits exactly under it.
            Assert.Equal(to, (Vector2)piece.position);
            EngineHost.PointerUp(to);

            // After release the piece has moved from the finger point to the slot, removing the
            // (40, -30) offset.
            Assert.Equal(slot.position, piece.position);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void DollMachineStickTiltsTheRockerAndSpringsBackWhenLetGo()
        {
            var canvas = Canvas();
            var root = Inactive("DollMachine", canvas);
            root.AddComponent<RectTransform>();
            var machine = root.AddComponent<DollMachine>();
            var stick = Box("Stick", root.transform, new Vector2(0, -300), new Vector2(80, 80));
            var drag = stick.gameObject.AddComponent<UGUIDrag>();
            // With releaseAutoBack on, the stick is expected back at its recorded local position
            // as soon as the finger lifts.
            drag.releaseAutoBack = true;
            // The rocker shares the stick's starting point, and only its z rotation is checked.
            var rocker = Box("Rocker", root.transform, new Vector2(0, -300), new Vector2(20, 120), false);
            var clip = Box("GrippingClip", root.transform, new Vector2(0, 300), new Vector2(90, 190), false);
            Box("ClawL", clip, Vector2.zero, new Vector2(10, 10), false);
            Box("ClawR", clip, Vector2.zero, new Vector2(10, 10), false);
            var light = Make<Button>("StarLight", root.transform);
            // The StarLight button gets three child lights, Light0 to Light2.
            for (int i = 0; i < 3; i++) Box("Light" + i, light.transform, Vector2.zero, new Vector2(10, 10), false);
            Set(machine, "drag", drag);
            Set(machine, "rocker", (Transform)rocker);
            Set(machine, "grippingClip", (Transform)clip);
            Set(machine, "starLight", light.transform);
            Set(machine, "btnConfirm", Make<Button>("Confirm", root.transform));
            Set(machine, "btnOpen", Make<Button>("Open", root.transform));
            Set(machine, "dollRoot", new GameObject("Dolls").transform);
            Set(machine, "collectRoot", new GameObject("Collect").transform);
            root.SetActive(true);
            EngineHost.Frame();
            // The home position is read after the first frame, so any repositioning done at
            // start-up is already included.
            Vector3 home = stick.localPosition;

            Vector2 from = Screen2(stick), to = from + new Vector2(200, 0);
            EngineHost.PointerDown(from);
            Slide(from, to, 10);
            Assert.Equal(to, (Vector2)stick.position);
            // After the stick has been pushed 200 px to the right, the rocker's z angle reads 340,
            // which is -20 degrees wrapped into 0..360. The check is made to one decimal place.
            Assert.Equal(340f, rocker.localEulerAngles.z, 1);
            EngineHost.Seconds(0.3f);
            // Holding the stick over for 0.3 s moves the clip from x = 0 to more than 10 to the
            // right.
            Assert.True(clip.localPosition.x > 10f);
            EngineHost.PointerUp(to);

            Assert.Equal(home, stick.localPosition);
            EngineHost.Seconds(0.2f);
            // Folds the angle into -180..180 before comparing. For example, 340 gives (520 % 360)
            // - 180 = -20, which must have returned to 0 within 0.2 s of letting go.
            Assert.Equal(0f, (rocker.localEulerAngles.z + 180f) % 360f - 180f, 1);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void DraggedItemReportsTheCollidersItHoversAndIsDroppedOn()
        {
            var canvas = Canvas();
            // Content covers the whole screen, and its collider is destroyed, so it cannot appear
            // among the colliders reported while hovering.
            var content = Box("Content", canvas, Vector2.zero, new Vector2(Screen.width, Screen.height), false);
            Object.Destroy(content.GetComponent<BoxCollider2D>());
            var dragParent = new GameObject("DragParent").AddComponent<RectTransform>();
            dragParent.SetParent(canvas, false);
            var item = Box("Cup", content, new Vector2(-500, 0), new Vector2(100, 100));
            var drag = item.gameObject.AddComponent<UGUIDrag>();
            // While dragged, the cup is expected under DragParent, which the hover handler
            // records. After the drop it is expected back under Content.
            drag.dragingParentNode = dragParent;
            var table = Box("Table", content, new Vector2(300, 0), new Vector2(300, 100), false);
            EngineHost.Frame();
            var hovered = new List<Collider2D>();
            var dropped = new List<Collider2D>();
            int outs = 0;
            Transform parentWhileDragging = null;
            // Each hover event appends its colliders and records the dragged item's current
            // parent, so the last entry shows what the finger is over now.
            drag.OnHoverColliderAction += (d, colls) => { hovered.AddRange(colls); parentWhileDragging = d.transform.parent; };
            drag.OnHoverColliderOutAction += d => outs++;
            drag.OnDropColliderAction += (d, colls) => dropped.AddRange(colls);

            // The away point is 400 px above the table's centre, well outside its 50 px
            // half-height, so moving there must end the hover.
            Vector2 from = Screen2(item), over = Screen2(table), away = over + new Vector2(0, 400);
            EngineHost.PointerDown(from);
            Slide(from, over, 8);
            Assert.Equal(table.GetComponent<Collider2D>(), hovered.Last());
            Assert.Equal(dragParent, parentWhileDragging);
            EngineHost.PointerMove(away);
            // Exactly one hover-out event is expected for leaving the table once.
            Assert.Equal(1, outs);
            // The drop point is 60 px right of the table's centre, inside its 150 px half-width.
            // The move happens before the up, so the release occurs over the table.
            EngineHost.PointerMove(over + new Vector2(60, 0));
            EngineHost.PointerUp(over + new Vector2(60, 0));

            // The drop reports the table's collider and nothing else.
            Assert.Equal(new[] { table.GetComponent<Collider2D>() }, dropped);
            Assert.Equal(content, item.parent);
            // Without auto-back the cup stays where it was released, now under Content again.
            Assert.Equal(over + new Vector2(60, 0), (Vector2)item.position);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void PointerListenerTellsWhenTheButtonIsPressed()
        {
            var canvas = Canvas();
            var button = Box("Bell", canvas, new Vector2(100, 100), new Vector2(120, 120));
            // OnDown hands over the GameObject that was pressed, which must be the Bell box
            // itself.
            var listener = button.gameObject.AddComponent<IPointerListener>();
            GameObject pressed = null;
            listener.OnDown += (go, data) => pressed = go;
            EngineHost.Frame();

            EngineHost.Tap(button.gameObject);

            Assert.Equal(button.gameObject, pressed);
        }

        // Room 46's tray: a box (BeCollide, id 1) stacking plates upwards 20 apart, only the top plate's own box left open.
        static BeCollide Tray(RoomParts room)
        {
            // Plates already on the tray are parented under its Pos child, and a plate placed
            // later is expected under tray.GetPosNode().
            var tray = RoomParts.Loaded(RoomParts.Area("Tray", room.Content, new Vector2(300f, -100f), new Vector2(300f, 100f)).gameObject.AddComponent<BeCollide>());
            RoomParts.Rect("Pos", tray.transform, Vector2.zero, Vector2.zero);
            tray.mID = 1;
            tray.mMaxNum = 3;
            tray.mRePlaceType = ReplaceType.Order;
            tray.mDisXY = new Vector2(0f, 20f);
            tray.mCloseChildrenBoxType = CloseChildrenBoxType.CloseExceptLastOne;
            return tray;
        }

        // A plate of room 46 (DragToolLevel46) with its own box for what is put on it; it goes on the tray (id 1) and, hovering it, scans it.
        // While dragged it is under the room's DragParent (its UGUIDrag's dragingParent), out of the box it was taken from.
        static DragToolLevel46 Plate(string name, Transform parent, Vector2 pos, bool inBox = false)
        {
            var go = RoomParts.Item(name, parent, pos, new Vector2(120f, 40f));
            go.GetComponent<UGUIDrag>().dragingParent = "GameUI/DragParent";
            // The plate's own Box collider is 100x20, and BoxOf finds it by the name "Box". Its
            // enabled flag is how the tests tell whether the box is open.
            RoomParts.Area("Box", go.transform, Vector2.zero, new Vector2(100f, 20f));
            var plate = RoomParts.Loaded(go.AddComponent<DragToolLevel46>());
            plate.ColLayers = "1";
            plate.mDropCollide = RoomParts.Serialized<DropCollide>(d =>
            {
                // The judge list holds id 1, matching tray.mID. Hovering box 1 calls the function
                // named "SearchBuy", and the tray test expects the scanner clip to have played by
                // then.
                d.mJudgeBoxIDList = new[] { 1 };
                d.mHoverSearch.mCollideFuns = new[] { new BoxCollideParam { mBoxID = 1, mFunction = new FunData { mFunName = "SearchBuy" } } };
            });
            // A plate already stacked in a box gets a simulated body frozen on every axis, so it
            // stays where it was placed.
            if (inBox) { plate.GetComponent<Rigidbody2D>().simulated = true; plate.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll; }
            go.SetActive(true);
            return plate;
        }

        static BoxCollider2D BoxOf(Component c) { return c.transform.Find("Box").GetComponent<BoxCollider2D>(); }

        [Fact]
        public void PlateDraggedOverTheTrayIsScannedAndStackedOnTopClosingTheOneBelow()
        {
            // The scanner clip is registered under the sound folder before the room is built.
            EngineHost.RegisterResource(Util.SoundFolder + "Retail scanner1", EngineHost.Clip("Retail scanner1", 1f));
            var room = RoomParts.Build(46);
            var tray = Tray(room);
            var below = Plate("Obj_21_1", tray.transform.Find("Pos"), Vector2.zero, true);
            var plate = Plate("Obj_21_2", room.Content, new Vector2(-400f, 200f));
            room.Open();
            // With one plate on the tray, that plate is the top one, so its box starts open.
            Assert.True(BoxOf(below).enabled);

            Vector2 from = Screen2(plate.transform), to = Screen2(tray.transform) + new Vector2(40f, 0f);
            EngineHost.PointerDown(from);
            Slide(from, to, 8);
            Assert.Equal(to, (Vector2)plate.transform.position);
            // The hover search is expected to report the tray as the box under the plate while it
            // is still dragged.
            Assert.Equal(tray, plate.mDropCollide.mHoverSearch.HoverBox);
            Assert.Contains(EngineHost.Played, p => p.clip == "Retail scanner1");
            EngineHost.PointerUp(to);
            // The 0.2 s wait gives the drop time to settle before the stack is checked.
            EngineHost.Seconds(0.2f);

            Assert.Equal(tray.GetPosNode(), plate.transform.parent);
            // The new plate becomes the second child of the stack (index 1). Index 1 times mDisXY
            // (0, 20) gives the expected local position (0, 20, 0).
            Assert.Equal(1, plate.transform.GetSiblingIndex());
            Assert.Equal(new Vector3(0f, 20f, 0f), plate.transform.localPosition);
            // With CloseExceptLastOne, the plate below has its box closed, and the new top plate
            // keeps its own box open.
            Assert.False(BoxOf(below).enabled);
            Assert.True(BoxOf(plate).enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void PlateTakenOffTheStackFallsToTheFloorAndReopensTheOneBelow()
        {
            var room = RoomParts.Build(46);
            var tray = Tray(room);
            var below = Plate("Obj_21_1", tray.transform.Find("Pos"), Vector2.zero, true);
            var top = Plate("Obj_21_2", tray.transform.Find("Pos"), new Vector2(0f, 20f), true);
            // The floor is a 2000 px wide trigger 450 px below the content's centre, and its
            // Collider2DTool layer is "1".
            var floor = RoomParts.Area("Floor", room.Content, new Vector2(0f, -450f), new Vector2(2000f, 40f));
            floor.isTrigger = true;
            floor.gameObject.AddComponent<Collider2DTool>().colLayer = "1";
            room.Open();
            // With two plates stacked, the lower plate's box starts closed.
            Assert.False(BoxOf(below).enabled);

            EngineHost.DragObject(top.gameObject, Screen2(room.Content) + new Vector2(-400f, 0f), 8);
            // Taking the top plate off reopens the lower plate's box. The taken plate ends up
            // under room.Content.
            Assert.True(BoxOf(below).enabled);
            Assert.Equal(room.Content, top.transform.parent);
            // Waits up to 2 s for the falling plate's body to become frozen on every axis, then
            // 0.7 s more before checking its final state.
            Assert.True(EngineHost.Until(() => top.rb.constraints == RigidbodyConstraints2D.FreezeAll, 2f));
            EngineHost.Seconds(0.7f);

            Assert.Equal(LayerMask.NameToLayer("UI"), top.gameObject.layer);
            Assert.False(top.col.enabled);
            // The settled plate's local y is expected at -400 to three decimal places, with its
            // collider off and its layer set to UI.
            Assert.Equal(-400f, top.transform.localPosition.y, 3);
            // The drag is saved under the item's name followed by "_drag" for the room's app id,
            // and the saved value is expected to be true.
            Assert.True(SQLite.Instance.GetValue(room.Controller.AppId, "Obj_21_2_drag", false));
            Assert.Empty(EngineHost.Errors);
        }

        // A hat of room 32 (DragToolLevel32): dropped on a character's head it is worn there, knocking off the one worn before.
        static DragToolLevel32 Hat(string name, Transform parent, Vector2 pos)
        {
            var go = RoomParts.Item(name, parent, pos, new Vector2(100f, 60f));
            var hat = RoomParts.Loaded(go.AddComponent<DragToolLevel32>());
            hat.ColLayers = "1";
            hat.mDropCollide = RoomParts.Serialized<DropCollideBase32>(d =>
            {
                // The hat accepts drops only on role areas named "Head". With Replace, a hat
                // already at that spot is pushed out.
                d.mDropRole.mJudgeRoleAreaNames = new[] { "Head" };
                d.mDropRole.mReplaceType = SamePosReplaceType.Replace;
            });
            go.SetActive(true);
            return hat;
        }

        [Fact]
        public void HatPutOnAHeadReplacesTheOneWornThere()
        {
            var room = RoomParts.Build(32);
            var person = RoomParts.Adult("create_model_0", room.Content, new Vector2(-300f, 0f));
            var head = person.transform.Find("Head");
            // The worn hat starts parented directly under the person's Head transform.
            var worn = Hat("Obj_60_1", head, Vector2.zero);
            var hat = Hat("Obj_60_2", room.Content, new Vector2(400f, 100f));
            person.gameObject.SetActive(true);
            room.Open();

            // The new hat is dragged in 8 steps onto the head's world position.
            EngineHost.DragObject(hat.gameObject, head.position, 8);

            Assert.Equal(head, hat.transform.parent);
            Assert.Equal(Vector3.zero, hat.transform.localPosition);
            // collidePlayer is the person's root transform, not the Head child it was dropped on.
            Assert.Equal(person.transform, hat.collidePlayer);
            Assert.Equal(room.Content, worn.transform.parent);
            // The knocked-off hat moves under room.Content with its body simulated. Within 0.3 s
            // it must have fallen more than 20 px.
            Assert.True(worn.rb.simulated);
            float y = worn.transform.position.y;
            EngineHost.Seconds(0.3f);
            Assert.True(worn.transform.position.y < y - 20f);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ItemPutBackOnItsShelfGoesBackToItsPlace()
        {
            var room = RoomParts.Room5();
            var shelf = RoomParts.Area("Shelf", room.Content, new Vector2(-300f, 200f), new Vector2(400f, 120f));
            // The cup starts at (120, 10) on a 400x120 shelf collider, so the shelf is its home
            // parent.
            var cup = RoomParts.Loaded(RoomParts.Item("020_cup", shelf.transform, new Vector2(120f, 10f), new Vector2(80f, 80f)).AddComponent<DragToolLevel5>());
            cup.ColLayers = "1";
            cup.gameObject.SetActive(true);
            room.Open();
            Vector2 home = Screen2(cup.transform);

            EngineHost.PointerDown(home);
            Slide(home, home + new Vector2(500f, -300f), 6);
            // During the drag the cup is under the room's DragParent rather than the shelf.
            Assert.Equal(room.DragParent, cup.transform.parent);
            // The cup is released 100 px left of the shelf's centre, which is a different point
            // from where it started. Even so, it is expected back at its original screen position.
            EngineHost.PointerMove(Screen2(shelf.transform) + new Vector2(-100f, 0f));
            EngineHost.PointerUp(Screen2(shelf.transform) + new Vector2(-100f, 0f));

            Assert.Equal(shelf.transform, cup.transform.parent);
            Assert.Equal(home, Screen2(cup.transform));
            // Back on the shelf, the cup's body is not simulated.
            Assert.False(cup.rb.simulated);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void GermThrownInTheBinComesBackToItsShelfTenSecondsLater()
        {
            var room = RoomParts.Room5();
            var shelf = RoomParts.Rect("Shelf", room.Content, new Vector2(-300f, 200f), new Vector2(400f, 120f));
            var germ = RoomParts.Item("086_germ", shelf, new Vector2(100f, 0f), new Vector2(60f, 60f));
            RoomParts.Rect("baseImage", germ.transform, Vector2.zero, new Vector2(60f, 60f)).gameObject.AddComponent<Image>();
            RoomParts.Loaded(germ.AddComponent<DragToolLevel5>()).ColLayers = "1";
            // Room5Tools marks the germ as the Germ trash type. TriggerToolLevel5 uses type 7 with
            // a one-slot, empty gameObjects array.
            RoomParts.Loaded(germ.AddComponent<Room5Tools>()).trashType = Room5Tools.TrashType.Germ;
            var trigger = RoomParts.Loaded(germ.AddComponent<TriggerToolLevel5>());
            trigger.type = 7;
            trigger.gameObjects = new GameObject[1];
            germ.SetActive(true);
            var bin = RoomParts.Rect("trash", room.Content, new Vector2(300f, -300f), new Vector2(160f, 200f));
            // The bin's "down" image is expected to be switched off once the germ is inside.
            RoomParts.Rect("down", bin, Vector2.zero, new Vector2(160f, 200f)).gameObject.AddComponent<Image>();
            // trashCanPos is a trigger area 40 px above the bin's centre. The germ is expected to
            // end up parented to it.
            var pos = RoomParts.Area("trashCanPos", bin, new Vector2(0f, 40f), new Vector2(120f, 60f));
            pos.isTrigger = true;
            room.Open();
            Vector3 home = germ.transform.localPosition;

            // The germ is let go 250 px above trashCanPos. The test then waits up to 1 s for it to
            // become a child of that area.
            EngineHost.DragObject(germ, Screen2(pos.transform) + new Vector2(0f, 250f), 8);
            Assert.True(EngineHost.Until(() => germ.transform.parent == pos.transform, 1f));
            Assert.False(pos.transform.parent.Find("down").GetComponent<Image>().enabled);
            EngineHost.Seconds(1.1f);
            // About 1.1 s after landing in the bin, the germ has shrunk to zero scale.
            Assert.Equal(Vector3.zero, germ.transform.localScale);

            // After ten more seconds the germ is back on the shelf at its old local position and
            // full scale, with its collider enabled again.
            EngineHost.Seconds(10f);
            Assert.Equal(shelf, germ.transform.parent);
            Assert.Equal(home, germ.transform.localPosition);
            Assert.Equal(Vector3.one, germ.transform.localScale);
            Assert.True(germ.GetComponent<BoxCollider2D>().enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void LampSwitchTapReachesTheRoomsClickEvent()
        {
            var room = RoomParts.Room5();
            var lamp = RoomParts.Rect("063_lamp", room.Content, new Vector2(200f, 300f), new Vector2(200f, 200f));
            // The child named "knife" is the light the switch toggles. It starts hidden.
            var light = RoomParts.Rect("knife", lamp, Vector2.zero, new Vector2(200f, 200f)).gameObject;
            light.SetActive(false);
            var button = RoomParts.Rect("btn_63", lamp, new Vector2(0f, -60f), new Vector2(80f, 80f)).gameObject;
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            RoomParts.Loaded(button.AddComponent<ClickBtnHK>());
            room.Open();

            EngineHost.Tap(button);
            Assert.True(light.activeSelf);
            // The lamp's on state is saved under its object name "063_lamp" for the room's app id.
            Assert.True(SQLite.Instance.GetValue(room.Controller.AppId, "063_lamp", false));
            EngineHost.Tap(button);
            Assert.False(light.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void RadioTapShowsItsNextStateAndPlaysOrStopsItsSound()
        {
            EngineHost.RegisterResource(Util.SoundFolder + "Radio", EngineHost.Clip("Radio", 1f));
            var room = RoomParts.Build(46);
            var radio = RoomParts.Rect("Obj_70", room.Content, new Vector2(200f, 300f), new Vector2(200f, 200f));
            var states = RoomParts.Rect("States", radio, Vector2.zero, Vector2.zero);
            // States holds an Off child, which stays active, and an On child, which starts hidden.
            RoomParts.Rect("Off", states, Vector2.zero, Vector2.zero);
            var on = RoomParts.Rect("On", states, Vector2.zero, Vector2.zero).gameObject;
            on.SetActive(false);
            var button = RoomParts.Rect("Btn", radio, Vector2.zero, new Vector2(80f, 80f)).gameObject;
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            var click = RoomParts.Loaded(button.AddComponent<BaseClickBtn>());
            // A press is expected to show the state named "On" and to start the "Radio" sound with
            // looping on. A second press is expected to hide it and stop the sound.
            click.mPressSoundParams = new[] { RoomParts.Serialized<PressSoundParam>(p => { p.mActiveName = "On"; p.mSoundParam.mSoundName = "Radio"; p.mSoundParam.mLoop = true; }) };
            room.Open();

            EngineHost.Tap(button);
            // Two frames pass after each tap before the state and the music are checked.
            EngineHost.Frames(2);
            Assert.True(on.activeSelf);
            // The looping sound is checked among the values of AudioManager.Instance.music.
            Assert.Contains("Radio", AudioManager.Instance.music.Values);
            EngineHost.Tap(button);
            EngineHost.Frames(2);
            Assert.False(on.activeSelf);
            Assert.DoesNotContain("Radio", AudioManager.Instance.music.Values);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
