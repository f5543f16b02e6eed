/*
 * Tests the Spine character code on prefabs built by RoomParts: a bare AdultSpine for colours and
 * slots, and full characters placed in rooms for sitting, holding, wearing and sleeping. Textures
 * that the code asks for by path are registered into the person bundle under
 * ModelSpineManager.assetPath. Each check reads the skeleton's slots (colour, alpha, attachment
 * sprite name), the animation on track 0 or the PlayerPrefs keys the character saves under. Drags
 * go through EngineHost.DragObject in 8 steps, so the room's own drop handling decides where the
 * dragged object ends up.
 */
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using Game.Tests.Scenes;
using Xunit;

namespace Game.Tests
{
    // The older rooms' Spine characters: ModelSpineManager (as AdultSpine) on the "Anim" object of the character prefab, beside its SkeletonGraphic.
    public class SpineCharacterTests : EngineTest
    {
        const string Bundle = "mainapp/mainapp_person_texture.unity3d";
        /// <summary>
        /// Full asset key of a texture path; the same string becomes the sprite's name, so a slot's
        /// attachment sprite name shows which texture it was given.
        /// </summary>
        static string Art(string path) { return ModelSpineManager.assetPath + path; }

        // The character textures of the person bundle that these tests use; each sprite is named after its path.
        void RegisterArt(params string[] paths)
        {
            foreach (var p in paths)
            {
                // Each texture is a blank 64 by 64 one; only its name matters to the checks.
                var sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
                sprite.name = Art(p);
                EngineHost.RegisterBundleAsset(Bundle, Art(p), sprite);
            }
        }

        // The adult prefab's Anim object: the skeleton file holds the slots that AdultSpine names (each with its setup attachment) and the animations played here.
        static AdultSpine Adult(string modelName)
        {
            var model = RoomParts.AdultAnim(modelName);
            // The model is activated and given three frames so its setup runs before the test
            // touches the skeleton.
            model.gameObject.SetActive(true);
            EngineHost.Frames(3);
            return model;
        }

        static Slot SlotOf(ModelSpineManager m, string slot) { return m.Model.Skeleton.FindSlot(slot); }
        static void Same(Color expected, Slot slot)
        {
            // Compares only r, g and b, to three decimal places; alpha is left out because it is
            // used to show and hide slots, as the glasses test checks.
            Assert.Equal(expected.r, slot.R, 3); Assert.Equal(expected.g, slot.G, 3); Assert.Equal(expected.b, slot.B, 3);
        }

        [Fact]
        public void SkinHairAndGlovesColoursAreSavedAndReadBackByTheNextCharacter()
        {
            RegisterArt("hairfemale/adult/1/hair_0.png", "eye/adult/0.png", "mouth/adult/1.png", "eyebrow/adult/1.png");
            var skin = new Color(0.55f, 0.35f, 0.2f);
            var hair = new Color(0.9f, 0.8f, 0.1f);
            var gloves = new Color(0.2f, 0.4f, 0.9f);
            // An empty model name gives a new character; Save then names it create_model_0, and
            // the second character loads it under that name.
            var first = Adult("");

            first.ChangeSkinColor(skin);
            first.ChangeHairColor(hair);
            first.ChangeGlovesColor(gloves);
            Assert.Equal(skin, first.GetSkinColor());
            // Skin colour is checked on an arm slot here and on the face and calf slots of the
            // reloaded character, so it has to reach more than one slot.
            Same(skin, SlotOf(first, "arm_l_0"));
            Same(hair, SlotOf(first, "hair"));
            // Save must return true and set modelName; the next character reads the colours back
            // only through what was saved under that name.
            Assert.True(first.Save());
            Assert.Equal("create_model_0", first.modelName);

            var next = Adult("create_model_0");
            Same(skin, SlotOf(next, "face_0"));
            Same(skin, SlotOf(next, "calf_r_0"));
            Same(hair, SlotOf(next, "hair"));
            Same(gloves, SlotOf(next, "hand_l"));
            Assert.Equal(hair.r, next.GetHairColor().r, 3);
        }

        [Fact]
        public void GlassesAreWornInTheirSlotAndTakenOff()
        {
            RegisterArt("glasses/3.png");
            var model = Adult("create_model_0");
            var glasses = SlotOf(model, "glasses");
            // Unworn glasses are hidden by alpha 0, not by removing the slot.
            Assert.Equal(0f, glasses.A);

            // Index 3 loads glasses/3.png into the slot, sets its alpha to 1 and saves
            // "glasses-3-0" under create_model_0_2; index 0 hides the glasses again, and
            // GetBoneById(2) then holds "glasses-0-0".
            model.ChangeSlot("glasses", 3, true);
            EngineHost.Frames(2);
            Assert.Equal(Art("glasses/3.png"), glasses.Attachment.Sprite.name);
            Assert.Equal("glasses", glasses.Attachment.Name);
            Assert.Equal(1f, glasses.A);
            Assert.Equal("glasses-3-0", PlayerPrefs.GetString("create_model_0_2"));

            model.ChangeSlot("glasses", 0, true);
            Assert.Equal(0f, glasses.A);
            Assert.Equal("glasses-0-0", model.GetBoneById(2).save);
        }

        /// <summary>
        /// Name of the animation on track 0, or null when nothing plays there.
        /// </summary>
        static string Playing(DragToolPlayer p) { return p.modelSpine.Model.AnimationState.GetCurrent(0)?.Animation.Name; }

