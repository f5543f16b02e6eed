using System.Collections.Generic;
using System.Linq;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests.Scenes
{
    // A room of the newer rooms (MAINAPP.ElsaDex.*, HotFix.*) as its scene holds it for the Drag2D framework:
    // "GameUI" with the room's controllers (UIController, RoomController, InputManager), the scrolled
    // "GameUI/Scroll View/Viewport/Content" where the items lie, are dragged and are released, and a floor drag area
    // along the bottom of the screen. Items and areas are built the way their editor "Init" menus set them up.
    // Build() leaves the room inactive: add the room's objects and set their fields, then Open() wakes the scene.
    public sealed class Drag2DRoom
    {
        // The project's layers (Tags and Layers settings) and the pairs that meet in its 2D collision matrix.
        public const int DragItemLayer = 20, DragAreaLayer = 21, AttachItemLayer = 22, AttachAreaLayer = 23, HoverItemLayer = 24, HoverAreaLayer = 25;
        // The drag-area layer every item and the floor share (DragItem2D's Init adds it to each item).
        public const int Ground = 1;

        public GameObject GameUI;
        public RoomController Controller;
        public InputManager Input;
        public ScrollRect Scroll;
        public RectTransform Content;
        public DragArea2D Floor;

        // Content's local space has its origin at the screen's centre; the floor's top edge is at local y = FloorTop.
        public const float FloorTop = -600f;

        // `inputManager` false: a room whose drags are run by a DragManager instead (the older Drag2D minigames).
        public static Drag2DRoom Build(int roomId = 1, bool inputManager = true)
        {
            // The layer names and the collision matrix are set before any collider is built or any
            // component wakes.
            Layers();
            // The loading mask the controller shows on opening; Open() waits for its instance,
            // "LoadingMask(Clone)", to be gone.
            EngineHost.RegisterResource("LoadingMask", EngineHost.Prefab("LoadingMask", go => go.AddComponent<RectTransform>()));
            var room = new Drag2DRoom();
            // Tagged MainCamera so that Camera.main finds it.
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            var ui = room.GameUI = new GameObject("GameUI");
            // Inactive until Open(), so the controllers' Awake waits until their fields are set by
            // reflection below.
            ui.SetActive(false);
            var canvas = ui.AddComponent<RectTransform>();
            // Centred on the screen and as large as it, which puts Content's origin at the
            // screen's centre.
            canvas.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
            ui.AddComponent<Canvas>();
            var scroll = room.Scroll = Rect("Scroll View", canvas, Vector2.zero, canvas.sizeDelta).gameObject.AddComponent<ScrollRect>();
            var viewport = Rect("Viewport", scroll.transform, Vector2.zero, canvas.sizeDelta);
            room.Content = Rect("Content", viewport, Vector2.zero, canvas.sizeDelta);
            scroll.viewport = viewport;
            scroll.content = room.Content;
            scroll.vertical = false;
            // Centred 50 below FloorTop and 100 tall, it spans y -700 to -600, so its top edge is
            // at FloorTop.
            room.Floor = room.DragArea("Floor", new Vector2(0f, FloorTop - 50f), new Vector2(Screen.width, 100f), Ground);

            room.Controller = ui.AddComponent<RoomController>();
            Set(room.Controller, "_roomID", roomId);
            // Without an InputManager the controller's _inputManager stays unset.
            if (!inputManager) return room;
            room.Input = Rect("InputManager", canvas, Vector2.zero, Vector2.zero).gameObject.AddComponent<InputManager>();
            Set(room.Input, "_draggingParentNode", (Transform)room.Content);
            Set(room.Input, "_releaseParentNode", (Transform)room.Content);
            Set(room.Input, "_scrollRect", scroll);
            Set(room.Controller, "_inputManager", room.Input);
            return room;
        }

        static void Layers()
        {
            int[] layers = { DragItemLayer, DragAreaLayer, AttachItemLayer, AttachAreaLayer, HoverItemLayer, HoverAreaLayer };
            string[] names = { "DragItem", "DragArea", "AttachItem", "AttachArea", "HoverItem", "HoverArea" };
            for (int i = 0; i < layers.Length; i++) EngineHost.SetLayerName(layers[i], names[i]);
            foreach (int a in layers)
                foreach (int b in layers)
                    EngineHost.SetLayerCollision(a, b, a + 1 == b && a % 2 == 0 || b + 1 == a && b % 2 == 0);
        }

        // The scene wakes up; the controller lays the saved items out and refreshes the drag and attach areas twice, a second
        // apart, under its loading mask; the room is ready when the mask is gone.
        public void Open()
        {
            GameUI.SetActive(true);
            // Gives up after 5 seconds.
            if (!EngineHost.Until(() => GameObject.Find("LoadingMask(Clone)") == null, 5f)) throw new System.InvalidOperationException("the room did not open");
        }

        public static RectTransform Rect(string name, Transform parent, Vector2 pos, Vector2 size)
        {
            var rt = new GameObject(name).AddComponent<RectTransform>();
            // false keeps the local values given here instead of preserving the world position.
            rt.SetParent(parent, false);
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            return rt;
        }

        // A drag item standing on its bottom edge at `pos` (Content's space) in `parent` (the floor if none): an Image to grab, a small trigger
        // at its foot that finds the drag areas, a kinematic body, UGUIDrag as the Init menu sets it, and optionally an
        // AttachItem and a HoverItem child listening on the given layers.
        public DragItem2D Item(string name, Vector2 pos, Vector2 size, int[] attachLayers = null, int[] hoverLayers = null, Transform parent = null)
        {
            return Item<DragItem2D>(name, pos, size, attachLayers, hoverLayers, parent);
        }

        public T Item<T>(string name, Vector2 pos, Vector2 size, int[] attachLayers = null, int[] hoverLayers = null, Transform parent = null) where T : DragItem2D
        {
            // The item is built at its parent's origin and then moved, so `pos` is always in
            // Content's space, whatever the parent.
            var item = MakeItem<T>(name, parent ?? Floor.transform, Vector2.zero, size, attachLayers, hoverLayers);
            item.transform.position = Content.TransformPoint(pos);
            return item;
        }

        // The same, at `pos` in `parent`'s space (a prefab's or another room's).
        public static T MakeItem<T>(string name, Transform parent, Vector2 pos, Vector2 size, int[] attachLayers = null, int[] hoverLayers = null) where T : DragItem2D
        {
            var rt = Rect(name, parent, Vector2.zero, size);
            // Bottom-centre pivot: the item's origin is the middle of its bottom edge.
            rt.pivot = new Vector2(0.5f, 0f);
            rt.anchoredPosition = pos;
            return SetUpItem<T>(rt, attachLayers, hoverLayers);
        }

        // A drag item kept as a prefab (outside the scene until instantiated).
        public static T PrefabItem<T>(string name, Vector2 size, int[] attachLayers = null, int[] hoverLayers = null) where T : DragItem2D
        {
            T item = null;
            EngineHost.Prefab(name, go =>
            {
                var rt = (RectTransform)go.transform;
                rt.sizeDelta = size;
                rt.pivot = new Vector2(0.5f, 0f);
                item = SetUpItem<T>(rt, attachLayers, hoverLayers);
            }, typeof(RectTransform));
            return item;
        }

        static T SetUpItem<T>(RectTransform rt, int[] attachLayers, int[] hoverLayers) where T : DragItem2D
        {
            Vector2 size = rt.sizeDelta;
            rt.gameObject.AddComponent<Image>();
            var foot = rt.gameObject.AddComponent<BoxCollider2D>();
            foot.size = new Vector2(10f, 10f);
            // Offset 5 with height 10: the trigger runs from the bottom edge to 10 above it.
            foot.offset = new Vector2(0f, 5f);
            foot.isTrigger = true;
            var body = rt.gameObject.AddComponent<Rigidbody2D>();
            // Kinematic, so gravity and contacts never move it; only dragging does.
            body.bodyType = RigidbodyType2D.Kinematic;
            body.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            var drag = rt.gameObject.AddComponent<UGUIDrag>();
            drag.isDragOriginPoint = true;
            drag.dragOnPointerDown = false;
            drag.dragChangeScale = 1.3f;
            drag.dragingParent = "GameUI/Scroll View/Viewport/Content";
            // For a 200-wide item the offset is (-50, 0). Hold, MoveHeld and Drop subtract it so
            // the origin lands on the target.
            drag.dragOffset = new Vector2(-size.x / 4f, 0f);
            var item = rt.gameObject.AddComponent<T>();
            // Every item takes the Ground layer, the layer the floor accepts.
            Set(item, "_colliderLayer", new List<int> { Ground });
            if (attachLayers != null)
            {
                var a = Rect("AttachItem", rt, Vector2.zero, size);
                // Puts the child at the parent's pivot. Its box, a quarter of the item's size (50
                // by 50 for a 200 by 200 item), is centred on the bottom edge.
                a.localPosition = Vector3.zero;
                var box = a.gameObject.AddComponent<BoxCollider2D>();
                box.size = size / 4f;
                box.isTrigger = true;
                var attach = a.gameObject.AddComponent<AttachItem2D>();
                Set(attach, "_colliderLayer", attachLayers.ToList());
                item.AttachItem = attach;
            }
            if (hoverLayers != null)
            {
                var h = Rect("HoverItem", rt, Vector2.zero, size);
                h.localPosition = Vector3.zero;
                var box = h.gameObject.AddComponent<BoxCollider2D>();
                box.size = size / 4f;
                box.isTrigger = true;
                var hover = h.gameObject.AddComponent<HoverItem2D>();
                Set(hover, "_colliderLayer", hoverLayers.ToList());
                item.HoverItem = hover;
            }
            return item;
        }

        // A drag area taking items of the given layers, its trigger covering its rect (centred at `pos`).
        public DragArea2D DragArea(string name, Vector2 pos, Vector2 size, params int[] layers) { return MakeArea<DragArea2D>(name, Content, pos, size, DragAreaLayer, layers); }

        public static T MakeArea<T>(string name, Transform parent, Vector2 pos, Vector2 size, int layer, params int[] dragLayers) where T : MonoBehaviour
        {
            var rt = Rect(name, parent, pos, size);
            rt.gameObject.layer = layer;
            var box = rt.gameObject.AddComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = true;
            var area = rt.gameObject.AddComponent<T>();
            // Only drag areas take layers here. Attach and hover areas get theirs through their
            // interacts.
            if (area is DragArea2D d) Set(d, "_colliderLayer", dragLayers.ToList());
            return area;
        }

        // An attach area (centred at `pos`) with one attach interact per layer; each snaps items to its own point, the area's centre.
        public AttachArea2D AttachArea(string name, Vector2 pos, Vector2 size, params int[] layers) { return AttachArea(name, Content, pos, size, layers); }

        public static AttachArea2D AttachArea(string name, Transform parent, Vector2 pos, Vector2 size, params int[] layers)
        {
            var area = MakeArea<AttachArea2D>(name, parent, pos, size, AttachAreaLayer);
            var interacts = new List<AttachArea2D.AttachInteract>();
            foreach (int l in layers)
            {
                // A zero-size point at the area's centre.
                var point = Rect("AttachPoint" + l, area.transform, Vector2.zero, Vector2.zero);
                // The allowed and denied lists start empty, not null.
                interacts.Add(new AttachArea2D.AttachInteract { Layer = l, AttachPoint = point, AllowedItems = new List<DragItem2D>(), DeniedItems = new List<DragItem2D>() });
            }
            Set(area, "_attachInteracts", interacts);
            return area;
        }

        // A hover area (centred at `pos`) reacting to hover items of the given layers.
        public HoverArea2D HoverArea(string name, Vector2 pos, Vector2 size, params HoverArea2D.HoverInteract[] interacts) { return HoverArea(name, Content, pos, size, interacts); }

        public static HoverArea2D HoverArea(string name, Transform parent, Vector2 pos, Vector2 size, params HoverArea2D.HoverInteract[] interacts)
        {
            var area = MakeArea<HoverArea2D>(name, parent, pos, size, HoverAreaLayer);
            Set(area, "_hoverInteracts", interacts.ToList());
            return area;
        }

        // Where a point of Content's space is on the screen.
        public Vector2 OnScreen(Vector2 contentPos) { return Content.TransformPoint(contentPos); }

        // The finger takes the item (at the middle of its image) and moves it so that the item's origin ends over `contentPos`
        // (UGUIDrag puts the origin at the finger plus its dragOffset); it stays down there (two frames, see MoveHeld).
        public void Hold(DragItem2D item, Vector2 contentPos, int steps = 8)
        {
            var rt = item.RectTransform;
            // The rect's centre in world space. With the bottom pivot this is half the height
            // above the origin.
            Vector2 from = rt.TransformPoint(rt.rect.center);
            // With dragOffset (-50, 0) the finger ends 50 to the right of the target point.
            Vector2 to = OnScreen(contentPos) - item.Drag.dragOffset;
            EngineHost.PointerDown(from);
            for (int i = 1; i <= steps; i++) EngineHost.PointerMove(from + (to - from) * ((float)i / steps));
            // Two frames, so that a physics step sees the item at its new place.
            EngineHost.Frames(2);
        }

        // Takes the item, drops it with its origin over `contentPos`.
        public void DragTo(DragItem2D item, Vector2 contentPos, int steps = 8)
        {
            Hold(item, contentPos, steps);
            Drop(item, contentPos);
        }

        // The finger holding the item moves so that the item's origin is over `contentPos`, and rests there for two frames
        // (so that a physics step sees the item there).
        public void MoveHeld(DragItem2D item, Vector2 contentPos)
        {
            EngineHost.PointerMove(OnScreen(contentPos) - item.Drag.dragOffset);
            EngineHost.Frames(2);
        }

        // The finger holding the item lets go with the item's origin over `contentPos`.
        public void Drop(DragItem2D item, Vector2 contentPos) { EngineHost.PointerUp(OnScreen(contentPos) - item.Drag.dragOffset); }

        public static void Set(object target, string field, object value)
        {
            // DeclaredOnly finds only fields declared by that type, so the loop climbs the base
            // types to reach fields inherited from them. A name found nowhere throws
            // ArgumentException.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new System.ArgumentException(field);
        }
    }
}
