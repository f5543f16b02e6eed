using System.Collections.Generic;
using System.Reflection;
using MAINAPP;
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
        static readonly List<float> Sizes = new List<float> { 0.05f, 0.1f, 0.2f };
        static readonly List<Color> Colors = new List<Color> { new Color(1, 0, 0, 1), Color.green, Blue };
        static readonly Vector2 Centre = new Vector2(600, 500);   // the picture: 256 x 256 pixels around this point

        GameObject _root, _picture, _eraser;
        PaintGame1 _game;
        readonly List<GameObject> _sizeButtons = new List<GameObject>(), _colorButtons = new List<GameObject>();

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        static RectTransform Rect(GameObject go, Vector2 at, float size)
        {
            var rt = go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(size, size);
            rt.position = at;
            return rt;
        }

        // A button with its selected/unselected looks, as the prefabs of PaintUIBrush, PaintUIColor and PaintEraser hold them.
        static T UIButton<T>(string name, Transform parent, Vector2 at, List<GameObject> into = null) where T : MonoBehaviour
        {
            var ui = Make<T>(name, parent);
            var button = Make<Image>("Button", ui.transform).gameObject.AddComponent<Button>();
            Rect(button.gameObject, at, 40);
            Set(ui, "_button", button);
            Set(ui, "_selectedVisual", new GameObject("Selected"));
            if (ui.GetType().GetField("_unselectedVisual", BindingFlags.Instance | BindingFlags.NonPublic) != null)
                Set(ui, "_unselectedVisual", new GameObject("Unselected"));
            into?.Add(button.gameObject);
            return ui;
        }

        void BuildPaintGame()
        {
            _root = new GameObject("GameUI");
            _root.SetActive(false);
            Make<RectTransform>("DragParent", _root.transform);
            var board = Make<Able>("Board", _root.transform);
            var controller = Make<PaintController>("PaintController", board.transform);
            var image = Make<RawImage>("Picture", board.transform);
            _picture = image.gameObject;
            Rect(_picture, Centre, 256);
            var blank = new Texture2D(256, 256, TextureFormat.RGBA32, false) { name = "picture" };
            var white = new Color[256 * 256];
            for (int i = 0; i < white.Length; i++) white[i] = Color.white;
            blank.SetPixels(white);
            image.texture = blank;
            _picture.AddComponent<PaintManager>();

            var brush = Make<PaintBrush>("PaintBrush", _root.transform);
            Set(brush, "_brushSizeList", Sizes);
            Set(brush, "_brushColorList", Colors);
            var sizes = Make<PaintUIBrushGroup>("Brushes", _root.transform);
            var sizeList = new List<PaintUIBrush>();
            for (int i = 0; i < Sizes.Count; i++) sizeList.Add(UIButton<PaintUIBrush>("Brush" + i, sizes.transform, new Vector2(100, 100 + 60 * i), _sizeButtons));
            Set(sizes, "_brushList", sizeList);
            var colors = Make<PaintUIColorGroup>("Colors", _root.transform);
            var colorList = new List<PaintUIColor>();
            for (int i = 0; i < Colors.Count; i++) colorList.Add(UIButton<PaintUIColor>("Color" + i, colors.transform, new Vector2(1000, 100 + 60 * i), _colorButtons));
            Set(colors, "_colorList", colorList);
            var eraser = UIButton<PaintEraser>("Eraser", _root.transform, new Vector2(1000, 900));
            _eraser = eraser.transform.Find("Button").gameObject;

            _game = Make<PaintGame1>("PaintGame", _root.transform);
            Set(_game, "_paintBrush", brush);
            Set(_game, "_paintController", controller);
            Set(_game, "_brushGroup", sizes);
            Set(_game, "_colorGroup", colors);
            Set(_game, "_paintImage", image);
            Set(_game, "_eraser", eraser);
            _root.SetActive(true);
            EngineHost.Frames(2);
        }

        Color At(Texture2D picture, float dx, float dy) { return picture.GetPixel(128 + (int)dx, 128 + (int)dy); }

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
            EngineHost.Drag(Centre + new Vector2(-100, 0), Centre + new Vector2(100, 0));
            var painted = _game.ClonePaintTexture();
            Assert.Equal(Blue, At(painted, -90, 0));
            Assert.Equal(Blue, At(painted, 0, 0));
            Assert.Equal(Blue, At(painted, 90, 0));
            Assert.Equal(Color.white, At(painted, 0, 20));

            EngineHost.Tap(_eraser);
            EngineHost.Drag(Centre + new Vector2(-100, 0), Centre + new Vector2(100, 0));
            Assert.True(SharePainted(painted) > 0f);
            Assert.Equal(0f, SharePainted(_game.ClonePaintTexture()));
        }

        [Fact]
        public void NothingIsPaintedWhileAnItemIsDragged()
        {
            BuildPaintGame();
            var item = new GameObject("Crayon");
            item.transform.SetParent(_root.transform.Find("DragParent"), false);
            EngineHost.Frame();
            EngineHost.Drag(Centre + new Vector2(-50, 0), Centre + new Vector2(50, 0));
            Assert.Equal(0f, SharePainted(_game.ClonePaintTexture()));

            Object.Destroy(item);
            EngineHost.Frames(2);
            EngineHost.Drag(Centre + new Vector2(-50, 0), Centre + new Vector2(50, 0));
            Assert.True(SharePainted(_game.ClonePaintTexture()) > 0f);
        }

        [Fact]
        public void ThingsPutInTheBagStopFalling()
        {
            var bag = Make<BagThings>("Bag");
            var thing = Make<Rigidbody2D>("Thing", bag.transform);
            EngineHost.Frame();
            Assert.False(thing.simulated);
        }
    }
}
