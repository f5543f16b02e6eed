using System.Collections.Generic;
using System.Linq;
using HotFix.Common;
using MAINAPP.ElsaDex.Level13.Common.Common;
using MAINAPP.ElsaDex.Level13.Common.Interact;
using MainApp.Script.Drag2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CharacterController = HotFix.Common.CharacterController;

namespace Game.Tests
{
    // Issue 9: the newer rooms' characters (HotFix.Common.CharacterController), their holders and clothes, the room (RoomController) and its saving (RoomSaveManager).
    public class RoomCharacterTests : EngineTest
    {
        const int RoomId = 2;
        // Attach layers the rooms' items and holders share: hands, food, drinks (mouth), hats (head); 100 is also the head's hover layer.
        const int Hand = 102, Eat = 100, Drink = 106, Hat = 103, HeadHover = 100;

        // The room scene: "GameUI" (UIController, RoomController) holding the room's content, the drag parent and the people panel ("Content1").
        protected class Room
        {
            public UIController Ui;
            public RoomController Controller;
            public RectTransform Content, Panel, DragParent;
        }

        static RectTransform Rect(string name, Transform parent, Vector2 pos, Vector2 size)
        {
            var rt = new GameObject(name).AddComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            return rt;
        }

        // The skeleton of the model bundle's "adult": AdultSpine's slots with their setup attachments and the animations the characters play.
        static GameObject AdultModel()
        {
            return EngineHost.Prefab("adult", go =>
            {
                go.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 600);
                var rig = go.AddComponent<AdultSpine>();
                rig.InitBoneList();
                var slots = rig.boneList.Select(b => new KeyValuePair<string, string>(b.slotName, b.displayName)).ToList();
                var anims = new[] { "10two hands\\face", "2huxi", "11left hand\\stand", "12rights hand\\stand", "14sit", "15left hand\\sit", "16rights hand\\sit", "19reset", "30eat" };
                var graphic = go.AddComponent<SkeletonGraphic>();
                graphic.skeletonDataAsset = SkeletonDataAsset.Create("adult", slots, new[] { "default" }, anims.ToDictionary(a => a, a => 1f));
                graphic.separatorSlotNames = slots.Select(s => s.Key).ToArray();
                rig.age = "adult";
                Rect("effect", go.transform, Vector2.zero, new Vector2(10, 10));
            }, typeof(RectTransform));
        }

        // A holder of the character's holder container: an attach area over a bone, taking items of the given layers.
        static T Holder<T>(Transform parent, string name, Vector2 pos, params int[] layers) where T : CharacterItemHolder
        {
            var rt = Rect(name, parent, pos, new Vector2(80, 80));
            rt.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
            var area = rt.gameObject.AddComponent<AttachArea2D>();
            var point = Rect("Point", rt, Vector2.zero, Vector2.zero);
            Set(area, "_attachInteracts", layers.Select(l => new AttachArea2D.AttachInteract { Layer = l, AttachPoint = point, MaxAttachCount = 1 }).ToList());
            Set(area, "_sendOnAttachFinishedEvent", true);
            return rt.gameObject.AddComponent<T>();
        }

        static CharacterHolderContainer AdultHolders()
        {
            return EngineHost.Prefab("AdultHolders", go =>
            {
                go.AddComponent<RectTransform>().sizeDelta = new Vector2(317, 400);
                var c = go.AddComponent<CharacterHolderContainer>();
                c.LeftHandHolder = Holder<CharacterItemHolder>(go.transform, "LeftHand", new Vector2(-112, 200), Hand);
                c.RightHandHolder = Holder<CharacterItemHolder>(go.transform, "RightHand", new Vector2(114, 200), Hand);
                c.MouthHolder = Holder<CharacterMouthItemHolder>(go.transform, "Mouth", new Vector2(0, 330), Eat, Drink);
                c.HeadHolder = Holder<CharacterItemHolder>(go.transform, "Head", new Vector2(0, 420), Hat);
                var hover = Rect("HeadHover", go.transform, new Vector2(0, 380), new Vector2(120, 120));
                hover.gameObject.AddComponent<BoxCollider2D>().size = hover.sizeDelta;
                hover.GetComponent<BoxCollider2D>().isTrigger = true;
                Set(hover.gameObject.AddComponent<HoverArea2D>(), "_hoverInteracts", new List<HoverArea2D.HoverInteract> { new HoverArea2D.HoverInteract { Layer = HeadHover, MaxHoverCount = -1 } });
            }).GetComponent<CharacterHolderContainer>();
        }

