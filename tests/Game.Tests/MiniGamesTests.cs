/*
 * Builds small rooms in code to check the Level42 piano, the item limit that ItemGeneratorManager
 * shares between its generators, DataManager's saved decoration board and ScreenCaptureTool.
 * Except for the decoration test, parts go under an inactive full-screen Room made in the
 * constructor. Start activates that Room and runs a frame, so every component wakes together with
 * its fields already set through Set. Taps go through EngineHost to the InteractButton on each
 * item, and several tests compare AudioManager.Instance.requested, the sound names that were asked
 * for.
 */
using System.Collections.Generic;
using System.Linq;
using HotFix.Common;
using MAINAPP.ElsaDex.Level42.Scripts;
using MainApp;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The Level42 piano and drum, the shared limit of the item generators, the picross decoration board, the screen capture.
    public class MiniGamesTests : EngineTest
    {
        /// <summary>
        /// The current room; the screen-capture test replaces it after changing the screen size.
        /// </summary>
        GameObject room;

        public MiniGamesTests() { room = Room(); }

        static GameObject Room()
        {
            var room = Inactive("Room");
            var rt = room.AddComponent<RectTransform>();
            // Centred on the screen and as large as it, so anchored positions such as (-200, -300)
            // fall on screen. The size is read from Screen when the room is built.
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            return room;
        }

        void Start()
        {
            // Activating the root wakes every child at once; the frame after it lets Start methods
            // run before the first tap.
            room.SetActive(true);
            EngineHost.Frame();
        }

        GameObject Thing(string name, bool active, Transform parent = null)
        {
            var go = new GameObject(name);
            // Parts go under the room by default; SetParent with false keeps the zero local
            // position, so a new part sits at its parent's centre.
            go.AddComponent<RectTransform>().SetParent(parent != null ? parent : room.transform, false);
            go.SetActive(active);
            return go;
        }

        // A tappable item as the rooms hold it: Image + Button + InteractItemInfo + InteractButton.
        InteractButton Button(string name, Vector2 pos)
        {
            var go = Thing(name, true);
            var rt = go.GetComponent<RectTransform>();
            rt.anchoredPosition = pos;
            rt.sizeDelta = new Vector2(100, 100);
            var button = go.AddComponent<InteractButton>();
            // The Button's target graphic is pointed at the Image that is on the same object once
            // InteractButton is added.
            go.GetComponent<Button>().targetGraphic = go.GetComponent<Image>();
            return button;
        }

        PianoKey Key(string name, Vector2 pos)
        {
            var button = Button(name, pos);
            var key = button.gameObject.AddComponent<PianoKey>();
            // Down starts inactive and Up active: the key's look when not pressed.
            Set(key, "_pressedVisual", Thing("Down", false, button.transform));
            Set(key, "_unpressedVisual", Thing("Up", true, button.transform));
            Set(key, "_interactButton", button);
            // The sound name is the key's own name, so the requested list reads C4, D4, C4.
            Set(key, "_soundName", name);
            return key;
        }

        [Fact]
        public void PianoShowsItsNextPictureOnEachKeyAndWrapsAround()
        {
            var c = Key("C4", new Vector2(-200, -300));
            var d = Key("D4", new Vector2(200, -300));
            // Only Frame0 starts shown. Each key press is expected to move one frame on and wrap
            // after Frame2: C gives Frame1, D gives Frame2, C wraps to Frame0.
            var frames = new List<GameObject> { Thing("Frame0", true), Thing("Frame1", false), Thing("Frame2", false) };
            var piano = room.AddComponent<Piano>();
            Set(piano, "_pianoKeys", new List<PianoKey> { c, d });
            Set(piano, "_pianoAnimFrames", frames);
            Start();

            EngineHost.Tap(c.gameObject);
            Assert.Equal(new[] { false, true, false }, frames.ConvertAll(f => f.activeSelf));
            EngineHost.Tap(d.gameObject);
            EngineHost.Tap(c.gameObject);
            Assert.Equal(new[] { true, false, false }, frames.ConvertAll(f => f.activeSelf));
            Assert.Equal(new[] { "C4", "D4", "C4" }, AudioManager.Instance.requested);
        }

        [Fact]
        public void GeneratorsOfAManagerShareOneLimitOfItemsAtATime()
        {
            var prefab = EngineHost.Prefab("Tissue", go =>
            {
                // Kinematic and trigger keep the generated tissues from falling or pushing each
                // other while they are counted.
                go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                go.GetComponent<BoxCollider2D>().isTrigger = true;
            }, typeof(RectTransform), typeof(Image), typeof(DragItem2D)).GetComponent<DragItem2D>();
            ItemGenerator Generator(string name, float x)
            {
                var box = Thing(name, true).transform;
                box.localPosition = new Vector3(x, 200, 0);
                var generator = box.gameObject.AddComponent<ItemGenerator>();
                Set(generator, "_prefab", prefab);
                Set(generator, "_parent", box);
                // Each generator gets its own empty list, so the left and right counts stay apart.
                Set(generator, "_generatedItems", new List<DragItem2D>());
                Set(generator, "_interactButton", Button(name + "Slot", new Vector2(x, -300)));
                return generator;
            }
            var left = Generator("Left", -300);
            var right = Generator("Right", 300);
            var manager = room.AddComponent<ItemGeneratorManager>();
            Set(manager, "_itemGenerators", new List<ItemGenerator> { left, right });
            // Both generators share a limit of 2. Tapping Left, Right, Right makes two items, the
            // third tap makes none, and each side holds one.
            Set(manager, "_maxItemGenerateCount", 2);
            Start();

            EngineHost.Tap(GameObject.Find("LeftSlot"));
            EngineHost.Tap(GameObject.Find("RightSlot"));
            EngineHost.Tap(GameObject.Find("RightSlot"));
            Assert.Equal(1, left.CurrentGeneratedItemCount);
            Assert.Equal(1, right.CurrentGeneratedItemCount);

            // Destroying the left item takes effect at the end of the frame, so the Frame call is
            // needed before the freed place can be used by the next Right tap.
            Object.Destroy(left.GetComponentInChildren<DragItem2D>().gameObject);
            EngineHost.Frame();
            EngineHost.Tap(GameObject.Find("RightSlot"));
            Assert.Equal(2, right.CurrentGeneratedItemCount);
            // Three sounds for four taps: the refused tap requested none.
            Assert.Equal(3, AudioManager.Instance.requested.Count);
        }

        // A decoration placed on the board, as DecorateController.LoadData builds it, with its ItemMenu child.
        static ItemMenu Placed(Transform board, int type, int index, Vector3 at)
        {
            // Starting from a fresh folder, the three decorations are named 1, 2 and 3, which the
            // checks by index after the restart rely on.
            var go = new GameObject(DataManager.AddNewIndex().ToString());   // the id DragItem takes when dropped from the menu
            var rt = go.AddComponent<RectTransform>();
            rt.SetParent(board, false);
            rt.localPosition = at;
            go.AddComponent<Image>();
            var item = go.AddComponent<DragItem>();
            item.type = type;
            item.index = index;
            // type and index are the values read back by LoadType and LoadIndex; isMenuItem false
            // marks the item as placed on the board.
            item.isMenuItem = false;
            var menu = new GameObject("ItemMenu").AddComponent<ItemMenu>();
            menu.transform.SetParent(go.transform, false);
            return menu;
        }

        [Fact]
        public void DecorationBoardKeepsFlipsOrderAndDeletionsAcrossARestart()
        {
            var content = new GameObject("content").transform;
            var board = new GameObject("common").transform;
            board.SetParent(content, false);
            var bear = Placed(board, 2, 5, new Vector3(-100, -200, 0));
            var lamp = Placed(board, 3, 1, new Vector3(120, -80, 0));
            var cup = Placed(board, 1, 4, new Vector3(0, -60, 0));

            lamp.OnClickFlip();   // the menu's buttons call these
            // OnClickTop moves the bear to the last sibling, drawn above the rest. With the cup
            // deleted, the order is lamp 2 then bear 1.
            bear.OnClickTop();
            cup.OnClickDelete();
            Assert.Equal(new[] { "2", "1" }, new[] { board.GetChild(0).name, board.GetChild(1).name });

            // Calling Setup again on the same DataFolder reopens the data as a restarted player
            // would, so the checks below read only what was kept there.
            EngineHost.Setup(DataFolder);   // the player stops and starts again
            // The last index stays 3 after the cup's deletion; only item 3 is gone.
            Assert.Equal(3, DataManager.GetLastIndex());
            Assert.True(DataManager.IsItemExist(1) && DataManager.IsItemExist(2));
            Assert.False(DataManager.IsItemExist(3));
            Assert.Equal("common", DataManager.LoadParentName(2));
            // Item 2 is the lamp: parent common, type 3, index 1.
            Assert.Equal(3, DataManager.LoadType(2));
            Assert.Equal(1, DataManager.LoadIndex(2));
            var again = new GameObject("common").transform;
            var one = new GameObject("1").transform;
            var two = new GameObject("2").transform;
            // Item 4 has no saved place, so LoadSibling is expected to put the saved ones first
            // and leave it last: 2, 1, 4.
            var added = new GameObject("4").transform;   // not saved yet
            added.SetParent(again, false);
            one.SetParent(again, false);
            two.SetParent(again, false);
            DataManager.LoadSibling(again);
            DataManager.LoadItem(two);
            Assert.Equal(new[] { two, one, added }, new[] { again.GetChild(0), again.GetChild(1), again.GetChild(2) });
            // LoadItem restores the lamp's position and its flip, a localScale.x of -1.
            Assert.Equal(new Vector3(120, -80, 0), two.localPosition);
            Assert.Equal(-1f, two.localScale.x);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ScreenCaptureGivesAPictureOfTheScreenHeightInItsRatioThatFallsFromItsFrame()
        {
            // Screen becomes 800 x 600, and the room is rebuilt after it to take that size.
            EngineHost.Setup(DataFolder, 800, 600);   // a small screen keeps the copied picture small
            room = Room();
            var wall = Thing("Wall", true).transform;
            var floor = Thing("Floor", true).transform;
            var input = room.AddComponent<InputManager>();
            Set(input, "_draggingParentNode", Thing("Dragging", true).transform);
            Set(input, "_releaseParentNode", floor);
            var photo = EngineHost.Prefab("Photo", go =>
            {
                go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                var picture = new GameObject("Picture", typeof(RectTransform), typeof(RawImage));
                picture.transform.SetParent(go.transform, false);
            }, typeof(RectTransform), typeof(Image), typeof(DragItem2D));
            var camera = Button("Camera", new Vector2(0, -300));
            var tool = camera.gameObject.AddComponent<ScreenCaptureTool>();
            Set(tool, "_texturePrefab", photo);
            // A 3:4 ratio at a screen height of 600 gives a 450 x 600 texture, the size the
            // asserts compute.
            Set(tool, "_widthHeightRatio", new Vector2(3, 4));
            Set(tool, "_textureParent", wall.GetComponent<RectTransform>());
            Set(tool, "_interactButton", camera);
            Set(tool, "_soundName", "Shutter");
            Start();

            EngineHost.Tap(camera.gameObject);
            var shot = floor.GetComponentInChildren<DragItem2D>();
            Assert.NotNull(shot);
            var texture = shot.GetComponentInChildren<RawImage>().texture;
            Assert.Equal(Screen.height * 3 / 4, texture.width);
            Assert.Equal(Screen.height, texture.height);
            // The shot starts at the wall's position, then sits under floor with a Dynamic body,
            // so it falls.
            Assert.Equal(wall.position, shot.transform.position);
            Assert.Equal(RigidbodyType2D.Dynamic, shot.GetComponent<Rigidbody2D>().bodyType);
            Assert.Equal(new[] { "Shutter" }, AudioManager.Instance.requested);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
