// Stand-in for Unity's Input (mouse, keys, no touches) and the host's input commands (EngineInput).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
    }

    public struct Touch { public Vector2 position { get; set; } }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static void EndFrame() => keys.Clear();
        internal static void Clear() { EndFrame(); mouse = Vector3.zero; }

        /// <summary>
        /// This changes only when EngineInput presses or drags; there is no real pointer.
        /// </summary>
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// A key counts as down only from EngineInput.Key until the end of that same frame; there
        /// is no GetKey or GetKeyUp.
        /// </summary>
        public static bool GetKeyDown(KeyCode k) => keys.Contains(k);
        /// <summary>
        /// Unlike a touch device, no touches are ever reported here.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int i) => throw new ArgumentException("Index out of bounds.");
    }

    public static class EngineInput
    {
        public static void Key(KeyCode key)
        {
            Input.keys.Add(key);
            EngineLoop.Frame();
        }

        public static void Down(GameObject target)
        {
            PointerEventData e = Press(target, 1, out GameObject press);
            EngineLoop.Frame();
            Release(target, e, press, false);
            EngineLoop.Frame();
        }

        public static void Click(GameObject target, int count = 1)
        {
            for (int i = 1; i <= count; i++)
            {
                PointerEventData e = Press(target, i, out GameObject press);
                EngineLoop.Frame();
                Release(target, e, press, true);
                EngineLoop.Frame();
            }
        }

        public static void Drag(GameObject target, Vector2 screenPoint)
        {
            PointerEventData e = Press(target, 1, out GameObject press);
            GameObject drag = Handler<IDragHandler>(target);
            EngineLoop.Frame();
            Vector2 start = e.position;
            const int steps = 10;
            for (int s = 1; s <= steps; s++)
            {
                Vector2 p = Vector2.Lerp(start, screenPoint, s / (float)steps);
                // The drag begins where the pointer was pressed, so what it drags keeps its grab point.
                if (drag != null && s == 1)
                {
                    Send<IBeginDragHandler>(drag, h => h.OnBeginDrag(e));
                    if (press != drag)
                    {
                        if (press != null) Send<IPointerUpHandler>(press, h => h.OnPointerUp(e));
                        press = null;
                    }
                }
                e.delta = p - e.position;
                e.position = p;
                Input.mouse = p;
                if (drag != null) Send<IDragHandler>(drag, h => h.OnDrag(e));
                EngineLoop.Frame();
            }
            // The finger rests at the end point before it lifts, long enough for what it drags to get there.
            for (int r = 0; r < 15; r++) EngineLoop.Frame();
            e.delta = Vector2.zero;
            Release(target, e, press, true);
            if (drag != null) Send<IEndDragHandler>(drag, h => h.OnEndDrag(e));
            EngineLoop.Frame();
        }

        static PointerEventData Press(GameObject target, int clickCount, out GameObject press)
        {
            Vector2 p = ScreenPoint(target);
            Input.mouse = p;
            var e = new PointerEventData(EventSystem.current) { position = p, clickCount = clickCount };
            press = Handler<IPointerDownHandler>(target);
            if (press != null) Send<IPointerDownHandler>(press, h => h.OnPointerDown(e));
            press = press ?? Handler<IPointerClickHandler>(target);
            return e;
        }

        static void Release(GameObject target, PointerEventData e, GameObject press, bool click)
        {
            if (press != null)
            {
                Send<IPointerUpHandler>(press, h => h.OnPointerUp(e));
                if (click && press == Handler<IPointerClickHandler>(target)) Send<IPointerClickHandler>(press, h => h.OnPointerClick(e));
            }
        }

        static Vector2 ScreenPoint(GameObject g)
        {
            Camera cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(g.transform.position) : (Vector2)g.transform.position;
        }

        internal static GameObject Handler<T>(GameObject g)
        {
            for (Transform t = g.transform; t != null; t = t.parent)
                if (t.gameObject.comps.Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) return t.gameObject;
            return null;
        }

        internal static void Send<T>(GameObject g, Action<T> call)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) call(h);
        }
    }
}
