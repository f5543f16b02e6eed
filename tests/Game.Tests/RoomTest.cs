using System.Collections.Generic;
using System.Linq;
using HotFix.Common;
using MAINAPP.ElsaDex.Level13.Common.Common;
using MAINAPP.ElsaDex.Level13.Common.Interact;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CharacterController = HotFix.Common.CharacterController;

namespace Game.Tests
{
    // The newer rooms' scene as the tests build it: "GameUI" with UIController, RoomController and InputManager, the room's content with its floor,
    // the people panel, and people made from the room's person prefab (a Drag2D item with HotFix.Common.CharacterController, its holders and its Spine model).
    public abstract class RoomTest : EngineTest
    {
        /// <summary>
        /// Used both as the stored "last_app_id" and as the controller's "_roomID".
        /// </summary>
        protected const int RoomId = 2;
        // Attach layers the rooms' items and holders share: hands, food, drinks (mouth), hats (head); 100 is also the head's hover layer.
        protected const int Hand = 102, Eat = 100, Drink = 106, Hat = 103, HeadHover = 100;
        // The chest's left and right holders (the defibrillator's pads: 114 and 115, as Defibrillators reads them).
        protected const int LeftChest = 114, RightChest = 115;
        // Where a person stands in a room's machine (gates, cabins, beds...): a layer of the person's attach part besides the seats'.
        protected const int Stand = 2;

        // The room scene: "GameUI" (UIController, RoomController) holding the room's content, the drag parent and the people panel ("Content1").
        protected class Room
        {
            public UIController Ui;
            public RoomController Controller;
            public RectTransform Content;
        }

        protected static RectTransform Rect(string name, Transform parent, Vector2 pos, Vector2 size)
        {
            var rt = new GameObject(name).AddComponent<RectTransform>();
            // With worldPositionStays false, the position and size below are local to parent.
            rt.SetParent(parent, false);
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            return rt;
        }

        // A model of the model bundle ("adult", "kid"): its Spine rig's slots with their setup attachments and the animations the characters play.
        protected static GameObject Model(string age = "adult")
        {
            return EngineHost.Prefab(age, go =>
            {
                go.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 600);
                // The cast gives both branches of the conditional a common type,
                // ModelSpineManager.
                var rig = age == "kid" ? (ModelSpineManager)go.AddComponent<KidSpine>() : go.AddComponent<AdultSpine>();
                // Fills boneList, which the slot list below is read from.
                rig.InitBoneList();
                var slots = rig.boneList.Select(b => new KeyValuePair<string, string>(b.slotName, b.displayName)).ToList();
                var anims = new[] { "10two hands\\face", "2huxi", "11left hand\\stand", "12rights hand\\stand", "14sit", "15left hand\\sit", "16rights hand\\sit", "19reset", "30eat" };
                var graphic = go.AddComponent<SkeletonGraphic>();
                // The slot pairs become the setup attachments under the single "default" skin, and
                // every listed animation lasts 1 second.
                graphic.skeletonDataAsset = SkeletonDataAsset.Create(age, slots, new[] { "default" }, anims.ToDictionary(a => a, a => 1f));
                graphic.separatorSlotNames = slots.Select(s => s.Key).ToArray();
                rig.age = age;
                Rect("effect", go.transform, Vector2.zero, new Vector2(10, 10));
            }, typeof(RectTransform));
        }

        // A holder of the character's holder container: an attach area over a bone, taking items of the given layers.
        protected static T Holder<T>(Transform parent, string name, Vector2 pos, params int[] layers) where T : CharacterItemHolder
        {
            var rt = Rect(name, parent, pos, new Vector2(80, 80));
            rt.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
            var area = rt.gameObject.AddComponent<AttachArea2D>();
            var point = Rect("Point", rt, Vector2.zero, Vector2.zero);
            // Every layer attaches at the same single point and holds at most one item.
            Set(area, "_attachInteracts", layers.Select(l => new AttachArea2D.AttachInteract { Layer = l, AttachPoint = point, MaxAttachCount = 1 }).ToList());
            Set(area, "_sendOnAttachFinishedEvent", true);
            return rt.gameObject.AddComponent<T>();
        }

