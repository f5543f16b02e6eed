/*
 * Builds the Level1_1 paint game in code and checks which pixels of the painted picture change.
 * BuildPaintGame assembles it all under an inactive GameUI root: a disabled UIController with its
 * check bounds, the scroll Content the crayons go into, a 256 x 256 RawImage with a PaintManager
 * at Centre, the brush with its size and colour lists, the two button groups and the eraser. It
 * sets their fields by reflection and activates the root, so every part wakes with its references
 * already in place. Tests then tap buttons or move the pointer, take a copy through
 * PaintGame1.ClonePaintTexture and read pixels relative to the picture's centre with At.
 */
using System.Collections.Generic;
using System.Reflection;
using MAINAPP;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;
using XDPaint;
using XDPaint.Controllers;
using Xunit;

namespace Game.Tests
{
    // The paint game of Level1_1 (PaintGame1 with its brush, size and colour buttons, eraser) over a picture painted through XDPaint.
    public class PaintTests : EngineTest
    {
        static readonly Color Blue = new Color(0, 0, 1, 1);
        /// <summary>
        /// Brush sizes in button order; _sizeButtons[2] picks 0.2.
        /// </summary>
        static readonly List<float> Sizes = new List<float> { 0.05f, 0.1f, 0.2f };
        static readonly Color Yellow = new Color(1, 1, 0, 1);
        /// <summary>
        /// Colour buttons and crayon _color values pick by index in this list: 1 is green and 2 is
        /// blue, as the tests below expect.
        /// </summary>
        static readonly List<Color> Colors = new List<Color> { new Color(1, 0, 0, 1), Color.green, Blue, Color.black, Yellow, new Color(0, 1, 1, 1), new Color(1, 0, 1, 1), new Color(1, 0.5f, 0.75f, 1) };
        static readonly Vector2 Centre = new Vector2(600, 500);   // the picture: 256 x 256 pixels around this point

        GameObject _root, _picture, _eraser;
        Transform _content;
        PaintGame1 _game;
        readonly List<GameObject> _sizeButtons = new List<GameObject>(), _colorButtons = new List<GameObject>();

        /// <summary>
        /// This Set hides EngineTest.Set. A single GetField on the object's own type also returns
        /// public and protected inherited fields, but not private fields of a base class. A missing
        /// field gives null, and SetValue on it throws NullReferenceException instead of
        /// ArgumentException.
        /// </summary>
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        static RectTransform Rect(GameObject go, Vector2 at, float size)
        {
            // Reuses the object's RectTransform or adds one, then gives it a square size and a
            // world position.
            var rt = go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(size, size);
            rt.position = at;
            return rt;
        }

