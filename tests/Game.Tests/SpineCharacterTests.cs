using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The older rooms' Spine characters: ModelSpineManager (as AdultSpine) on the "Anim" object of the character prefab, beside its SkeletonGraphic.
    public class SpineCharacterTests : EngineTest
    {
        const string Bundle = "mainapp/mainapp_person_texture.unity3d";
        static string Art(string path) { return ModelSpineManager.assetPath + path; }

        // The character textures of the person bundle that these tests use; each sprite is named after its path.
        void RegisterArt(params string[] paths)
        {
            foreach (var p in paths)
            {
                var sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
                sprite.name = Art(p);
                EngineHost.RegisterBundleAsset(Bundle, Art(p), sprite);
            }
        }

        // The adult prefab's Anim object: the skeleton file holds the slots that AdultSpine names (each with its setup attachment) and the animations played here.
        static AdultSpine Adult(string modelName)
        {
            var rig = EngineHost.Prefab("rig", null, typeof(AdultSpine)).GetComponent<AdultSpine>();
            rig.InitBoneList();
            var slots = rig.boneList.Select(b => new KeyValuePair<string, string>(b.slotName, b.displayName)).ToList();
            var data = SkeletonDataAsset.Create("adult", slots, new[] { "default" },
                new Dictionary<string, float> { { "1dazhaohu", 1.5f }, { "19reset", 0.5f } });

            var go = new GameObject("Anim", typeof(RectTransform));
            go.SetActive(false);
            var graphic = go.AddComponent<SkeletonGraphic>();
            graphic.skeletonDataAsset = data;
            graphic.separatorSlotNames = slots.Select(s => s.Key).ToArray();
            var model = go.AddComponent<AdultSpine>();
            model.modelName = modelName;
            model.age = "adult";
            go.SetActive(true);
            EngineHost.Frames(3);
            return model;
        }

        static Slot SlotOf(ModelSpineManager m, string slot) { return m.Model.Skeleton.FindSlot(slot); }
        static void Same(Color expected, Slot slot)
        {
            Assert.Equal(expected.r, slot.R, 3); Assert.Equal(expected.g, slot.G, 3); Assert.Equal(expected.b, slot.B, 3);
        }

        [Fact]
        public void SkinHairAndGlovesColoursAreSavedAndReadBackByTheNextCharacter()
        {
            RegisterArt("hairfemale/adult/1/hair_0.png", "eye/adult/0.png", "mouth/adult/1.png", "eyebrow/adult/1.png");
            var skin = new Color(0.55f, 0.35f, 0.2f);
            var hair = new Color(0.9f, 0.8f, 0.1f);
            var gloves = new Color(0.2f, 0.4f, 0.9f);
            var first = Adult("");

            first.ChangeSkinColor(skin);
            first.ChangeHairColor(hair);
            first.ChangeGlovesColor(gloves);
            Assert.Equal(skin, first.GetSkinColor());
            Same(skin, SlotOf(first, "arm_l_0"));
            Same(hair, SlotOf(first, "hair"));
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
            Assert.Equal(0f, glasses.A);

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

        [Fact]
        public void AWaveCompletesOnceItsTimeHasPassed()
        {
            var model = Adult("");
            var completed = new List<string>();
            model.Model.AnimationState.Complete += entry => completed.Add(entry.Animation.Name);

            model.PlayAnim(1);
            Assert.Equal("1dazhaohu", model.animationName);
            EngineHost.Seconds(1.3f);
            Assert.Empty(completed);
            EngineHost.Seconds(0.3f);
            Assert.Equal(new[] { "1dazhaohu" }, completed);
            EngineHost.Seconds(2f);
            Assert.Single(completed);
        }

        [Fact]
        public void ABlinkClosesTheEyesAndOpensThemAgain()
        {
            RegisterArt("eye/adult/0.png", "eye/adult/close.png");
            var model = Adult("");
            var eye = SlotOf(model, "eye");
            Assert.Equal(Art("eye/adult/0.png"), eye.Attachment.Sprite.name);

            model.Blink(false);
            EngineHost.Frames(2);
            Assert.Equal(Art("eye/adult/close.png"), eye.Attachment.Sprite.name);

            model.Blink(true);
            EngineHost.Frames(2);
            Assert.Equal(Art("eye/adult/0.png"), eye.Attachment.Sprite.name);
            Assert.Equal(1f, eye.A);
        }
    }
}
