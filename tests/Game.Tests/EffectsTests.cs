/*
 * Checks visual effect components inside the hosted engine. Each test builds the component
 * inactive, sets its private fields with Set and activates it. It then advances engine time with
 * Seconds or Frames and samples the result. The samples cover line points for a hanging tube and
 * for a rope with a length limit, which child or sprite a frame animation shows, a blinking
 * light's two visuals and its sound, and an image colour swinging between two colours.
 */
using HotFix.Room2;
using MAINAPP.ElsaDex.Level22.Scripts;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Game.Tests
{
    // Ropes drawn between two ends, frame animations, the blinking light and the colour that swings between two colours.
    public class EffectsTests : EngineTest
    {
        static Transform Point(string name, Vector3 at)
        {
            // Returns a bare transform at a world position, used as a line end.
            var t = new GameObject(name).transform;
            t.position = at;
            return t;
        }

        [Fact]
        public void VentilatorTubeHangsBetweenItsEndsAndFollowsThemOnItsLine()
        {
            // A camera tagged MainCamera is created first, because Camera.main finds cameras by
            // that tag.
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            var line = Inactive("Tube").AddComponent<RectTransform>();
            // The points are expected in the line's local space. The start at (1000,1000) minus
            // the line at (1000,700) gives (0,300), and the end at (1000,800) gives (0,100).
            line.position = new Vector3(1000, 700, 0);
            var ui = line.gameObject.AddComponent<UILineRenderer>();
            var start = Point("Machine", new Vector3(1000, 1000, 0));
            var end = Point("Mask", new Vector3(1000, 800, 0));
            var tube = line.gameObject.AddComponent<VentilatorLineController>();
            Set(tube, "_uiLineRenderer", ui);
            Set(tube, "_startPoint", start);
            Set(tube, "_endPoint", end);
            // With 11 points the tube has 10 segments.
            Set(tube, "_pointCount", 11);
            Set(tube, "_linePointDistance", 25f);   // 250 px of tube over a 200 px gap: it sags
            Set(tube, "_forceGravity", new Vector3(0, -400f, 0));
            line.gameObject.SetActive(true);

            EngineHost.Seconds(0.5f);
            Assert.Equal(11, ui.Points.Length);
            Assert.Equal(new Vector2(0, 300), ui.Points[0]);
            Assert.Equal(new Vector2(0, 100), ui.Points[10]);

            // After the move the end reads (1200,850) - (1000,700) = (200,150) in local space,
            // while the first point stays at (0,300).
            end.position = new Vector3(1200, 850, 0);
            EngineHost.Seconds(0.5f);
            Assert.Equal(new Vector2(0, 300), ui.Points[0]);
            Assert.Equal(new Vector2(200, 150), ui.Points[10]);
            Assert.Contains(ui.Points, p => p.y < 140f && p.x > 0f && p.x < 200f);   // the slack hangs below the lower end
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void RopeWithAMaxLengthPullsItsEndBackWithinReach()
        {
            var go = Inactive("Rope");
            var lineRenderer = go.AddComponent<LineRenderer>();
            var start = Point("Hook", new Vector3(500, 1000, 0));
            var end = Point("Bucket", new Vector3(500, 900, 0));
            var rope = go.AddComponent<RopeCtrl>();
            Set(rope, "_lineRenderer", lineRenderer);
            Set(rope, "_startPoint", start);
            Set(rope, "_endPoint", end);
            // Five points 50 px apart. MaxLength caps the distance between the two ends at 200.
            Set(rope, "_pointCount", 5);
            Set(rope, "_linePointDistance", 50f);
            rope.MaxLength = 200f;
            go.SetActive(true);
            EngineHost.Frames(3);

            // The end is moved by (600, -800), which is 1000 px. Scaled back to 200 px along the
            // same direction, that gives (120, -160), so the end is expected at (620, 840).
            end.position = new Vector3(500 + 600, 1000 - 800, 0);   // dragged 1000 px away
            EngineHost.Frames(5);
            Assert.Equal(500f + 120f, end.position.x, 3);
            Assert.Equal(1000f - 160f, end.position.y, 3);
            // The first and last line renderer positions must match the ends, including the end
            // after it was pulled back.
            Assert.Equal(start.position, lineRenderer.GetPosition(0));
            Assert.Equal(end.position, lineRenderer.GetPosition(4));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AnimFrame31ShowsItsChildrenInTurnAtItsFrameTime()
        {
            var go = Inactive("Flame");
            for (int i = 0; i < 3; i++) new GameObject("f" + i).transform.SetParent(go.transform, false);
            var anim = go.AddComponent<AnimFrame31>();
            // Three children f0..f2 with 0.2 s per frame. Shown returns the index of the first
            // active child, or -1 if none is active.
            anim.mFrameSec = 0.2f;
            go.SetActive(true);

            int Shown() { for (int i = 0; i < 3; i++) if (go.transform.GetChild(i).gameObject.activeSelf) return i; return -1; }
            // Sampled at 0.1, 0.3, 0.5 and 0.7 s, the shown child is expected to be 0, 1, 2 and
            // then 0 again as it wraps.
            EngineHost.Seconds(0.1f);
            Assert.Equal(0, Shown());
            EngineHost.Seconds(0.2f);
            Assert.Equal(1, Shown());
            EngineHost.Seconds(0.2f);
            Assert.Equal(2, Shown());
            EngineHost.Seconds(0.2f);
            Assert.Equal(0, Shown());
            // Exactly one direct child is active at a time.
            Assert.Single(go.GetComponentsInChildren<Transform>(), t => t.parent == go.transform && t.gameObject.activeSelf);
        }

        static ImageAnimation Animation(GameObject go, bool loop, out Sprite[] sprites)
        {
            // Three 8x8 sprites are shown through an Image on the same object. The loop flag
            // decides whether playback wraps.
            sprites = new[] { EngineHost.Sprite("s0", 8, 8), EngineHost.Sprite("s1", 8, 8), EngineHost.Sprite("s2", 8, 8) };
            var anim = go.AddComponent<ImageAnimation>();
            Set(anim, "_imageContainer", go.AddComponent<Image>());
            Set(anim, "_sprites", sprites);
            Set(anim, "_loop", loop);
            return anim;
        }

        [Fact]
        public void ImageAnimationLoopsItsSpritesWhileEnabledAndStartsOverWhenEnabledAgain()
        {
            var go = Inactive("Water");
            Animation(go, true, out var sprites);
            var image = go.GetComponent<Image>();
            go.SetActive(true);

            // At 0.15 s the second sprite shows, and at 0.28 s the third.
            EngineHost.Seconds(0.15f);
            Assert.Same(sprites[1], image.sprite);
            EngineHost.Seconds(0.13f);
            Assert.Same(sprites[2], image.sprite);
            // While the object is disabled the image keeps its last sprite. Enabling it again
            // shows the first sprite at once, and playback restarts from there.
            go.SetActive(false);
            EngineHost.Seconds(0.3f);
            Assert.Same(sprites[2], image.sprite);
            go.SetActive(true);
            Assert.Same(sprites[0], image.sprite);
            EngineHost.Seconds(0.28f);
            Assert.Same(sprites[2], image.sprite);
            // After 0.38 s from the restart, the looping animation has wrapped back to the first
            // sprite.
            EngineHost.Seconds(0.1f);
            Assert.Same(sprites[0], image.sprite);
        }

        [Fact]
        public void ImageAnimationWithoutLoopStopsOnItsLastSprite()
        {
            var go = Inactive("Splash");
            var anim = Animation(go, false, out var sprites);
            go.SetActive(true);

            // After 0.6 s without looping, the image rests on the last sprite and IsPlaying
            // reports false.
            EngineHost.Seconds(0.6f);
            Assert.Same(sprites[2], go.GetComponent<Image>().sprite);
            Assert.False(anim.IsPlaying);
        }

        [Fact]
        public void ShinningLightBlinksForItsDurationWithItsSoundUntilSwitchedOff()
        {
            var go = new GameObject("Lamp");
            var open = new GameObject("Open");
            var closed = new GameObject("Closed");
            var light = go.AddComponent<ShinningLight>();
            Set(light, "_openVisual", open);
            Set(light, "_closeVisual", closed);
            // The light blinks for 0.4 s, and its sound is named "Buzz".
            Set(light, "_shineDuration", 0.4f);
            Set(light, "_shineSoundName", "Buzz");
            EngineHost.Frame();

            // Switching on shows Open, hides Closed and leaves "Buzz" as the single music entry.
            light.ToggleShinning(true);
            Assert.True(open.activeSelf && !closed.activeSelf);
            Assert.Equal("Buzz", Assert.Single(AudioManager.Instance.music).Value);
            // At 0.15 s Closed shows, and at 0.25 s Open shows again, so the visuals alternate
            // while the 0.4 s lasts.
            EngineHost.Seconds(0.15f);
            Assert.True(closed.activeSelf && !open.activeSelf);
            EngineHost.Seconds(0.1f);
            Assert.True(open.activeSelf);
            EngineHost.Seconds(0.2f);
            Assert.True(closed.activeSelf && !open.activeSelf);   // 0.45 s: the 0.4 s of blinking are over
            EngineHost.Seconds(0.2f);
            Assert.True(closed.activeSelf && !open.activeSelf);

            // Switching off empties the music list and leaves Closed shown.
            light.ToggleShinning(false);
            Assert.Empty(AudioManager.Instance.music);
            Assert.True(closed.activeSelf);
        }

        [Fact]
        public void AutoColorGradientSwingsBetweenItsColoursWhileSettingAndResets()
        {
            var go = Inactive("Skin");
            var image = go.AddComponent<Image>();
            var gradient = go.AddComponent<AutoColorGradient>();
            var from = new Color(0.5f, 0.4f, 0.3f, 1f);
            Set(gradient, "_image", image);
            // The red channel runs from 0.5 to 1.0 and green from 0.4 to 0.9, over 1 s each way.
            Set(gradient, "_fromColor", from);
            Set(gradient, "_toColor", new Color(1f, 0.9f, 0.8f, 1f));
            Set(gradient, "_setDuration", 1f);
            go.SetActive(true);
            gradient.ResetColor();

            gradient.IsSetting = true;
            EngineHost.Seconds(0.5f);
            // Half way through the first second, red is about 0.75.
            Assert.InRange(image.color.r, 0.72f, 0.78f);
            EngineHost.Seconds(1f);
            Assert.InRange(image.color.r, 0.72f, 0.78f);   // up to the second colour and half way back
            // At 1.5 s the colour has reached the second colour and come half way back, so green
            // is about 0.65.
            Assert.InRange(image.color.g, 0.62f, 0.68f);
            // Turning IsSetting off holds the colour: red is still about 0.75 after another 0.3 s.
            gradient.IsSetting = false;
            EngineHost.Seconds(0.3f);
            Assert.InRange(image.color.r, 0.72f, 0.78f);
            // ResetColor puts the image back to exactly the first colour.
            gradient.ResetColor();
            Assert.Equal(from, image.color);
        }
    }
}