        protected static CharacterHolderContainer Holders()
        {
            return EngineHost.Prefab("Holders", go =>
            {
                go.AddComponent<RectTransform>().sizeDelta = new Vector2(317, 400);
                var c = go.AddComponent<CharacterHolderContainer>();
                c.LeftHandHolder = Holder<CharacterItemHolder>(go.transform, "LeftHand", new Vector2(-112, 200), Hand);
                c.RightHandHolder = Holder<CharacterItemHolder>(go.transform, "RightHand", new Vector2(114, 200), Hand);
                c.MouthHolder = Holder<CharacterMouthItemHolder>(go.transform, "Mouth", new Vector2(0, 330), Eat, Drink);
                c.HeadHolder = Holder<CharacterItemHolder>(go.transform, "Head", new Vector2(0, 420), Hat);
                c.LeftChestHolder = Holder<CharacterItemHolder>(go.transform, "LeftChest", new Vector2(-50, 230), LeftChest);
                c.RightChestHolder = Holder<CharacterItemHolder>(go.transform, "RightChest", new Vector2(50, 230), RightChest);
                var hover = Rect("HeadHover", go.transform, new Vector2(0, 380), new Vector2(120, 120));
                hover.gameObject.AddComponent<BoxCollider2D>().size = hover.sizeDelta;
                hover.GetComponent<BoxCollider2D>().isTrigger = true;
                Set(hover.gameObject.AddComponent<HoverArea2D>(), "_hoverInteracts", new List<HoverArea2D.HoverInteract> { new HoverArea2D.HoverInteract { Layer = HeadHover, MaxHoverCount = -1 } });
            }).GetComponent<CharacterHolderContainer>();
        }

        // The room's person prefab (UIController.adult): a Drag2D item with the older rooms' player, its body colliders, hands and particles, and the character controller.
        protected static Transform PersonPrefab(System.Action<GameObject> extra = null)
        {
            return EngineHost.Prefab("person", go =>
            {
                var rt = go.AddComponent<RectTransform>();
                rt.sizeDelta = new Vector2(317, 400);
                go.AddComponent<Image>();
                var item = go.AddComponent<DragItem2D>();
                // Layer 1 is also the floor's drag layer, so a dropped person can land on the
                // floor.
                Set(item, "_colliderLayer", new List<int> { 1 });
                // These components are read back right after DragItem2D is added, so they come
                // with it.
                go.GetComponent<BoxCollider2D>().size = new Vector2(10, 10);
                go.GetComponent<BoxCollider2D>().isTrigger = true;
                go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                go.GetComponent<UGUIDrag>().dragChangeScale = 1.3f;
                var player = go.AddComponent<MAINAPP.DragToolPlayerSimple>();
                player.ColLayers = "";
                var scaller = go.AddComponent<RectTransformScaller>();
                foreach (var part in new[] { "body", "body_1", "Head", "Hair" })
                {
                    var c = Rect(part, go.transform, Vector2.zero, new Vector2(100, 100)).gameObject.AddComponent<BoxCollider2D>();
                    c.isTrigger = true;
                    c.gameObject.SetActive(false);
                }
                Rect("HandL", go.transform, Vector2.zero, Vector2.zero);
                Rect("HandR", go.transform, Vector2.zero, Vector2.zero);
                Rect("particle_eat", go.transform, Vector2.zero, Vector2.zero).gameObject.AddComponent<Particle2DSystem>();
                Rect("particle_logo", go.transform, Vector2.zero, Vector2.zero);
                var attach = Rect("AttachItem", go.transform, new Vector2(0, 0), new Vector2(80, 100));
                attach.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(80, 100);
                attach.GetComponent<BoxCollider2D>().isTrigger = true;
                var attachItem = attach.gameObject.AddComponent<AttachItem2D>();
                // The person's attach part fits the seats' sittable layer and the machines' Stand
                // layer, so it can sit or stand in them.
                Set(attachItem, "_colliderLayer", new List<int> { Layer.SittableFurniture, Stand });
                Set(attachItem, "_attachInfos", new List<AttachItem2D.AttachInfo>());
                item.AttachItem = attachItem;
                var cc = go.AddComponent<CharacterController>();
                // The same layer the seats' attach areas take, so sitting is recognised there.
                Set(cc, "_sitLayer", Layer.SittableFurniture);
                Set(cc, "_rectTransformScaller", scaller);
                Set(cc, "_dragToolPlayer", player);
                // Each age gets its own holder container built by its own Holders call; the two
                // are not shared.
                Set(cc, "_adultCharacterHolderContainerPrefab", Holders());
                Set(cc, "_kidCharacterHolderContainerPrefab", Holders());
                // Runs last, after the controller's fields are set, so a test can add parts or
                // override any of them.
                extra?.Invoke(go);
            }).transform;
        }