        [Fact]
        public void ACharacterDraggedOntoASeatSitsOnIt()
        {
            var room = RoomParts.Build(5);
            var seat = RoomParts.Area("sitroom", room.Content, new Vector2(400f, -200f), new Vector2(200f, 200f));
            var person = RoomParts.Adult("create_model_0", room.Content, new Vector2(-400f, 0f));
            person.gameObject.SetActive(true);
            room.Open();

            // Dropped on the seat's screen point, the character must become a child of the seat,
            // enter state "sit", play "14sit" and sit at local (0, 20, 0).
            EngineHost.DragObject(person.gameObject, EngineHost.ScreenPoint(seat.gameObject), 8);

            Assert.Equal(seat.transform, person.transform.parent);
            Assert.Equal("sit", person.state);
            Assert.Equal("14sit", Playing(person));
            Assert.Equal(new Vector3(0f, 20f, 0f), person.transform.localPosition);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AnItemGivenToACharacterIsHeldInItsHand()
        {
            var room = RoomParts.Room5();
            var person = RoomParts.Adult("create_model_0", room.Content, new Vector2(-300f, 0f));
            var cup = RoomParts.Loaded(RoomParts.Item("020_cup", room.Content, new Vector2(500f, 200f), new Vector2(80f, 80f)).AddComponent<DragToolLevel5>());
            // ColLayers "1" and canHand let the cup be taken when it is dropped on the character's
            // left hand.
            cup.ColLayers = "1";
            cup.canHand = true;
            person.gameObject.SetActive(true);
            cup.gameObject.SetActive(true);
            room.Open();

            EngineHost.DragObject(cup.gameObject, person.handL.position, 8);

            // The cup ends as a child of handL at its origin, is recorded as getObj, and the
            // character plays the left-hand standing animation.
            Assert.Equal(person.handL, cup.transform.parent);
            Assert.Equal(Vector3.zero, cup.transform.localPosition);
            Assert.Equal(cup.transform, person.getObj);
            Assert.Equal("11left hand\\stand", Playing(person));
            Assert.Empty(EngineHost.Errors);
        }

        // The older rooms' cloth (DragToolCloth, its hung and folded pictures "a" and "b") dropped on a character's body is worn: its
        // pictures go into the cloth slots and it is saved on the character; the cloth worn before is what the dragged item now holds.
        [Fact]
        public void AClothDroppedOnACharacterIsWornAndTheOldOneIsHandedBack()
        {
            RegisterArt("cloth/adult/level/2/calf_l.png");
            // The character starts with casual index 0 saved under create_model_0_35. After the
            // drop, that key holds level-2-0 and the cloth holds casual and 0, so the two have
            // swapped.
            PlayerPrefs.SetString("create_model_0_35", "casual-0-0");
            var room = RoomParts.Build(13);
            var person = RoomParts.Adult("create_model_0", room.Content, new Vector2(-300f, 0f), "create_model_0");
            for (int i = 0; i < 4; i++) RoomParts.Rect("sparkle" + i, person.transform.Find("particle_logo"), Vector2.zero, Vector2.zero).gameObject.AddComponent<ParticleSystem>();
            var item = RoomParts.Item("cloth1", room.Content, new Vector2(400f, 200f), new Vector2(150f, 200f));
            foreach (var side in new[] { "a", "b" }) RoomParts.Rect(side, item.transform, Vector2.zero, new Vector2(150f, 200f)).gameObject.AddComponent<UnityEngine.UI.Image>();
            var cloth = RoomParts.Loaded(item.AddComponent<DragToolCloth>());
            cloth.ColLayers = "room";
            // pathName "level" and index 2 select the art under cloth/adult/level/2, registered
            // above for calf_l.
            cloth.pathName = "level";
            cloth.index = 2;
            person.gameObject.SetActive(true);
            item.SetActive(true);
            room.Open();

            EngineHost.DragObject(item, person.transform.Find("body").position, 8);
            EngineHost.Frames(2);

            Assert.Equal(Art("cloth/adult/level/2/calf_l.png"), SlotOf(person.modelSpine, "calf_l").Attachment.Sprite.name);
            Assert.Equal("level-2-0", PlayerPrefs.GetString("create_model_0_35"));
            Assert.Equal("casual", cloth.pathName);
            Assert.Equal(0, cloth.index);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ACharacterBlinksByItselfUntilItIsPutToBed()
        {
            RegisterArt("eye/adult/0.png", "eye/adult/close.png");
            var room = RoomParts.Build(5);
            var bed = RoomParts.Area("sleeproom", room.Content, new Vector2(400f, -200f), new Vector2(300f, 200f));
            var person = RoomParts.Adult("create_model_0", room.Content, new Vector2(-400f, 0f));
            person.gameObject.SetActive(true);
            room.Open();
            var eye = SlotOf(person.modelSpine, "eye");
            // The eye counts as closed when its attachment shows eye/adult/close.png.
            System.Func<bool> closed = () => eye.Attachment.Sprite.name == Art("eye/adult/close.png");

            // The eye must close by itself within 6.1 seconds and open again within 0.3 seconds
            // after that.
            Assert.True(EngineHost.Until(closed, 6.1f));
            Assert.True(EngineHost.Until(() => !closed(), 0.3f));

            EngineHost.DragObject(person.gameObject, EngineHost.ScreenPoint(bed.gameObject), 8);
            // Dropped on the bed, the character enters state "sleep". One frame later the eye is
            // closed, and it stays closed through another 6.1 seconds, the same wait in which it
            // blinked before.
            Assert.Equal("sleep", person.state);
            EngineHost.Frame();
            Assert.True(closed());
            EngineHost.Seconds(6.1f);
            Assert.True(closed());
            Assert.Empty(EngineHost.Errors);
        }
    }
}
