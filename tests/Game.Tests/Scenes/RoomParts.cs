using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests.Scenes
{
    // The parts of an older room (smaller than OlderRoom.Build: no menus or side bars), as its scene file holds them: the canvas "GameUI" (UIController and the room's ClickEvent) at the screen's
    // centre and of its size, the room in BG/Scroll View/Viewport/Content, DragParent above it for the item being dragged, checkL and
    // checkR at the room's left and right edges. Build leaves it inactive so that the test fills the room first; Open wakes it up.
    public class RoomParts
    {
        public const int DragLayer = 8;
        public UIController Controller;
        public RectTransform GameUI, Content, DragParent;

        public static RoomParts Build(int level, System.Type clickEvent = null)
        {
            EngineHost.SetLayerName(DragLayer, "DragLayer");
            var room = new RoomParts();
            var ui = new GameObject("GameUI");
            ui.SetActive(false);
            room.GameUI = ui.AddComponent<RectTransform>();
            room.GameUI.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            room.GameUI.sizeDelta = new Vector2(Screen.width, Screen.height);
            ui.AddComponent<Canvas>();
            room.Controller = Loaded(ui.AddComponent<UIController>());
            if (clickEvent != null) Loaded(ui.AddComponent(clickEvent));
            var bg = Rect("BG", room.GameUI, Vector2.zero, room.GameUI.sizeDelta);
            var view = Rect("Scroll View", bg, Vector2.zero, bg.sizeDelta);
            var port = Rect("Viewport", view, Vector2.zero, bg.sizeDelta);
            room.Content = Rect("Content", port, Vector2.zero, bg.sizeDelta);
            room.DragParent = Rect("DragParent", room.GameUI, Vector2.zero, bg.sizeDelta);
            room.Controller.nowLevel = level;
            PlayerPrefs.SetInt("last_app_id", level);  // as the map saves the room it opens
            room.Controller.cont = room.Content;
            room.Controller.checkL = Rect("checkL", room.GameUI, new Vector2(-Screen.width / 2f + 100f, 0f), Vector2.zero);
            room.Controller.checkR = Rect("checkR", room.GameUI, new Vector2(Screen.width / 2f - 100f, 0f), Vector2.zero);
            return room;
        }

        // Room 5 (the hospital) with its ClickEventLevel5; its drag tools (DragToolLevel5) look for the bed's screen when they wake up.
        public static RoomParts Room5()
        {
            var room = Build(5, typeof(ClickEventLevel5));
            Rect("screen", Rect("063_bed", room.Content, new Vector2(0f, -500f), new Vector2(400f, 100f)), Vector2.zero, Vector2.zero);
            return room;
        }

        public void Open()
        {
            GameUI.gameObject.SetActive(true);
            EngineHost.Frames(2);
        }

        // A UI object of the room laid out in its parent (anchored at the centre).
        public static RectTransform Rect(string name, Transform parent, Vector2 pos, Vector2 size)
        {
            var rt = new GameObject(name).AddComponent<RectTransform>();
            rt.SetParent(parent, false);
            rt.anchoredPosition = pos;
            rt.sizeDelta = size;
            return rt;
        }

        // A collider area of the room (a seat, a shelf, a box's area), its box the size of its rect.
        public static BoxCollider2D Area(string name, Transform parent, Vector2 pos, Vector2 size)
        {
            var box = Rect(name, parent, pos, size).gameObject.AddComponent<BoxCollider2D>();
            box.size = size;
            return box;
        }

        // An item of the room as its prefab holds it, not yet awake: picture, box collider, body resting (not simulated) and the drag component;
        // the test adds the room's DragTool, sets its fields and activates it.
        public static GameObject Item(string name, Transform parent, Vector2 pos, Vector2 size)
        {
            var rt = Rect(name, parent, pos, size);
            var go = rt.gameObject;
            go.SetActive(false);
            go.AddComponent<Image>();
            go.AddComponent<BoxCollider2D>().size = size;
            go.AddComponent<Rigidbody2D>().simulated = false;
            go.AddComponent<UGUIDrag>();
            return go;
        }

        // A serializable value as the scene file holds one left at its defaults (see Loaded); `set` then fills what the inspector shows.
        public static T Serialized<T>(System.Action<T> set = null) where T : new()
        {
            var value = Loaded(new T());
            set?.Invoke(value);
            return value;
        }

        // A component or value as Unity loads it from the scene file: no serialized field is left null (strings are empty, arrays and
        // lists empty, nested [Serializable] classes made); references to objects stay null.
        public static T Loaded<T>(T value) { Fill(value, 0); return value; }
        static void Fill(object value, int depth)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = value.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(all))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(System.NonSerializedAttribute), false) || f.GetValue(value) != null) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(value, "");
                    else if (ft.IsArray && !typeof(System.Delegate).IsAssignableFrom(ft.GetElementType())) f.SetValue(value, System.Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(value, System.Activator.CreateInstance(ft));
                    else if (depth < 7 && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(System.SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft)
                             && !typeof(System.Delegate).IsAssignableFrom(ft) && ft.GetConstructor(System.Type.EmptyTypes) != null)
                    {
                        var inner = System.Activator.CreateInstance(ft);
                        Fill(inner, depth + 1);
                        f.SetValue(value, inner);
                    }
                }
        }

        // The animations of the characters' skeleton file that the rooms play (ModelSpineManager's names), with their lengths.
        public static readonly Dictionary<string, float> Animations = new Dictionary<string, float>
        {
            { "1dazhaohu", 1.5f }, { "2huxi", 2f }, { "11left hand\\stand", 0.5f }, { "12rights hand\\stand", 0.5f }, { "13two hands\\stand", 0.5f },
            { "14sit", 0.5f }, { "15left hand\\sit", 0.5f }, { "16rights hand\\sit", 0.5f }, { "17two hands\\sit", 0.5f }, { "19reset", 0.5f },
        };

        // The adult character's skeleton file: the slots AdultSpine names, each with its setup attachment, and the rooms' animations.
        public static SkeletonDataAsset AdultSkeleton(out string[] slotNames)
        {
            var rig = EngineHost.Prefab("rig", null, typeof(AdultSpine)).GetComponent<AdultSpine>();
            rig.InitBoneList();
            var slots = rig.boneList.Select(b => new KeyValuePair<string, string>(b.slotName, b.displayName)).ToList();
            slotNames = slots.Select(s => s.Key).ToArray();
            return SkeletonDataAsset.Create("adult", slots, new[] { "default" }, Animations);
        }

        // The adult character's "Anim" object (SkeletonGraphic and AdultSpine), inactive.
        public static AdultSpine AdultAnim(string modelName, Transform parent = null)
        {
            var go = new GameObject("Anim", typeof(RectTransform));
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            var graphic = go.AddComponent<SkeletonGraphic>();
            graphic.skeletonDataAsset = AdultSkeleton(out var slots);
            graphic.separatorSlotNames = slots;
            var model = go.AddComponent<AdultSpine>();
            model.modelName = modelName;
            model.age = "adult";
            Rect("effect", go.transform, Vector2.zero, Vector2.zero);
            return model;
        }

        // A character of the room as UIController.LoadModel and ResizeModel leave the "adult" prefab: the DragToolPlayer with its drag,
        // body and hand colliders, particles and its Anim (0.6 scale, 192 below its centre), standing still (its body simulated, frozen); inactive until the room opens.
        public static DragToolPlayer Adult(string name, Transform parent, Vector2 pos, string modelName = "")
        {
            var go = Item(name, parent, pos, new Vector2(317f, 400f));
            go.GetComponent<Rigidbody2D>().simulated = true;
            go.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            var player = Loaded(go.AddComponent<DragToolPlayer>());
            player.ColLayers = "1,2";
            var anim = AdultAnim(modelName, go.transform);
            anim.transform.localPosition = new Vector3(0f, -192f, 0f);
            anim.transform.localScale = Vector3.one * 0.6f;
            anim.gameObject.SetActive(true);
            player.modelSpine = anim;
            Area("body", go.transform, Vector2.zero, new Vector2(140f, 400f));
            Area("body_1", go.transform, Vector2.zero, new Vector2(317f, 400f));
            Area("HandL", go.transform, new Vector2(-112f, 26f), new Vector2(60f, 60f));
            Area("HandR", go.transform, new Vector2(114f, 26f), new Vector2(60f, 60f));
            Area("Head", go.transform, new Vector2(0f, 34f), new Vector2(140f, 193f));
            Area("Hair", go.transform, new Vector2(0f, 35f), new Vector2(140f, 130f));
            Rect("particle_eat", go.transform, new Vector2(0f, 60f), Vector2.zero).gameObject.AddComponent<Particle2DSystem>();
            Rect("particle_logo", go.transform, Vector2.zero, Vector2.zero);
            return player;
        }
    }
}