        // Builds the room scene (fill adds the room's own objects to its content) and wakes it up, then waits until the room has put its items back and lifted its loading mask; the map has recorded the room as the last one entered.
        protected static Room BuildRoom(System.Action<RectTransform> fill = null, System.Action<GameObject> personParts = null)
        {
            // Written before the scene wakes, with the same id the controller gets as "_roomID";
            // the two must match.
            PlayerPrefs.SetInt("last_app_id", RoomId);
            EngineHost.RegisterResource("LoadingMask", EngineHost.Prefab("LoadingMask", null, typeof(RectTransform)));
            EngineHost.RegisterBundleAsset("mainapp/mainapp_model.unity3d", "adult", Model("adult"));
            EngineHost.RegisterBundleAsset("mainapp/mainapp_model.unity3d", "kid", Model("kid"));
            // The scene is built inactive so every component and private field is in place before
            // the room's components wake; activating it at the end runs their startup once, with
            // the full set-up.
            var gameUI = Inactive("GameUI");
            var canvas = gameUI.AddComponent<RectTransform>();
            canvas.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
            var bg = Rect("BG", canvas, Vector2.zero, canvas.sizeDelta);
            var scrollView = Rect("Scroll View", bg, Vector2.zero, canvas.sizeDelta);
            var content = Rect("Content", Rect("Viewport", scrollView, Vector2.zero, canvas.sizeDelta), Vector2.zero, canvas.sizeDelta);
            var scroll = scrollView.gameObject.AddComponent<ScrollRect>();
            scroll.content = content;
            // The people panel lies 600 below the centre, and its collider covers the whole panel.
            var panel = Rect("Content1", canvas, new Vector2(0, -600), new Vector2(1700, 424));
            panel.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1700, 424);
            var dragParent = Rect("DragParent", canvas, Vector2.zero, canvas.sizeDelta);
            var room = new Room { Content = content };
            room.Ui = gameUI.AddComponent<UIController>();
            room.Ui.cont = content;
            room.Ui.adult = PersonPrefab(personParts);
            room.Ui.peopleContent = panel;
            room.Ui.pageDot = Rect("pagedot", canvas, Vector2.zero, Vector2.zero);
            var input = Make<InputManager>("InputManager", canvas);
            // Dragged items move under the drag parent while held; released ones go back into the
            // content.
            Set(input, "_draggingParentNode", (Transform)dragParent);
            Set(input, "_releaseParentNode", (Transform)content);
            Set(input, "_scrollRect", scroll);
            room.Controller = gameUI.AddComponent<RoomController>();
            Set(room.Controller, "_roomID", RoomId);
            Set(room.Controller, "_inputManager", input);
            // The room's own objects are added before activation, so they already sit in the
            // content when the room wakes and restores its items.
            fill?.Invoke(content);
            gameUI.SetActive(true);
            // The room instantiates the "LoadingMask" resource registered above; its clone
            // disappearing marks the end of loading. The test fails if it is still there after 3
            // seconds.
            Assert.True(EngineHost.Until(() => GameObject.Find("LoadingMask(Clone)") == null, 3f));
            return room;
        }

        // A person made in the create-person page joins the people panel (UIController.AddPeople), as the page does.
        protected static CharacterController AddPerson(Room room, int index = 0, string age = "adult")
        {
            // The age is stored under the same index AddPeople receives, so each index reads its
            // own age.
            PlayerPrefs.SetString("create_model_" + index + "_age", age);
            room.Ui.AddPeople(index);
            CharacterController person = null;
            room.Controller.OnModelLoaded += c => person = c;
            // Fails the test if no model has been loaded within 2 seconds.
            Assert.True(EngineHost.Until(() => person != null, 2f));
            return person;
        }

        // An attach area of a room's item, taking items of the given layer at its point (the point's child named "Point").
        protected static AttachArea2D Area(string name, Transform parent, Vector2 pos, Vector2 size, int layer, int max = 1)
        {
            var rt = Rect(name, parent, pos, size);
            rt.gameObject.AddComponent<BoxCollider2D>().size = size;
            var area = rt.gameObject.AddComponent<AttachArea2D>();
            var point = Rect("Point", rt, Vector2.zero, Vector2.zero);
            Set(area, "_attachInteracts", new List<AttachArea2D.AttachInteract> { new AttachArea2D.AttachInteract { Layer = layer, AttachPoint = point, MaxAttachCount = max } });
            return area;
        }

        // A hover part (HoverItem2D) of an item, hovering areas of the given layers.
        protected static HoverItem2D HoverPart(Transform item, Vector2 size, params int[] layers)
        {
            var rt = Rect("Hover", item, Vector2.zero, size);
            rt.gameObject.AddComponent<BoxCollider2D>().size = size;
            rt.GetComponent<BoxCollider2D>().isTrigger = true;
            var hover = rt.gameObject.AddComponent<HoverItem2D>();
            Set(hover, "_colliderLayer", layers.ToList());
            return hover;
        }

        // A hover area (HoverArea2D) of a room's item for the given layer.
        protected static HoverArea2D HoverZone(string name, Transform parent, Vector2 pos, Vector2 size, int layer)
        {
            var rt = Rect(name, parent, pos, size);
            rt.gameObject.AddComponent<BoxCollider2D>().size = size;
            rt.GetComponent<BoxCollider2D>().isTrigger = true;
            var area = rt.gameObject.AddComponent<HoverArea2D>();
            Set(area, "_hoverInteracts", new List<HoverArea2D.HoverInteract> { new HoverArea2D.HoverInteract { Layer = layer, MaxHoverCount = -1 } });
            return area;
        }

        // A button of a room's machine (InteractButton), its image as the button's target graphic.
        protected static InteractButton Button(string name, Transform parent, Vector2 pos)
        {
            var button = Make<InteractButton>(name, parent);
            // The button's rect is added after Make, so position and size are set on it here.
            var rt = button.gameObject.AddComponent<RectTransform>();
            rt.anchoredPosition = pos;
            rt.sizeDelta = new Vector2(80, 80);
            // The Button and Image are read back right after InteractButton is made, so they come
            // with it.
            button.GetComponent<Button>().targetGraphic = button.GetComponent<Image>();
            return button;
        }

        protected static void Sound(params string[] names)
        {
            // Each sound is registered under "Sounds/" plus its name, as a clip 1 second long.
            foreach (var n in names) EngineHost.RegisterResource("Sounds/" + n, EngineHost.Clip(n, 1f));
        }

        // A seat of the room: an attach area of the sittable layer with its seat point.
        protected static AttachArea2D Seat(Transform parent, Vector2 pos)
        {
            var rt = Rect("Chair", parent, pos, new Vector2(200, 200));
            rt.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(200, 200);
            var area = rt.gameObject.AddComponent<AttachArea2D>();
            // The seat point sits 20 above the chair's centre, where a seated person is placed.
            var point = Rect("SeatPoint", rt, new Vector2(0, 20), Vector2.zero);
            Set(area, "_attachInteracts", new List<AttachArea2D.AttachInteract> { new AttachArea2D.AttachInteract { Layer = Layer.SittableFurniture, AttachPoint = point, MaxAttachCount = 1 } });
            return area;
        }

        // The room's floor: a drag area where dropped items and people land.
        protected static DragArea2D Floor(Transform parent)
        {
            var rt = Rect("Floor", parent, new Vector2(0, -450), new Vector2(2048, 300));
            rt.gameObject.AddComponent<BoxCollider2D>().size = rt.sizeDelta;
            rt.GetComponent<BoxCollider2D>().isTrigger = true;
            var floor = rt.gameObject.AddComponent<DragArea2D>();
            Set(floor, "_colliderLayer", new List<int> { 1 });
            return floor;
        }

        // A room item (a Drag2D item lying on the floor) whose attach part fits the given layers.
        protected static DragItem2D Item(string name, Transform parent, Vector2 pos, params int[] layers)
        {
            var rt = Rect(name, parent, pos, new Vector2(80, 80));
            rt.gameObject.AddComponent<Image>();
            var item = rt.gameObject.AddComponent<DragItem2D>();
            // The drag collider is 10 by 10, far smaller than the 80 by 80 rect, so the drop is
            // judged near the item's centre.
            rt.GetComponent<BoxCollider2D>().size = new Vector2(10, 10);
            rt.GetComponent<BoxCollider2D>().isTrigger = true;
            rt.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            // Layer 1 matches the floor's layer, so the item can be dropped there.
            Set(item, "_colliderLayer", new List<int> { 1 });
            var attach = Rect("AttachItem", rt, Vector2.zero, new Vector2(40, 40));
            attach.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
            attach.GetComponent<BoxCollider2D>().isTrigger = true;
            var attachItem = attach.gameObject.AddComponent<AttachItem2D>();
            Set(attachItem, "_colliderLayer", layers.ToList());
            Set(attachItem, "_attachInfos", new List<AttachItem2D.AttachInfo>());
            item.AttachItem = attachItem;
            return item;
        }

        // A person in the room: made, then dragged from the people panel and dropped onto the floor, where it lands.
        protected static CharacterController PersonOnFloor(Room room, DragArea2D floor, string age = "adult")
        {
            var person = AddPerson(room, 0, age);
            // Dropping it onto the floor needs the target to be a screen position over the floor's
            // area. The floor spans 2048 by 300 and is centred 450 below the content's middle.
            DragTo(person.gameObject, new Vector2(700, 500));
            // The person has landed once the floor has become its parent; the test fails after 3
            // seconds otherwise.
            Assert.True(EngineHost.Until(() => person.transform.parent == floor.transform, 3f));
            return person;
        }

        // A person the room's scene holds: the person prefab with its model put inside, as UIController.ResizeModel puts it.
        protected static CharacterController ScenePerson(Transform parent, string name)
        {
            var ui = parent.root.GetComponent<UIController>();
            // parent must lie under "GameUI", since the person prefab is taken from the
            // UIController on parent's root.
            var person = Object.Instantiate(ui.adult, parent);
            person.name = name;
            var model = Object.Instantiate(Model()).GetComponent<ModelSpineManager>();
            model.modelName = name;
            // Puts the model inside the person and sizes it there, as the room does for people it
            // loads.
            ui.ResizeModel(model.transform, person);
            return person.GetComponent<CharacterController>();
        }

        protected static void DragTo(GameObject target, Vector2 to)
        {
            EngineHost.DragObject(target, to, 8);
            // Two further frames let the drop be handled before callers check where the target
            // ended up.
            EngineHost.Frames(2);
        }

        protected static Sprite Art(string bundle, string path)
        {
            var sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            // Named after its path, the name it is registered under in the bundle.
            sprite.name = path;
            EngineHost.RegisterBundleAsset(bundle, path, sprite);
            return sprite;
        }
    }
}
