// The host's pointer and key input (what the player's touch screen delivers): each call sets the Input state, delivers the pointer events in the next frame and runs that frame.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static bool s_InputArmed;

        static void InputFrame(System.Action deliver)
        {
            if (!s_InputArmed) { s_InputArmed = true; OnReset(Input.Reset); }
            if (deliver != null) PointerInput.Queue(deliver);
            Frame();
            Input.EndFrame();
        }

        /// A finger touches the screen at `screen` (pixels, origin bottom left).
        public static void PointerDown(Vector2 screen)
        {
            Input.s_Position = screen; Input.s_Held = Input.s_Down = Input.s_Touching = true; Input.s_Up = false; Input.s_Phase = TouchPhase.Began;
            InputFrame(() => PointerInput.Down(screen));
        }
        /// The pointer moves to `screen` (a drag while a finger is down).
        public static void PointerMove(Vector2 screen)
        {
            bool held = Input.s_Held;
            if (held && screen != Input.s_Position) Input.s_Phase = TouchPhase.Moved;
            Input.s_Position = screen;
            InputFrame(() => PointerInput.Move(screen, held));
        }
        /// The finger leaves the screen at `screen`.
        public static void PointerUp(Vector2 screen)
        {
            if (!Input.s_Held) { Debug.LogWarning("EngineHost.PointerUp without PointerDown"); return; }
            bool moved = screen != Input.s_Position;
            if (moved) PointerMove(screen);
            Input.s_Held = false; Input.s_Up = true; Input.s_Phase = TouchPhase.Ended;
            InputFrame(() => PointerInput.Up(screen));
        }
        /// Down and up at one point.
        public static void Click(Vector2 screen) { PointerDown(screen); PointerUp(screen); }
        /// Down at `from`, `steps` moves (one frame each) to `to`, up at `to`.
        public static void Drag(Vector2 from, Vector2 to, int steps = 10)
        {
            PointerDown(from);
            steps = System.Math.Max(1, steps);
            for (int i = 1; i <= steps; i++) PointerMove(from + (to - from) * ((float)i / steps));
            PointerUp(to);
        }
        /// A click at the centre of the target on screen.
        public static void Tap(GameObject target) { Click(ScreenPoint(target)); }
        /// A drag from the centre of the target on screen to `toScreen`.
        public static void DragObject(GameObject target, Vector2 toScreen, int steps = 10) { Drag(ScreenPoint(target), toScreen, steps); }

        /// Where the centre of the target is on screen: its rect's centre, else its 2D collider's centre, else its position.
        public static Vector2 ScreenPoint(GameObject target)
        {
            if (target.transform is RectTransform rt) return rt.TransformPoint(rt.rect.center);
            var col = target.GetComponent<Collider2D>();
            var corners = new Vector2[4];
            if (col != null && col.GetCorners(corners)) return (corners[0] + corners[1] + corners[2] + corners[3]) / 4f;
            return target.transform.position;
        }

        /// The key is pressed for one frame (Input.GetKeyDown and GetKey answer true during it).
        public static void Key(KeyCode key)
        {
            Input.s_KeysDown.Add(key);
            InputFrame(null);
        }
    }
}
