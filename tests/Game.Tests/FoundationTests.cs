using MainApp.Level30.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 2: behaviours driven by the frame loop through coroutines and tweens.
    public class FoundationTests : EngineTest
    {
        [Fact]
        public void ImageShineFadesDownAndBackInALoop()
        {
            var go = Inactive("Light");
            var image = go.AddComponent<Image>();
            var shine = go.AddComponent<ImageShine>();
            Set(shine, "_image", image);
            Set(shine, "_minAlpha", 0.2f);
            Set(shine, "_shineDuration", 0.5f);
            go.SetActive(true);

            EngineHost.Seconds(0.5f);
            Assert.Equal(0.2f, image.color.a, 2);
            EngineHost.Seconds(0.5f);
            Assert.Equal(1f, image.color.a, 2);
            EngineHost.Seconds(0.5f);
            Assert.Equal(0.2f, image.color.a, 2);
        }

        [Fact]
        public void AnimFrameColorFadeRunsItsCoroutineAndCallsBack()
        {
            var frame = Make<AnimFrame>("Frame");
            var image = Make<Image>("Target");
            bool done = false;

            frame.ColorFade(1f, 1f, 0f, image, () => done = true);
            EngineHost.Seconds(0.5f);
            Assert.InRange(image.color.a, 0.4f, 0.6f);
            Assert.False(done);
            EngineHost.Seconds(0.6f);
            Assert.Equal(0f, image.color.a, 2);
            Assert.True(done);
        }

        [Fact]
        public void AnimFrameStateShowsOneChildAtATurn()
        {
            var frame = Make<AnimFrame>("Switch");
            for (int i = 0; i < 3; i++) new GameObject("state" + i).transform.SetParent(frame.transform, false);
            frame.SetAnimType(E_anim.state);

            frame.Play();
            Assert.True(frame.transform.GetChild(0).gameObject.activeSelf);
            Assert.False(frame.transform.GetChild(1).gameObject.activeSelf);
            frame.Play();
            frame.Play();
            Assert.True(frame.transform.GetChild(2).gameObject.activeSelf);
            Assert.False(frame.transform.GetChild(0).gameObject.activeSelf);
            frame.Play();
            Assert.True(frame.transform.GetChild(0).gameObject.activeSelf);
        }
    }
}