        // A button with its selected/unselected looks, as the prefabs of PaintUIBrush, PaintUIColor and PaintEraser hold them.
        static T UIButton<T>(string name, Transform parent, Vector2 at, List<GameObject> into = null) where T : MonoBehaviour
        {
            // T sits on the outer object, and its clickable part is a child named Button with an
            // Image, 40 wide at `at`. The child, not T, goes into `into`, because taps must hit
            // it.
            var ui = Make<T>(name, parent);
            var button = Make<Image>("Button", ui.transform).gameObject.AddComponent<Button>();
            Rect(button.gameObject, at, 40);
            Set(ui, "_button", button);
            Set(ui, "_selectedVisual", new GameObject("Selected"));
            // Only types that declare _unselectedVisual get it; Set would throw on the others.
            if (ui.GetType().GetField("_unselectedVisual", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                Set(ui, "_unselectedVisual", new GameObject("Unselected"));
            into?.Add(button.gameObject);
            return ui;
        }

        void BuildPaintGame(Color? ground = null)
        {
            // Tagged MainCamera, so Camera.main finds it.
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            _root = new GameObject("GameUI");
            _root.SetActive(false);
            Make<RectTransform>("DragParent", _root.transform);
            // The older rooms' room controller (its menus are not built) and scrolling content, which the drag tools find.
            var room = _root.AddComponent<UIController>();
            // Disabled, so its own update does not run, while checkL and checkR stay readable by
            // the drag tools; checkR is at x 2048.
            room.enabled = false;
            room.checkL = Make<RectTransform>("checkL", _root.transform);
            room.checkR = Make<RectTransform>("checkR", _root.transform);
            room.checkR.position = new Vector3(2048, 0, 0);
            // Content is nested BG/Scroll View/Viewport/Content; the crayons are placed in it.
            _content = Make<RectTransform>("Content", Make<RectTransform>("Viewport", Make<RectTransform>("Scroll View", Make<RectTransform>("BG", _root.transform).transform).transform).transform);
            var board = Make<Able>("Board", _root.transform);
            var controller = Make<PaintController>("PaintController", board.transform);
            var image = Make<RawImage>("Picture", board.transform);
            _picture = image.gameObject;
            Rect(_picture, Centre, 256);
            // A fresh RGBA picture filled with the ground colour, white by default. The eraser
            // tests fill it blue, so wiped pixels show as white.
            var blank = new Texture2D(256, 256, TextureFormat.RGBA32, false) { name = "picture" };
            var white = new Color[256 * 256];
            for (int i = 0; i < white.Length; i++) white[i] = ground ?? Color.white;
            blank.SetPixels(white);
            image.texture = blank;
            _picture.AddComponent<PaintManager>();
            // draw1 covers the whole 256 x 256 picture, so a tip anywhere over the picture is over
            // draw1.
            Make<BoxCollider2D>("draw1", _picture.transform).size = new Vector2(256, 256);

            var brush = Make<PaintBrush>("PaintBrush", _root.transform);
            Set(brush, "_brushSizeList", Sizes);
            Set(brush, "_brushColorList", Colors);
            var sizes = Make<PaintUIBrushGroup>("Brushes", _root.transform);
            var sizeList = new List<PaintUIBrush>();
            // Size buttons stack at x 100, 60 apart upward from y 100, and enter _sizeButtons in
            // the same order as Sizes.
            for (int i = 0; i < Sizes.Count; i++) sizeList.Add(UIButton<PaintUIBrush>("Brush" + i, sizes.transform, new Vector2(100, 100 + 60 * i), _sizeButtons));
            Set(sizes, "_brushList", sizeList);
            var colors = Make<PaintUIColorGroup>("Colors", _root.transform);
            var colorList = new List<PaintUIColor>();
            // Colour buttons stack at x 1000 the same way, so _colorButtons[i] selects Colors[i].
            for (int i = 0; i < Colors.Count; i++) colorList.Add(UIButton<PaintUIColor>("Color" + i, colors.transform, new Vector2(1000, 100 + 60 * i), _colorButtons));
            Set(colors, "_colorList", colorList);
            var eraser = UIButton<PaintEraser>("Eraser", _root.transform, new Vector2(1000, 900));
            // The eraser is tapped through its Button child, like the other UI buttons.
            _eraser = eraser.transform.Find("Button").gameObject;

            _game = Make<PaintGame1>("PaintGame", _root.transform);
            Set(_game, "_paintBrush", brush);
            Set(_game, "_paintController", controller);
            Set(_game, "_brushGroup", sizes);
            Set(_game, "_colorGroup", colors);
            Set(_game, "_paintImage", image);
            Set(_game, "_eraser", eraser);
            // Activated last, so every field above is set before any Awake or OnEnable runs; two
            // frames then pass before a test acts.
            _root.SetActive(true);
            EngineHost.Frames(2);
        }

        /// <summary>
        /// Reads a pixel offset from the centre pixel (128, 128): At(p, 11, 0) is pixel (139, 128).
        /// The int cast truncates offsets toward zero.
        /// </summary>
        Color At(Texture2D picture, float dx, float dy) { return picture.GetPixel(128 + (int)dx, 128 + (int)dy); }

        /// <summary>
        /// Fraction of pixels that are not exactly white, from 0 to 1; on a picture built with
        /// another ground colour every pixel counts.
        /// </summary>
        static float SharePainted(Texture2D picture)
        {
            int painted = 0;
            foreach (var c in picture.GetPixels()) if (c != Color.white) painted++;
            return (float)painted / (picture.width * picture.height);
        }

        [Fact]
        public void ChoosingASizeAndAColourPaintsWithThem()
        {
            BuildPaintGame();
            EngineHost.Tap(_sizeButtons[2]);
            EngineHost.Tap(_colorButtons[1]);
            // A click at Centre with size 0.2 and green must colour (128, 128) and (139, 128),
            // while (143, 128) stays white.
            EngineHost.Click(Centre);

            var picture = _game.ClonePaintTexture();
            Assert.Equal(Color.green, At(picture, 0, 0));
            Assert.Equal(Color.green, At(picture, 11, 0));   // size 0.2: a dot about 26 pixels wide
            Assert.Equal(Color.white, At(picture, 15, 0));
        }

        [Fact]
        public void AStrokePaintsInTheColourAndTheEraserTakesItOff()
        {
            BuildPaintGame();
            EngineHost.Tap(_colorButtons[2]);
            // A blue stroke from 100 left to 100 right of centre along the middle row; the row 20
            // pixels above it stays white.
            EngineHost.Drag(Centre + new Vector2(-100, 0), Centre + new Vector2(100, 0));
            var painted = _game.ClonePaintTexture();
            Assert.Equal(Blue, At(painted, -90, 0));
            Assert.Equal(Blue, At(painted, 0, 0));
            Assert.Equal(Blue, At(painted, 90, 0));
            Assert.Equal(Color.white, At(painted, 0, 20));

            EngineHost.Tap(_eraser);
            EngineHost.Drag(Centre + new Vector2(-100, 0), Centre + new Vector2(100, 0));
            // painted was cloned before the erase, so it still holds the blue stroke, while a
            // fresh clone has no non-white pixel left.
            Assert.True(SharePainted(painted) > 0f);
            Assert.Equal(0f, SharePainted(_game.ClonePaintTexture()));
        }

        [Fact]
        public void NothingIsPaintedWhileAnItemIsDragged()
        {
            BuildPaintGame();
            var item = new GameObject("Crayon");
            // While DragParent has a child, the test expects a drag over the picture to paint
            // nothing.
            item.transform.SetParent(_root.transform.Find("DragParent"), false);
            EngineHost.Frame();
            EngineHost.Drag(Centre + new Vector2(-50, 0), Centre + new Vector2(50, 0));
            Assert.Equal(0f, SharePainted(_game.ClonePaintTexture()));

            Object.Destroy(item);
            // Destroy takes effect at the end of the frame; after two frames DragParent is empty
            // and the same drag paints again.
            EngineHost.Frames(2);
            EngineHost.Drag(Centre + new Vector2(-50, 0), Centre + new Vector2(50, 0));
            Assert.True(SharePainted(_game.ClonePaintTexture()) > 0f);
        }

        // A crayon of the older drawing rooms (DrawT1/2/10/11, DrawPen1/2 on their room's DragTool): its tip "drawP" paints while it is over the picture's "draw1".
        T Crayon<T>(string name, Vector2 at, int color = 0) where T : DragTool
        {
            // Made inactive under _content so that all its fields are set before it wakes; it is
            // activated and one frame runs at the end.
            var go = Inactive(name, _content);
            var rt = go.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(40, 120);
            rt.position = at;
            go.AddComponent<Image>();
            go.AddComponent<UGUIDrag>();
            // An unsimulated body does not take part in physics, so the crayon does not fall while
            // it lies or is held.
            go.AddComponent<Rigidbody2D>().simulated = false;
            go.AddComponent<BoxCollider2D>().size = rt.sizeDelta;
            // drawP sits 60 below the crayon's centre, at the end of its 120-tall box; that is why
            // DrawAcross grips 60 above the tip.
            Make<RectTransform>("drawP", go.transform).localPosition = new Vector3(0, -60, 0);
            Make<RectTransform>("1", go.transform);   // the crayon's picture, which some rooms turn as it is held
            var tool = go.AddComponent<T>();
            tool.ColLayers = "";
            tool.uiController = _root.GetComponent<UIController>();
            Set(tool, "_mana", _picture.GetComponent<PaintManager>());
            Set(tool, "_game", _game);
            Set(tool, "mask", new GameObject("mask"));
            // A color of 0 leaves the tool's own _color. The tests pass 2, and the strokes they
            // expect are blue.
            if (color != 0) Set(tool, "_color", color);
            go.SetActive(true);
            EngineHost.Frame();
            return tool;
        }

        // Drags the tool (held 60 above its tip) so that its tip crosses the picture's middle row from left to right.
        static void DrawAcross(Component tool)
        {
            // from is the crayon's own screen point. left is 110 left of Centre plus the grip, so
            // the tip arrives 110 left of the picture's middle.
            Vector2 grip = new Vector2(0, 60), from = EngineHost.ScreenPoint(tool.gameObject), left = Centre + new Vector2(-110, 0) + grip;
            EngineHost.PointerDown(from);
            // Four steps carry the held point from the crayon to left. Ten steps of 22 then move
            // it 220 to the right, so the tip runs from -110 to +110 around Centre, inside the
            // picture's ±128.
            for (int i = 1; i <= 4; i++) EngineHost.PointerMove(from + (left - from) * (i / 4f));
            for (int i = 1; i <= 10; i++) EngineHost.PointerMove(left + new Vector2(22 * i, 0));
            EngineHost.PointerUp(left + new Vector2(220, 0));
        }

        [Fact]
        public void ACrayonColoursThePictureInItsColourWhereItsTipPasses()
        {
            BuildPaintGame();
            // The crayon starts at (200, 900), off the picture, and is carried onto it by
            // DrawAcross.
            var crayon = Crayon<DrawT1>("crayon", new Vector2(200, 900), 2);
            DrawAcross(crayon);

            var picture = _game.ClonePaintTexture();
            Assert.Equal(Blue, At(picture, -90, 0));
            Assert.Equal(Blue, At(picture, 0, 0));
            Assert.Equal(Blue, At(picture, 90, 0));
            Assert.Equal(Color.white, At(picture, 0, 6));   // a fine line: brush size 0.05
            // The mask is expected to be shown after the crayon has drawn.
            Assert.True(crayon.mask.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ACrayonPickedUpOffThePicturePaintsOnlyWhereItsTipPassesOverIt()
        {
            BuildPaintGame();
            // Its tip starts at (300, 500), on the picture's middle row but left of the picture,
            // which spans x 472 to 728.
            var crayon = Crayon<DrawPen1>("crayon", new Vector2(300, 560), 2);   // its tip left of the picture's middle row
            Vector2 grip = new Vector2(0, 60);
            EngineHost.PointerDown(EngineHost.ScreenPoint(crayon.gameObject));
            // Up and over the picture, down onto its middle, then to the right.
            var path = new List<Vector2> { new Vector2(300, 740), new Vector2(450, 740), new Vector2(600, 740) };
            // The path comes down at x 600 from y 720. Only points from 628 down are on the
            // picture, so At(0, 100), at y 600, lies on the painted part.
            for (int y = 720; y >= 500; y -= 20) path.Add(new Vector2(600, y));
            for (int x = 620; x <= 680; x += 20) path.Add(new Vector2(x, 500));
            foreach (var tip in path) EngineHost.PointerMove(tip + grip);
            EngineHost.PointerUp(path[path.Count - 1] + grip);

            var picture = _game.ClonePaintTexture();
            Assert.Equal(Blue, At(picture, 0, 100));
            Assert.Equal(Blue, At(picture, 0, 0));
            Assert.Equal(Blue, At(picture, 80, 0));
            // Columns 0..117 are screen x 472..589, left of column 128 where the tip comes down.
            // The ten-pixel gap leaves room for the line's width, and none of these pixels may
            // change.
            for (int x = 0; x < 118; x++)   // nothing left of its path down
                for (int y = 0; y < 256; y++) Assert.Equal(Color.white, picture.GetPixel(x, y));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheEraserCrayonWipesAStripeWhite()
        {
            // A blue picture, so wiped pixels stand out as white.
            BuildPaintGame(Blue);
            var eraser = Crayon<DrawT2>("eraser", new Vector2(200, 900));
            DrawAcross(eraser);

            var picture = _game.ClonePaintTexture();
            Assert.Equal(Color.white, At(picture, -90, 0));
            // The wipe reaches 20 pixels above the stroke but leaves 40 above blue, so the
            // eraser's stripe is wider than the crayon's fine line.
            Assert.Equal(Color.white, At(picture, 90, 20));
            Assert.Equal(Blue, At(picture, 0, 40));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void APenPaintsInTheColourItsNameGives()
        {
            BuildPaintGame();
            // No colour is passed, so the yellow comes from DrawT10 itself.
            DrawAcross(Crayon<DrawT10>("pen2", new Vector2(200, 900)));
            Assert.Equal(Yellow, At(_game.ClonePaintTexture(), 0, 0));
            Assert.Empty(EngineHost.Errors);
        }

        // A tool of the newer rooms: a DragItem2D (with its UGUIDrag, box and body) whose tip "drawP" paints.
        static DragItem2D Item2D(string name, Transform parent, Vector2 at)
        {
            var go = Inactive(name, parent);
            var rt = go.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(40, 120);
            rt.position = at;
            go.AddComponent<Image>();
            var item = go.AddComponent<DragItem2D>();
            go.GetComponent<BoxCollider2D>().size = rt.sizeDelta;
            // Kinematic, so gravity does not move the tool before it is picked up.
            go.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Make<RectTransform>("drawP", go.transform).localPosition = new Vector3(0, -60, 0);
            return item;
        }

        [Fact]
        public void TheWhiteboardEraserWipesTheBoard()
        {
            BuildPaintGame(Blue);
            var item = Item2D("eraser", _content, new Vector2(200, 900));
            var eraser = item.gameObject.AddComponent<WhiteboardEraser>();
            eraser.Item2D = item;
            eraser.uGUI = item.Drag;
            // The eraser's fields are public and are set directly rather than through Set.
            eraser._mana = _picture.GetComponent<PaintManager>();
            eraser._game = _game;
            eraser.mask = new GameObject("mask");
            item.gameObject.SetActive(true);
            EngineHost.Frame();

            DrawAcross(item);
            var board = _game.ClonePaintTexture();
            Assert.Equal(Color.white, At(board, -90, 0));
            // The wipe reaches 20 below the stroke too, while 40 above stays blue.
            Assert.Equal(Color.white, At(board, 90, -20));
            Assert.Equal(Blue, At(board, 0, 40));
            Assert.True(eraser.mask.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TheRoomPenDrawsInItsColourOnItsPaper()
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            // Room1 is built apart from BuildPaintGame: its Pen paints straight onto the paper's
            // own PaintManager.
            var room = Make<RectTransform>("Room1", null);
            var paper = Make<RawImage>("Paper", room);
            paper.rectTransform.sizeDelta = new Vector2(256, 256);
            paper.rectTransform.position = Centre;
            var manager = paper.gameObject.AddComponent<PaintManager>();
            var item = Item2D("Pen", room, new Vector2(200, 900));
            var pen = item.gameObject.AddComponent<HotFix.Room1.Pen>();
            Set(pen, "_color", Blue);
            Set(pen, "_dragItem2D", item);
            Set(pen, "_paintManager", manager);
            Set(pen, "_paintManagers", new PaintManager[0]);
            Set(pen, "_brushPoint", item.transform.Find("drawP"));
            item.gameObject.SetActive(true);
            EngineHost.Frame();

            DrawAcross(item);
            // The paper was given no texture here, so the one read back was set on it while
            // painting; its pixels are addressed directly, with (128, 128) as its centre.
            var drawn = (Texture2D)paper.texture;
            Assert.Equal(Blue, drawn.GetPixel(128, 128));
            // Pixel 228 lies on the stroke, which runs from 18 to 238; 12 pixels above the
            // stroke's row must stay white.
            Assert.Equal(Blue, drawn.GetPixel(228, 128));
            Assert.Equal(Color.white, drawn.GetPixel(128, 140));
            // The paper's manager is expected to be disabled once the pen has been released.
            Assert.False(manager.enabled);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AChildSeatedAtTheBasinIsWashedCleanAndGetsDirtyAgainLater()
        {
            // The basin is inactive while sitroom and pDrop are assigned, so it wakes with both in
            // place.
            var basin = Inactive("WashHair");
            var wash = basin.AddComponent<WashHair>();
            var change = Make<Image>("change", basin.transform);
            change.gameObject.AddComponent<Button>();
            change.rectTransform.position = new Vector2(300, 300);
            wash.sitroom = new GameObject("sitroom").transform;
            wash.sitroom.SetParent(basin.transform, false);
            wash.pDrop = Inactive("pDrop", basin.transform).transform;
            basin.SetActive(true);
            // The child is seated under sitroom after the basin has woken.
            var child = Make<CheckHairClean>("kid", wash.sitroom);
            EngineHost.Frame();

            // Tapping change shows pDrop and makes the seated child clean.
            EngineHost.Tap(change.gameObject);
            Assert.True(wash.pDrop.gameObject.activeSelf);
            Assert.True(child.isClean);
            // Taking the child out of sitroom hides pDrop by the next frame.
            child.transform.SetParent(null);
            EngineHost.Frame();
            Assert.False(wash.pDrop.gameObject.activeSelf);
            // Still clean at 29 s, dirty by 30.5 s: the child gets dirty again between the two,
            // about 30 s after the wash.
            EngineHost.Seconds(29f);
            Assert.True(child.isClean);
            EngineHost.Seconds(1.5f);
            Assert.False(child.isClean);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ShampooFoamsOnTheHeadItIsHeldOverAndStopsWhenTakenAway()
        {
            // The layer numbers are given names so that code finding them by name gets 24 and 25.
            // Layer 5 is the hair layer, used by both the head's interact and the hover item's
            // collider list.
            const int HoverItem = 24, HoverArea = 25, Hair = 5;
            EngineHost.SetLayerName(HoverItem, "HoverItem");
            EngineHost.SetLayerName(HoverArea, "HoverArea");
            var foam = EngineHost.Prefab("ShampooEffect", null, typeof(RectTransform), typeof(ParticleSystem), typeof(MainApp.ShampooEffect)).GetComponent<MainApp.ShampooEffect>();
            Set(foam, "_particleSystem", foam.GetComponent<ParticleSystem>());
            var room = Make<RectTransform>("Room", null);
            var head = Inactive("Head", room);
            head.AddComponent<RectTransform>().position = Centre;
            head.layer = HoverArea;
            var area = head.AddComponent<HoverArea2D>();
            var headBox = head.GetComponent<BoxCollider2D>();
            headBox.size = new Vector2(200, 200);
            headBox.isTrigger = true;
            Set(area, "_hoverInteracts", new List<HoverArea2D.HoverInteract> { new HoverArea2D.HoverInteract { Layer = Hair, MaxHoverCount = -1 } });
            head.SetActive(true);
            var bottle = Item2D("Shampoo", room, new Vector2(200, 900));
            var hover = Make<HoverItem2D>("HoverItem", bottle.transform);
            hover.GetComponent<BoxCollider2D>().size = new Vector2(40, 40);
            hover.GetComponent<BoxCollider2D>().isTrigger = true;
            Set(hover, "_colliderLayer", new List<int> { Hair });
            bottle.HoverItem = hover;
            var shampoo = bottle.gameObject.AddComponent<MainApp.Shampoo>();
            Set(shampoo, "_shampooEffectPrefab", foam);
            Set(shampoo, "_hoverItem2D", hover);
            bottle.gameObject.SetActive(true);
            EngineHost.Frame();

            EngineHost.PointerDown(EngineHost.ScreenPoint(bottle.gameObject));
            // Six steps carry the held bottle from (200, 900) to Centre over the head. Two frames
            // later a playing ShampooEffect is expected under the head.
            for (int i = 1; i <= 6; i++) EngineHost.PointerMove(new Vector2(200, 900) + (Centre - new Vector2(200, 900)) * (i / 6f));
            EngineHost.Frames(2);
            var effect = head.GetComponentInChildren<MainApp.ShampooEffect>();
            Assert.NotNull(effect);
            Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
            // Moving straight back off the head must stop the particles within two frames.
            EngineHost.PointerMove(new Vector2(200, 900));
            EngineHost.Frames(2);
            Assert.False(effect.GetComponent<ParticleSystem>().isPlaying);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ThingsPutInTheBagStopFalling()
        {
            var bag = Make<BagThings>("Bag");
            var thing = Make<Rigidbody2D>("Thing", bag.transform);
            // After one frame, a Rigidbody2D that is a child of the bag is expected to be no
            // longer simulated.
            EngineHost.Frame();
            Assert.False(thing.simulated);
        }
    }
}