        // The room's person prefab (UIController.adult): a Drag2D item with the older rooms' player, its body colliders, hands and particles, and the character controller.
        static Transform PersonPrefab()
        {
            return EngineHost.Prefab("person", go =>
            {
                var rt = go.AddComponent<RectTransform>();
                rt.sizeDelta = new Vector2(317, 400);
                go.AddComponent<Image>();
                var item = go.AddComponent<DragItem2D>();
                Set(item, "_colliderLayer", new List<int> { 1 });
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
                Set(attachItem, "_colliderLayer", new List<int> { Layer.SittableFurniture });
                Set(attachItem, "_attachInfos", new List<AttachItem2D.AttachInfo>());
                item.AttachItem = attachItem;
                var cc = go.AddComponent<CharacterController>();
                Set(cc, "_sitLayer", Layer.SittableFurniture);
                Set(cc, "_rectTransformScaller", scaller);
                Set(cc, "_dragToolPlayer", player);
                Set(cc, "_adultCharacterHolderContainerPrefab", AdultHolders());
            }).transform;
        }

        // Builds the room scene (fill adds the room's own objects to its content) and wakes it up, then waits until the room has put its items back and lifted its loading mask; the map has recorded the room as the last one entered.
        protected static Room BuildRoom(System.Action<RectTransform> fill = null)
        {
            PlayerPrefs.SetInt("last_app_id", RoomId);
            EngineHost.RegisterResource("LoadingMask", EngineHost.Prefab("LoadingMask", null, typeof(RectTransform)));
            EngineHost.RegisterBundleAsset("mainapp/mainapp_model.unity3d", "adult", AdultModel());
            var gameUI = Inactive("GameUI");
            var canvas = gameUI.AddComponent<RectTransform>();
            canvas.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            canvas.sizeDelta = new Vector2(Screen.width, Screen.height);
            var bg = Rect("BG", canvas, Vector2.zero, canvas.sizeDelta);
            var scrollView = Rect("Scroll View", bg, Vector2.zero, canvas.sizeDelta);
            var content = Rect("Content", Rect("Viewport", scrollView, Vector2.zero, canvas.sizeDelta), Vector2.zero, canvas.sizeDelta);
            var scroll = scrollView.gameObject.AddComponent<ScrollRect>();
            scroll.content = content;
            var panel = Rect("Content1", canvas, new Vector2(0, -600), new Vector2(1700, 424));
            panel.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1700, 424);
            var dragParent = Rect("DragParent", canvas, Vector2.zero, canvas.sizeDelta);
            var room = new Room { Content = content, Panel = panel, DragParent = dragParent };
            room.Ui = gameUI.AddComponent<UIController>();
            room.Ui.cont = content;
            room.Ui.adult = PersonPrefab();
            room.Ui.peopleContent = panel;
            room.Ui.pageDot = Rect("pagedot", canvas, Vector2.zero, Vector2.zero);
            var input = Make<InputManager>("InputManager", canvas);
            Set(input, "_draggingParentNode", (Transform)dragParent);
            Set(input, "_releaseParentNode", (Transform)content);
            Set(input, "_scrollRect", scroll);
            room.Controller = gameUI.AddComponent<RoomController>();
            Set(room.Controller, "_roomID", RoomId);
            Set(room.Controller, "_inputManager", input);
            fill?.Invoke(content);
            gameUI.SetActive(true);
            Assert.True(EngineHost.Until(() => GameObject.Find("LoadingMask(Clone)") == null, 3f));
            return room;
        }

        // A person made in the create-person page joins the people panel (UIController.AddPeople), as the page does.
        protected static CharacterController AddPerson(Room room, int index = 0)
        {
            PlayerPrefs.SetString("create_model_" + index + "_age", "adult");
            room.Ui.AddPeople(index);
            CharacterController person = null;
            room.Controller.OnModelLoaded += c => person = c;
            Assert.True(EngineHost.Until(() => person != null, 2f));
            return person;
        }

        // A seat of the room: an attach area of the sittable layer with its seat point.
        static AttachArea2D Seat(Transform parent, Vector2 pos)
        {
            var rt = Rect("Chair", parent, pos, new Vector2(200, 200));
            rt.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(200, 200);
            var area = rt.gameObject.AddComponent<AttachArea2D>();
            var point = Rect("SeatPoint", rt, new Vector2(0, 20), Vector2.zero);
            Set(area, "_attachInteracts", new List<AttachArea2D.AttachInteract> { new AttachArea2D.AttachInteract { Layer = Layer.SittableFurniture, AttachPoint = point, MaxAttachCount = 1 } });
            return area;
        }

        // The room's floor: a drag area where dropped items and people land.
        static DragArea2D Floor(Transform parent)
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
            rt.GetComponent<BoxCollider2D>().size = new Vector2(10, 10);
            rt.GetComponent<BoxCollider2D>().isTrigger = true;
            rt.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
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
        protected static CharacterController PersonOnFloor(Room room, DragArea2D floor)
        {
            var person = AddPerson(room);
            DragTo(person.gameObject, new Vector2(700, 500));
            Assert.True(EngineHost.Until(() => person.transform.parent == floor.transform, 3f));
            return person;
        }

        // A person the room's scene holds: the person prefab with its model put inside, as UIController.ResizeModel puts it.
        static CharacterController ScenePerson(Transform parent, string name)
        {
            var ui = parent.root.GetComponent<UIController>();
            var person = Object.Instantiate(ui.adult, parent);
            person.name = name;
            var model = Object.Instantiate(AdultModel()).GetComponent<ModelSpineManager>();
            model.modelName = name;
            ui.ResizeModel(model.transform, person);
            return person.GetComponent<CharacterController>();
        }

        static void DragTo(GameObject target, Vector2 to)
        {
            EngineHost.DragObject(target, to, 8);
            EngineHost.Frames(2);
        }

        [Fact]
        public void APersonDraggedOntoAChairSitsAndStandsWhenTakenOff()
        {
            AttachArea2D chair = null;
            var room = BuildRoom(c => chair = Seat(c, new Vector2(300, 0)));
            var person = AddPerson(room);
            var anim = person.SpineManager;

            DragTo(person.gameObject, (Vector2)chair.transform.position + new Vector2(0, 0));
            Assert.Equal(chair.transform.Find("SeatPoint"), person.transform.parent);
            Assert.Equal("14sit", anim.animationName);

            DragTo(person.gameObject, new Vector2(400, 900));
            Assert.NotEqual(chair.transform.Find("SeatPoint"), person.transform.parent);
            Assert.Equal("19reset", anim.animationName);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AnItemGivenToAHandIsHeldAndLetGoWhenTakenAway()
        {
            DragArea2D floor = null;
            DragItem2D cup = null;
            var room = BuildRoom(c => { floor = Floor(c); cup = Item("Cup", floor.transform, new Vector2(-600, 0), Hand); });
            var person = PersonOnFloor(room, floor);
            var hand = person.RightHandHolder;

            DragTo(cup.gameObject, EngineHost.ScreenPoint(hand.gameObject));
            Assert.Equal(cup, hand.HolderItem);
            Assert.Equal(hand.transform.Find("Point"), cup.transform.parent);
            Assert.Equal("12rights hand\\stand", person.SpineManager.animationName);

            DragTo(cup.gameObject, new Vector2(300, 300));
            Assert.False(hand.HasItem());
            Assert.Equal("19reset", person.SpineManager.animationName);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void FoodPutToTheMouthIsEatenAndADrinkIsGivenBack()
        {
            DragArea2D floor = null;
            DragItem2D bread = null, juice = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                bread = Item("Bread", floor.transform, new Vector2(-600, 0), Eat);
                juice = Item("Juice", floor.transform, new Vector2(-400, 0), Drink);
            });
            var person = PersonOnFloor(room, floor);
            var mouth = person.MouthHolder;

            DragTo(bread.gameObject, EngineHost.ScreenPoint(mouth.gameObject));
            Assert.Equal(bread, mouth.HolderItem);
            Assert.False(bread.Drag.enabled);
            EngineHost.Seconds(1.1f);
            Assert.True(bread == null);
            Assert.False(mouth.HasItem());

            DragTo(juice.gameObject, EngineHost.ScreenPoint(mouth.gameObject));
            Assert.Equal(juice, mouth.HolderItem);
            EngineHost.Seconds(2.1f);
            Assert.False(mouth.HasItem());
            Assert.True(juice.Drag.enabled);
            Assert.True(EngineHost.Until(() => juice.transform.parent == floor.transform, 2f));
            Assert.Empty(EngineHost.Errors);
        }
    
        [Fact]
        public void ItemsAndASeatedPersonComeBackWhereTheyWereWhenTheRoomIsBuiltAgain()
        {
            System.Action<RectTransform> scene = c => { Item("Cup", Floor(c).transform, new Vector2(-600, 0), Hand); Seat(c, new Vector2(300, 0)); };
            var room = BuildRoom(scene);
            var person = AddPerson(room);
            DragTo(person.gameObject, room.Content.Find("Chair/SeatPoint").position);
            var cup = room.Content.Find("Floor/Cup");
            DragTo(cup.gameObject, new Vector2(1500, 500));
            Assert.True(EngineHost.Until(() => cup.parent.name == "Floor", 2f));
            EngineHost.Seconds(1f);
            Vector3 cupAt = cup.localPosition, personAt = person.transform.localPosition;
            Assert.NotEqual(new Vector3(-600, 0, 0), cupAt);
            Object.Destroy(room.Ui.gameObject);
            EngineHost.Frame();

            CharacterController again = null;
            room = BuildRoom(c => { scene(c); again = ScenePerson(c.Find("Floor"), "create_model_0"); });
            Assert.Equal(cupAt, room.Content.Find("Floor/Cup").localPosition);
            Assert.Equal(room.Content.Find("Chair/SeatPoint"), again.transform.parent);
            Assert.Equal(personAt, again.transform.localPosition);
            Assert.Equal("14sit", again.SpineManager.animationName);
            Assert.Empty(EngineHost.Errors);
        }
    
        static Sprite Art(string bundle, string path)
        {
            var sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            sprite.name = path;
            EngineHost.RegisterBundleAsset(bundle, path, sprite);
            return sprite;
        }

        [Fact]
        public void AHatPutOnThePersonsHeadIsWornInTheHeadSlot()
        {
            const string bundle = "level42/level42_person_texture.unity3d", art = "Assets/ElsaDex/Level42/Texture/CreatePerson/hat/3";
            Art(bundle, art + ".png");
            Art(bundle, art + "_1.png");
            DragArea2D floor = null;
            MAINAPP.ElsaDex.Level42.Scripts.HatSample hat = null;
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                var item = Item("Hat3", floor.transform, new Vector2(-600, 0), Hat);
                hat = item.gameObject.AddComponent<MAINAPP.ElsaDex.Level42.Scripts.HatSample>();
                Set(hat, "_dragItem2D", item);
                Set(hat, "_canvasGroup", item.gameObject.AddComponent<CanvasGroup>());
                Set(hat, "_hat_0", Rect("hat_0", item.transform, Vector2.zero, new Vector2(80, 80)).gameObject.AddComponent<Image>());
                Set(hat, "_hat_1", Rect("hat_1", item.transform, Vector2.zero, new Vector2(80, 80)).gameObject.AddComponent<Image>());
                Set(hat, "_hatIndex", 3);
                Set(hat, "_roomID", 42);
            });
            var person = PersonOnFloor(room, floor);
            Assert.Equal(art + ".png", hat.ForwardHat.sprite.name);

            DragTo(hat.gameObject, EngineHost.ScreenPoint(person.transform.Find("AdultHolders(Clone)/Head").gameObject));
            var slot = person.SpineManager.Model.Skeleton.FindSlot("head");
            Assert.Equal(art + ".png", slot.Attachment.Sprite.name);
            Assert.Equal(1f, slot.A);
            Assert.Equal("hat-3-42", PlayerPrefs.GetString("create_model_0_0"));
            Assert.True(hat == null);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AColourHeldOverThePersonsHeadTurnsTheSkinToIt()
        {
            DragArea2D floor = null;
            DragItem2D brush = null;
            var colour = new Color(0.4f, 0.8f, 0.3f);
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                brush = Item("GreenPaint", floor.transform, new Vector2(-600, 0), Hand);
                var hover = Rect("HoverItem", brush.transform, Vector2.zero, new Vector2(40, 40));
                hover.gameObject.AddComponent<BoxCollider2D>().size = hover.sizeDelta;
                hover.GetComponent<BoxCollider2D>().isTrigger = true;
                var hoverItem = hover.gameObject.AddComponent<HoverItem2D>();
                Set(hoverItem, "_colliderLayer", new List<int> { HeadHover });
                brush.HoverItem = hoverItem;
                var setter = brush.gameObject.AddComponent<MainApp.CharacterColorSetter>();
                Set(setter, "_hoverItem", hoverItem);
                Set(setter, "_color", colour);
                Set(setter, "_soundList", new List<string> { "paint" });
                Set(setter, "_effectPrefab", EngineHost.Prefab("FaceEffect", null, typeof(ParticleSystem), typeof(MainApp.CharacterFaceEffect)).GetComponent<MainApp.CharacterFaceEffect>());
            });
            var person = PersonOnFloor(room, floor);

            Vector2 from = EngineHost.ScreenPoint(brush.gameObject), to = EngineHost.ScreenPoint(person.transform.Find("AdultHolders(Clone)/HeadHover").gameObject);
            EngineHost.PointerDown(from);
            for (int i = 1; i <= 8; i++) EngineHost.PointerMove(from + (to - from) * (i / 8f));
            EngineHost.Seconds(0.5f);
            Assert.NotEqual(colour, person.SpineManager.GetSkinColor());
            EngineHost.Seconds(0.6f);
            EngineHost.PointerUp(to);
            Assert.Equal(colour, person.SpineManager.GetSkinColor());
            var face = person.SpineManager.Model.Skeleton.FindSlot("face_0");
            Assert.Equal(colour.g, face.G, 3);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
