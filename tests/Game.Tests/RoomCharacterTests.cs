/*
 * Exercises the newer rooms' characters through the RoomTest helpers: BuildRoom fills a room's
 * content through a callback that stores the chair, floor or items in locals the test captured,
 * then AddPerson or PersonOnFloor puts a character in, and DragTo or single pointer steps act on
 * it. Assertions read parents, holder contents, Spine animation names, slot attachments and
 * colours, and PlayerPrefs. Paint and HoldOverHead make and use hover-based colour items;
 * HoldOverHead leaves the pointer down, so the caller chooses how long to hold before PointerUp.
 * Each of the eight tests ends with EngineHost.Errors empty.
 */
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
    // The newer rooms' characters (HotFix.Common.CharacterController), their holders and clothes, the room (RoomController) and its saving (RoomSaveManager).
    public class RoomCharacterTests : RoomTest
    {
        [Fact]
        public void APersonDraggedOntoAChairSitsAndStandsWhenTakenOff()
        {
            // Stays null until BuildRoom runs the scene callback that sets it.
            AttachArea2D chair = null;
            var room = BuildRoom(c => chair = Seat(c, new Vector2(300, 0)));
            var person = AddPerson(room);
            var anim = person.SpineManager;

            DragTo(person.gameObject, (Vector2)chair.transform.position + new Vector2(0, 0));
            // Dropped on the chair, the person is moved under its SeatPoint and plays "14sit".
            Assert.Equal(chair.transform.Find("SeatPoint"), person.transform.parent);
            Assert.Equal("14sit", anim.animationName);

            // Dragging to a free point lifts the person off the seat, which plays "19reset".
            DragTo(person.gameObject, new Vector2(400, 900));
            Assert.NotEqual(chair.transform.Find("SeatPoint"), person.transform.parent);
            Assert.Equal("19reset", anim.animationName);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CommandBarScrollsWhenOneOfItsItemsIsSweptAlongIt()
        {
            // A bar of the characters' command panel (SlideDragBar): a horizontal scroll view whose items are dragged out of it upward.
            var bar = Inactive("Bar");
            var container = Rect("Container", bar.AddComponent<RectTransform>(), new Vector2(Screen.width / 2f, 300), new Vector2(600, 200));
            var scroll = Rect("View", container, Vector2.zero, new Vector2(600, 200)).gameObject.AddComponent<ScrollRect>();
            // The scroll view is its own viewport, 600 wide, over content three times as wide
            // (1800), and it scrolls only across.
            scroll.viewport = (RectTransform)scroll.transform;
            scroll.content = Rect("Content", scroll.transform, Vector2.zero, new Vector2(1800, 200));
            scroll.vertical = false;
            var slide = bar.AddComponent<SlideDragBar>();
            // The bar's private container, content and scroll view are filled before it wakes up.
            Set(slide, "_container", container);
            Set(slide, "_content", scroll.content);
            Set(slide, "_scrollRect", scroll);
            for (int i = 0; i < 6; i++)
            {
                // Items sit at x = 300 * i - 750: -750, -450, -150, 150, 450 and 750, so Command3
                // starts at 150.
                var item = Rect("Command" + i, scroll.content, new Vector2(300 * i - 750, 0), new Vector2(200, 200)).gameObject;
                item.AddComponent<Image>();
                Set(item.AddComponent<CharacterCommandDragItem>(), "_uguiDrag", item.AddComponent<UGUIDrag>());
            }
            // Activated only after all fields are set, so the bar's components wake with them in
            // place.
            bar.SetActive(true);
            EngineHost.Frame();

            var swept = scroll.content.Find("Command3");
            // A sideways drag of 300 pixels, with no upward part, sweeps the bar rather than
            // pulling the item out.
            EngineHost.DragObject(swept.gameObject, EngineHost.ScreenPoint(swept.gameObject) + new Vector2(-300, 0));
            Assert.InRange(scroll.content.anchoredPosition.x, -300f, -250f);  // with the pointer from where the drag began
            // The swept item keeps its place in the content at (150, 0).
            Assert.Equal(new Vector2(150, 0), ((RectTransform)swept).anchoredPosition);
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

            // Dropped on the right hand, the cup becomes its held item, is moved under the hand's
            // "Point" and plays the right-hand stand animation.
            DragTo(cup.gameObject, EngineHost.ScreenPoint(hand.gameObject));
            Assert.Equal(cup, hand.HolderItem);
            Assert.Equal(hand.transform.Find("Point"), cup.transform.parent);
            Assert.Equal("12rights hand\\stand", person.SpineManager.animationName);

            // Dragged away from the hand, the cup is let go and the person plays "19reset".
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
            // While bread is being eaten its drag is off, so it can't be taken back.
            Assert.False(bread.Drag.enabled);
            EngineHost.Seconds(1.1f);
            // A destroyed Unity object compares equal to null through Unity's == overload but is
            // not a null reference, so Assert.Null would not see it.
            Assert.True(bread == null);
            Assert.False(mouth.HasItem());

            DragTo(juice.gameObject, EngineHost.ScreenPoint(mouth.gameObject));
            Assert.Equal(juice, mouth.HolderItem);
            // After 2.1 s the drink is handed back: the mouth is empty and the juice can be
            // dragged again.
            EngineHost.Seconds(2.1f);
            Assert.False(mouth.HasItem());
            Assert.True(juice.Drag.enabled);
            // Until waits up to 2 s for the juice to land back on the floor.
            Assert.True(EngineHost.Until(() => juice.transform.parent == floor.transform, 2f));
            Assert.Empty(EngineHost.Errors);
        }
    
        [Fact]
        public void ItemsAndASeatedPersonComeBackWhereTheyWereWhenTheRoomIsBuiltAgain()
        {
            // The same scene callback builds both rooms, so the second has the same items for the
            // saved state to apply to.
            System.Action<RectTransform> scene = c => { Item("Cup", Floor(c).transform, new Vector2(-600, 0), Hand); Seat(c, new Vector2(300, 0)); };
            var room = BuildRoom(scene);
            var person = AddPerson(room);
            DragTo(person.gameObject, room.Content.Find("Chair/SeatPoint").position);
            var cup = room.Content.Find("Floor/Cup");
            DragTo(cup.gameObject, new Vector2(1500, 500));
            // Dropped at (1500, 500), the cup falls back to the floor; Until waits up to 2 s for
            // that.
            Assert.True(EngineHost.Until(() => cup.parent.name == "Floor", 2f));
            // One more second lets the cup come to rest before its position is read.
            EngineHost.Seconds(1f);
            Vector3 cupAt = cup.localPosition, personAt = person.transform.localPosition;
            // The cup must have moved from where the scene puts it, or its restoration could not
            // be told apart.
            Assert.NotEqual(new Vector3(-600, 0, 0), cupAt);
            // Destroying the room and running a frame clears it before the second build.
            Object.Destroy(room.Ui.gameObject);
            EngineHost.Frame();

            CharacterController again = null;
            // The scene person is named create_model_0, the name the first room's person was saved
            // under, so its saved seat applies.
            room = BuildRoom(c => { scene(c); again = ScenePerson(c.Find("Floor"), "create_model_0"); });
            Assert.Equal(cupAt, room.Content.Find("Floor/Cup").localPosition);
            Assert.Equal(room.Content.Find("Chair/SeatPoint"), again.transform.parent);
            Assert.Equal(personAt, again.transform.localPosition);
            // Restored on the seat, the person plays the sitting animation again.
            Assert.Equal("14sit", again.SpineManager.animationName);
            Assert.Empty(EngineHost.Errors);
        }
    
        [Fact]
        public void AHatPutOnThePersonsHeadIsWornInTheHeadSlot()
        {
            const string bundle = "level42/level42_person_texture.unity3d", art = "Assets/ElsaDex/Level42/Texture/CreatePerson/hat/3";
            // Both hat pictures, "3.png" and "3_1.png", are registered in room 42's texture bundle
            // so the hat can load them.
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
                // Hat index 3 and room 42 are what the saved record "hat-3-42" is made from.
                Set(hat, "_hatIndex", 3);
                Set(hat, "_roomID", 42);
            });
            var person = PersonOnFloor(room, floor);
            // Before it is worn, the hat's front image already shows the hat picture.
            Assert.Equal(art + ".png", hat.ForwardHat.sprite.name);

            // Dropping on the Head holder puts the hat in the skeleton's "head" slot, fully
            // opaque.
            DragTo(hat.gameObject, EngineHost.ScreenPoint(person.transform.Find("Holders(Clone)/Head").gameObject));
            var slot = person.SpineManager.Model.Skeleton.FindSlot("head");
            Assert.Equal(art + ".png", slot.Attachment.Sprite.name);
            Assert.Equal(1f, slot.A);
            // The worn hat is saved under create_model_0_0, and the hat item itself is destroyed.
            Assert.Equal("hat-3-42", PlayerPrefs.GetString("create_model_0_0"));
            Assert.True(hat == null);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AColourHeldOverThePersonsHeadTurnsTheSkinToIt()
        {
            DragArea2D floor = null;
            MainApp.CharacterColorSetter paint = null;
            var colour = new Color(0.4f, 0.8f, 0.3f);
            var room = BuildRoom(c => { floor = Floor(c); paint = Paint<MainApp.CharacterColorSetter>(floor.transform, "GreenPaint", colour); });
            var person = PersonOnFloor(room, floor);

            var head = HoldOverHead(paint, person);
            // After 0.5 s of holding the skin has not changed yet; after 1.1 s in all and letting
            // go, it has.
            EngineHost.Seconds(0.5f);
            Assert.NotEqual(colour, person.SpineManager.GetSkinColor());
            EngineHost.Seconds(0.6f);
            EngineHost.PointerUp(head);
            Assert.Equal(colour, person.SpineManager.GetSkinColor());
            var face = person.SpineManager.Model.Skeleton.FindSlot("face_0");
            // The face slot's green matches the colour to 3 decimals.
            Assert.Equal(colour.g, face.G, 3);
            Assert.Empty(EngineHost.Errors);
        }

        // A paint (a room item with a hover part over people's heads) carrying a colour setter.
        static T Paint<T>(Transform floor, string name, Color colour) where T : MainApp.CharacterColorSetter
        {
            // The paint is a hand item whose hover part is a 40 by 40 HeadHover area, through
            // which the setter finds people's heads.
            var paint = Item(name, floor, new Vector2(-600, 0), Hand);
            var hoverItem = HoverPart(paint.transform, new Vector2(40, 40), HeadHover);
            paint.HoverItem = hoverItem;
            var setter = paint.gameObject.AddComponent<T>();
            Set(setter, "_hoverItem", hoverItem);
            Set(setter, "_color", colour);
            Set(setter, "_soundList", new List<string> { "paint" });
            // The effect prefab carries a ParticleSystem and a CharacterFaceEffect.
            Set(setter, "_effectPrefab", EngineHost.Prefab("FaceEffect", null, typeof(ParticleSystem), typeof(MainApp.CharacterFaceEffect)).GetComponent<MainApp.CharacterFaceEffect>());
            return setter;
        }

        // Takes the item over the person's head and holds it there (the finger stays down).
        static Vector2 HoldOverHead(Component item, CharacterController person)
        {
            // Runs from the item's screen point to the HeadHover of the person's holders.
            Vector2 from = EngineHost.ScreenPoint(item.gameObject), to = EngineHost.ScreenPoint(person.transform.Find("Holders(Clone)/HeadHover").gameObject);
            EngineHost.PointerDown(from);
            // Eight even steps end exactly on the head; step 4, for example, is halfway.
            for (int i = 1; i <= 8; i++) EngineHost.PointerMove(from + (to - from) * (i / 8f));
            return to;
        }

        [Fact]
        public void ALipstickHeldOverThePersonsHeadPaintsTheirMouth()
        {
            const string art = "Assets/ElsaDex/Level2/Texture/CreatePerson/mouth/adult/5.png";
            Art("level2/level2_person_texture.unity3d", art);
            DragArea2D floor = null;
            MAINAPP.ElsaDex.Level20.Scripts.CharacterMouthColorSetter lipstick = null;
            var red = new Color(0.9f, 0.1f, 0.2f);
            var room = BuildRoom(c =>
            {
                floor = Floor(c);
                lipstick = Paint<MAINAPP.ElsaDex.Level20.Scripts.CharacterMouthColorSetter>(floor.transform, "Lipstick", red);
                Set(lipstick, "_mouthIndex", 5);
            });
            var person = PersonOnFloor(room, floor);

            var head = HoldOverHead(lipstick, person);
            // Held for 1.2 s before letting go.
            EngineHost.Seconds(1.2f);
            EngineHost.PointerUp(head);
            var mouth = person.SpineManager.Model.Skeleton.FindSlot("mouth");
            Assert.Equal(art, mouth.Attachment.Sprite.name);
            // Red and blue of the mouth slot match the lipstick colour to 3 decimals, with alpha
            // at 1.
            Assert.Equal(red.r, mouth.R, 3);
            Assert.Equal(red.b, mouth.B, 3);
            Assert.Equal(1f, mouth.A);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
