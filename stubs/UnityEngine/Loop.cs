// Stand-in for Unity's player loop, time and coroutines, plus the host API (EngineLoop) that drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Func<bool> ready, Action then)> waiters = new List<(Func<bool>, Action)>();
        internal static bool endPhase;
        const float Step = 1f / 30f;

        /// <summary>
        /// Each call is one fixed frame of 1/30 s: Time.time is frameCount times the step, so after
        /// 30 frames it is 1.0, and deltaTime never varies, unlike Unity's measured frame time.
        /// Only Start, Update and LateUpdate are sent; there is no FixedUpdate step.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.time = Time.frameCount * Step;
            Time.deltaTime = Step;
            var all = objects.ToArray().SelectMany(g => g.comps).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in all)
                if (!b.started && b.isActiveAndEnabled && !b.destroyed) { b.started = true; Life.Call(b, "Start"); }
            Each(all, "Update");
            Routines(false);
            Each(all, "LateUpdate");
            Routines(true);
            // UniTask waiters such as Delay are checked once per frame, after the end-of-frame
            // coroutines and before queued destroys run.
            foreach (var w in waiters.ToArray())
                if (waiters.Contains(w) && w.ready())
                {
                    waiters.Remove(w);
                    try { w.then(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                o.Kill();
            }
            Input.EndFrame();
        }

        static void Each(MonoBehaviour[] all, string message)
        {
            foreach (MonoBehaviour b in all)
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Life.Call(b, message);
        }

        static void Routines(bool end)
        {
            endPhase = end;
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && c.Ready(end)) c.Step();
            }
            routines.RemoveAll(c => c.done);
            endPhase = false;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            c.Step();
            return c;
        }

        public static void RunUntilIdle(float maxSeconds = 30f)
        {
            float end = Time.time + maxSeconds;
            do Frame();
            while ((routines.Any(c => !c.done) || waiters.Count > 0) && Time.time < end);
        }

        public static void Wait(float seconds)
        {
            for (int n = Math.Max(1, (int)Math.Round(seconds / Step)); n > 0; n--) Frame();
        }

        public static void WhenReady(Func<bool> ready, Action then) => waiters.Add((ready, then));

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null) g.Kill();
            objects.Clear();
            destroyQueue.Clear();
            routines.Clear();
            waiters.Clear();
            Time.frameCount = 0;
            Time.time = Time.deltaTime = 0;
            Input.Clear();
            Random.Reset();
            Screen.fullScreen = true;
            Application.targetFrameRate = -1;
            SceneManagement.SceneManager.loaded.Clear();
        }

        public static string Print() => Printer.Print();
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Unlike Unity, this is the same virtual clock as time, not wall-clock time.
        /// </summary>
        public static float realtimeSinceStartup => time;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, inEnd;
        object wait;
        int frame;
        float until;

        internal bool Ready(bool end)
        {
            if (wait is WaitForEndOfFrame) return end && (Time.frameCount > frame || !inEnd);
            if (end) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= until;
                case Coroutine c: return c.done;
                default: return Time.frameCount > frame;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                if (stack.Count == 0) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!moved) { stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator inner) { stack.Push(inner); continue; }
                wait = cur;
                frame = Time.frameCount;
                inEnd = EngineLoop.endPhase;
                until = Time.time + (cur is WaitForSeconds w ? w.seconds : 0);
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
}
