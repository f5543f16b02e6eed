/*
 * Rooms and popups are built in code to mirror their scenes and prefabs, tapped through
 * EngineHost.Tap, and advanced a few frames before checking. Checks cover both what is visible and
 * the side effects: the SQLite value, AudioManager's sources and music map, and EngineHost's
 * Played and requested records. EngineHost.Setup(DataFolder) stands for an app restart that keeps
 * the data folder, so a freshly built room must restore saved state. The sound tests build items
 * with Item and Wire, and Bell is shared by the play and mute tests.
 */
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
    // Room objects ask for sounds by name through Util and stop their music through AudioManager,
    // and keep their state through SQLiteExtension.SQLite.
    public class SoundStorageTests : EngineTest
    {
        static Transform Node(string name, Transform parent, bool active = true)
        {
            // Each node carries a RectTransform, and parenting with worldPositionStays false keeps
            // its local layout under the parent.
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go.transform;
        }

        // Room 48 as its scene holds it: GameUI (UIController, ClickEventLevel48) over BG/Scroll View/Viewport/Content,
        // and the cupboard whose door (ClickButton "68") shuts it (close) or opens it (open1, open2, as the scene starts).
        static GameObject Room48(out Transform cupboard)
        {
            var ui = Inactive("GameUI");
            // The chain is built from the inside out, giving GameUI/BG/Scroll
            // View/Viewport/Content, and the controller's cont points at Content.
            var content = (RectTransform)Node("Content", Node("Viewport", Node("Scroll View", Node("BG", ui.transform))));
            var controller = ui.AddComponent<UIController>();
            controller.nowLevel = 48;
            PlayerPrefs.SetInt("last_app_id", 48);  // as the map saves the room it opens
            controller.cont = content;
            ui.AddComponent<ClickEventLevel48>();
            cupboard = Node("Cupboard", content);
            cupboard.position = new Vector3(900f, 600f, 0f);
            // Only "close" starts inactive, so a fresh cupboard shows as open unless saved state
            // shuts it.
            Node("close", cupboard, false);
            Node("open1", cupboard);
            Node("open2", cupboard);
            var door = Inactive("Door", cupboard);
            ((RectTransform)door.AddComponent<RectTransform>()).sizeDelta = new Vector2(200f, 300f);
            door.AddComponent<Image>();
            door.AddComponent<Button>();
            door.AddComponent<ClickButton>().index = "68";
            door.SetActive(true);
            ui.SetActive(true);
            // Two frames let the room's start code run, including restoring the saved door state.
            EngineHost.Frames(2);
            return door;
        }

        static bool Shut(Transform cupboard)
        {
            bool shut = cupboard.Find("close").gameObject.activeSelf;
            // "close" must be the opposite of "open1", so a half-switched cupboard fails instead
            // of counting as either state.
            Assert.NotEqual(shut, cupboard.Find("open1").gameObject.activeSelf);
            return shut;
        }

        // The map's reset popup, shown, its reset button wired to OnClickBtn(1) as the prefab wires it.
        static GameObject ResetPopUp()
        {
            var go = Inactive("Reset");
            ((RectTransform)go.AddComponent<RectTransform>()).sizeDelta = new Vector2(1024f, 760f);
            go.transform.position = new Vector3(1024f, 768f, 0f);
            var reset = go.AddComponent<ResetController>();
            Set(reset, "mask", Node("Mask", go.transform).gameObject.AddComponent<Image>());
            reset.title = Node("Title", go.transform).gameObject.AddComponent<Text>();
            reset.info = Node("Info", go.transform).gameObject.AddComponent<Text>();
            Set(reset, "container", (RectTransform)Node("Container", go.transform));
            Set(reset, "animDisables", new Graphic[0]);
            Set(reset, "onStartEvent", new UnityEngine.Events.UnityEvent());
            Set(reset, "onShowEvent", new UnityEngine.Events.UnityEvent());
            Set(reset, "onCloseEvent", new UnityEngine.Events.UnityEvent());
            var btn = Node("Btn", reset.container);
            ((RectTransform)btn).sizeDelta = new Vector2(300f, 120f);
            btn.gameObject.AddComponent<Image>();
            // The button calls OnClickBtn(1) directly through onClick, the same way the prefab
            // wires it.
            btn.gameObject.AddComponent<Button>().onClick.AddListener(() => reset.OnClickBtn(1));
            reset.btn = btn.gameObject;
            reset.btnText = Node("Text", btn).gameObject.AddComponent<Text>();
            reset.closeBtn = Node("Close", reset.container).gameObject;
            reset.closeBtn.AddComponent<Button>();
            go.SetActive(true);
            return btn.gameObject;
        }

        [Fact]
        public void ShutCupboardOfRoom48StaysShutAfterARestartUntilTheMapIsReset()
        {
            var door = Room48(out var cupboard);
            Assert.False(Shut(cupboard));

            EngineHost.Tap(door);
            EngineHost.Frames(2);
            Assert.True(Shut(cupboard));
            // The tap must also store true under table "Level48" and key "Door_click". The false
            // argument is the default read when nothing is stored.
            Assert.True(new SQLiteExtension.SQLite().GetValue("Level48", "Door_click", false));

            // After a simulated restart a new room 48 must come up shut from the stored value
            // alone.
            EngineHost.Setup(DataFolder);
            Room48(out cupboard);
            Assert.True(Shut(cupboard));

            EngineHost.Setup(DataFolder);
            var reset = ResetPopUp();
            // The popup gets a second to finish opening before its reset button is tapped.
            EngineHost.Seconds(1f);
            EngineHost.Tap(reset);
            EngineHost.Frames(2);
            // A fresh room after the reset must be open again, which shows the reset cleared the
            // stored door state.
            EngineHost.Setup(DataFolder);
            Room48(out cupboard);
            Assert.False(Shut(cupboard));
        }
        // A tappable room item as the interact rooms hold it: Image + Button + InteractItemInfo, its interact on the same object.
        static T Item<T>(string name, float x, out GameObject go) where T : InteractBase
        {
            go = Inactive(name);
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            go.AddComponent<InteractItemInfo>();
            go.transform.position = new Vector3(x, 400f, 0f);
            var interact = go.AddComponent<T>();
            // Empty pre- and post-interact lists mean a tap runs only this item's own interact.
            Set(interact, "_preInteracts", new List<InteractBase>());
            Set(interact, "_postInteracts", new List<InteractBase>());
            return interact;
        }

        static void Wire(GameObject go, InteractBase interact)
        {
            // The InteractButton is linked to the interact before activation, so the button
            // already has its target when it starts.
            Set(go.AddComponent<InteractButton>(), "_interact", interact);
            go.SetActive(true);
        }

        static bool Playing(string clip)
        {
            // A clip counts as playing if any AudioSource on AudioManager is playing a clip with
            // that name.
            return AudioManager.Instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
        }

        static GameObject Bell()
        {
            // The clip is registered under Util.SoundFolder plus its name and lasts 1 second, so
            // it should stop before the 1.1-second wait ends.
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
            // Exactly one "Bell" entry in Played means the tap requested the sound once.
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
            // Three seconds is well past the 1-second clip, so it can still be playing only if it
            // loops.
            EngineHost.Seconds(3f);
            Assert.True(Playing("Radio"));
            // AudioManager's music map holds the looping sound under the interact's Guid, with the
            // clip name as the value.
            Assert.Equal("Radio", AudioManager.Instance.music[play.Guid]);

            EngineHost.Tap(off);
            EngineHost.Frames(3);
            Assert.False(Playing("Radio"));
            // Stopping clears the Guid and empties the music map, so no looping entry is left
            // behind.
            Assert.Null(play.Guid);
            Assert.Empty(AudioManager.Instance.music);
        }

        [Fact]
        public void NothingPlaysWhileSoundIsOff()
        {
            var bell = Bell();
            EngineHost.Frame();
            // Sound is switched off after the bell is built but before the tap.
            Util.gSetAudio(false);

            EngineHost.Tap(bell);
            EngineHost.Frames(3);
            Assert.Empty(EngineHost.Played);
            // An empty requested list shows the request never reached AudioManager, not just that
            // it played silently.
            Assert.Empty(AudioManager.Instance.requested);
        }
    }
}
