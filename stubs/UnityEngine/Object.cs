// Stand-in for Unity's objects: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) { if (o) EngineLoop.destroyQueue.Add(o); }
        internal virtual void Kill() => destroyed = true;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Of(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Of(original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone.Of(original, parent, worldPositionStays);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object, UI or not, gets a RectTransform in this stub, whereas Unity gives a
            // plain GameObject a Transform.
            transform = new RectTransform { go = this };
            comps.Add(transform);
            EngineLoop.objects.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Life.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && !t.IsAssignableFrom(type) && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Ser.Fill(c, 0);
            comps.Add(c);
            if (activeInHierarchy) Life.Wake(c);
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) foreach (T c in t.gameObject.comps.OfType<T>()) return c;
            return default;
        }
        internal IEnumerable<GameObject> Tree(bool includeInactive = true)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (Transform c in transform.kids.ToArray())
                foreach (GameObject g in c.gameObject.Tree(includeInactive)) yield return g;
        }

        /// <summary>
        /// Only whole names match here, while Unity's Find also accepts slash-separated paths
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal override void Kill()
        {
            if (destroyed) return;
            foreach (Transform c in transform.kids.ToArray()) c.gameObject.Kill();
            bool was = activeInHierarchy;
            foreach (Component c in comps.ToArray())
            {
                if (was && c is Behaviour b && b.enabled) Life.Call(c, "OnDisable");
                if (c is MonoBehaviour m && m.awoken) Life.Call(c, "OnDestroy");
                c.destroyed = true;
            }
            destroyed = true;
            transform.Detach();
            EngineLoop.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
        internal override void Kill()
        {
            if (destroyed || this is Transform) return;
            if (this is Behaviour b && b.enabled && go.activeInHierarchy) Life.Call(this, "OnDisable");
            if (this is MonoBehaviour m && m.awoken) Life.Call(this, "OnDestroy");
            destroyed = true;
            go.comps.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (go != null && go.activeInHierarchy && (!(this is MonoBehaviour m) || m.awoken))
                    Life.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => m_Enabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.Start(this, routine);
        public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.routines) if (c.owner == this) c.done = true; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var s = (ScriptableObject)Activator.CreateInstance(type, true);
            Ser.Fill(s, 0);
            Life.Call(s, "Awake");
            Life.Call(s, "OnEnable");
            return s;
        }
    }

    internal static class Life
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, (BindingFlags)54, null, Type.EmptyTypes, null);
            return cache[(type, name)] = m;
        }
        internal static void Call(object o, string name)
        {
            var m = Find(o.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(o, null);
                if (r is IEnumerator e && o is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour m && !m.awoken) { m.awoken = true; Call(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.go.activeInHierarchy) Call(c, "OnEnable");
        }
        internal static void Changed(GameObject g, bool was) { if (g.activeInHierarchy != was) Flip(g, was); }
        static void Flip(GameObject o, bool was)
        {
            foreach (Component c in o.comps.ToArray())
                if (!was) Wake(c);
                else if (c is Behaviour b && b.enabled) Call(c, "OnDisable");
            if (was) foreach (Coroutine r in EngineLoop.routines) if (r.owner.go == o) r.done = true;
            foreach (Transform k in o.transform.kids.ToArray()) if (k.gameObject.active) Flip(k.gameObject, was);
        }
    }
}
