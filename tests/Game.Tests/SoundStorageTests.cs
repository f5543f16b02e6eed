using System.Collections.Generic;
using System.Linq;
using MainApp;
using MainApp.Script.Interact;
using HotFix.Interact;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // Issue 3: room objects ask for sounds by name through Util and stop their music through AudioManager.
    public class SoundStorageTests : EngineTest
    {
        // A tappable room item as the interact rooms hold it: Image + Button + InteractItemInfo, its interact on the same object.
        static T Item<T>(string name, float x, out GameObject go) where T : InteractBase
        {
            go = Inactive(name);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            go.AddComponent<InteractItemInfo>();
            go.transform.position = new Vector3(x, 400f, 0f);
            var interact = go.AddComponent<T>();
            Set(interact, "_preInteracts", new List<InteractBase>());
            Set(interact, "_postInteracts", new List<InteractBase>());
            return interact;
        }

        static void Wire(GameObject go, InteractBase interact)
        {
            Set(go.AddComponent<InteractButton>(), "_interact", interact);
            go.SetActive(true);
        }

        static bool Playing(string clip)
        {
            return AudioManager.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
        }

        static GameObject Bell()
        {
            EngineHost.RegisterResource(Util.SoundFolder + "Bell", EngineHost.Clip("Bell", 1f));
            var play = Item<PlaySoundInteract>("Bell", 300f, out var bell);
            Set(play, "_clip", "Bell");
            Wire(bell, play);
            return bell;
        }

        [Fact]
        public void TappedItemPlaysItsSoundByName()
        {
            var bell = Bell();
            EngineHost.Frame();

            EngineHost.Tap(bell);
            EngineHost.Frames(3);
            Assert.Single(EngineHost.Played, p => p.clip == "Bell");
            Assert.True(Playing("Bell"));
            EngineHost.Seconds(1.1f);
            Assert.False(Playing("Bell"));
        }

        [Fact]
        public void LoopingSoundIsStoppedByItsGuidFromTheStopItem()
        {
            EngineHost.RegisterResource(Util.SoundFolder + "Radio", EngineHost.Clip("Radio", 1f));
            var play = Item<PlaySoundInteract>("Radio", 300f, out var radio);
            Set(play, "_clip", "Radio");
            Set(play, "_playInfinitely", true);
            Wire(radio, play);
            var stop = Item<StopSoundInteract>("RadioOff", 600f, out var off);
            Set(stop, "_playSoundInteract", play);
            Wire(off, stop);
            EngineHost.Frame();

            EngineHost.Tap(radio);
            EngineHost.Seconds(3f);
            Assert.True(Playing("Radio"));
            Assert.Equal("Radio", AudioManager.Instance.music[play.Guid]);

            EngineHost.Tap(off);
            EngineHost.Frames(3);
            Assert.False(Playing("Radio"));
            Assert.Null(play.Guid);
            Assert.Empty(AudioManager.Instance.music);
        }

        [Fact]
        public void NothingPlaysWhileSoundIsOff()
        {
            var bell = Bell();
            EngineHost.Frame();
            Util.gSetAudio(false);

            EngineHost.Tap(bell);
            EngineHost.Frames(3);
            Assert.Empty(EngineHost.Played);
            Assert.Empty(AudioManager.Instance.requested);
        }
    }
}
