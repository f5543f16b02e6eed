using System.Collections.Generic;
using System.Linq;
using MainApp.Level30.Scripts;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 5: items dragged with the pointer (UGUIDrag) and what their rooms do with them.
    public class DragToolTests : EngineTest
    {
        // The scene's canvas: laid out in screen pixels, centred on the screen.
        static RectTransform Canvas()
        {
            var rt = new GameObject("GameUI").AddComponent<RectTransform>();
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            return rt;
        }

        static RectTransform Box(string name, Transform parent, Vector2 pos, Vector2 size, bool image = true)
        {
            var go = new GameObject(name);
            var rt = go.AddComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            if (image) go.AddComponent<Image>();
            go.AddComponent<BoxCollider2D>().size = size;
            return rt;
        }

        static Vector2 Screen2(Transform t) { return t.position; }

        // The finger, already down at `from`, slides to `to` in `steps` frames.
        static void Slide(Vector2 from, Vector2 to, int steps)
        {
            for (int i = 1; i <= steps; i++) EngineHost.PointerMove(from + (to - from) * ((float)i / steps));
        }

        [Fact]
        public void PuzzlePieceFollowsTheFingerAndSnapsIntoItsArea()
        {
            var canvas = Canvas();
            var root = Inactive("PuzzleGame", canvas);
            root.AddComponent<RectTransform>();
            var game = root.AddComponent<PuzzleDragGame>();
            var piece = Box("Piece", root.transform, new Vector2(-400, 0), new Vector2(100, 100));
            piece.GetComponent<BoxCollider2D>().isTrigger = true;
            piece.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var item = piece.gameObject.AddComponent<PuzzleDragItem>();
            var area = Box("Area", root.transform, new Vector2(300, 100), new Vector2(200, 200), false);
            var slot = new GameObject("Slot").AddComponent<RectTransform>();
            slot.SetParent(area, false);
            var attach = area.gameObject.AddComponent<PuzzleAttachArea>();
            Set(attach, "_targetItem", item);
            Set(attach, "_targetPosition", slot);
            Set(game, "_puzzleItems", new[] { item });
            Set(game, "_attachAreas", new[] { attach });
            Set(game, "_backButton", Make<InteractButton>("Back", root.transform));
            root.SetActive(true);
            EngineHost.Frame();

            Vector2 from = Screen2(piece), to = Screen2(area) + new Vector2(40, -30);
            EngineHost.PointerDown(from);
            Slide(from, to, 10);
            Assert.Equal(to, (Vector2)piece.position);
            EngineHost.PointerUp(to);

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
            drag.releaseAutoBack = true;
            var rocker = Box("Rocker", root.transform, new Vector2(0, -300), new Vector2(20, 120), false);
            var clip = Box("GrippingClip", root.transform, new Vector2(0, 300), new Vector2(90, 190), false);
            Box("ClawL", clip, Vector2.zero, new Vector2(10, 10), false);
            Box("ClawR", clip, Vector2.zero, new Vector2(10, 10), false);
            var light = Make<Button>("StarLight", root.transform);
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
            Vector3 home = stick.localPosition;

            Vector2 from = Screen2(stick), to = from + new Vector2(200, 0);
            EngineHost.PointerDown(from);
            Slide(from, to, 10);
            Assert.Equal(to, (Vector2)stick.position);
            Assert.Equal(340f, rocker.localEulerAngles.z, 1);
            EngineHost.Seconds(0.3f);
            Assert.True(clip.localPosition.x > 10f);
            EngineHost.PointerUp(to);

            Assert.Equal(home, stick.localPosition);
            EngineHost.Seconds(0.2f);
            Assert.Equal(0f, (rocker.localEulerAngles.z + 180f) % 360f - 180f, 1);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void DraggedItemReportsTheCollidersItHoversAndIsDroppedOn()
        {
            var canvas = Canvas();
            var content = Box("Content", canvas, Vector2.zero, new Vector2(Screen.width, Screen.height), false);
            Object.Destroy(content.GetComponent<BoxCollider2D>());
            var dragParent = new GameObject("DragParent").AddComponent<RectTransform>();
            dragParent.SetParent(canvas, false);
            var item = Box("Cup", content, new Vector2(-500, 0), new Vector2(100, 100));
            var drag = item.gameObject.AddComponent<UGUIDrag>();
            drag.dragingParentNode = dragParent;
            var table = Box("Table", content, new Vector2(300, 0), new Vector2(300, 100), false);
            EngineHost.Frame();
            var hovered = new List<Collider2D>();
            var dropped = new List<Collider2D>();
            int outs = 0;
            Transform parentWhileDragging = null;
            drag.OnHoverColliderAction += (d, colls) => { hovered.AddRange(colls); parentWhileDragging = d.transform.parent; };
            drag.OnHoverColliderOutAction += d => outs++;
            drag.OnDropColliderAction += (d, colls) => dropped.AddRange(colls);

            Vector2 from = Screen2(item), over = Screen2(table), away = over + new Vector2(0, 400);
            EngineHost.PointerDown(from);
            Slide(from, over, 8);
            Assert.Equal(table.GetComponent<Collider2D>(), hovered.Last());
            Assert.Equal(dragParent, parentWhileDragging);
            EngineHost.PointerMove(away);
            Assert.Equal(1, outs);
            EngineHost.PointerMove(over + new Vector2(60, 0));
            EngineHost.PointerUp(over + new Vector2(60, 0));

            Assert.Equal(new[] { table.GetComponent<Collider2D>() }, dropped);
            Assert.Equal(content, item.parent);
            Assert.Equal(over + new Vector2(60, 0), (Vector2)item.position);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void PointerListenerTellsWhenTheButtonIsPressed()
        {
            var canvas = Canvas();
            var button = Box("Bell", canvas, new Vector2(100, 100), new Vector2(120, 120));
            var listener = button.gameObject.AddComponent<IPointerListener>();
            GameObject pressed = null;
            listener.OnDown += (go, data) => pressed = go;
            EngineHost.Frame();

            EngineHost.Tap(button.gameObject);

            Assert.Equal(button.gameObject, pressed);
        }
    }
}
