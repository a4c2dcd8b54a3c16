// Stand-in for Unity's serializer: serialized-field defaults, Instantiate's copy, JsonUtility, and the screen print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Ser
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && (Ok(f.FieldType) || f.DeclaringType == typeof(Events.UnityEventBase))));
            return cache[type] = list.ToArray();
        }

        static bool Plain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);
        static bool Data(Type t) => !t.IsAbstract && !t.IsInterface && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        static Type Elem(Type t) => t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        internal static bool Ok(Type t)
        {
            Type e = Elem(t);
            return e != null ? Elem(e) == null && Ok(e) : Plain(t) || typeof(Object).IsAssignableFrom(t) || Data(t);
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static void Fill(object o, int depth)
        {
            // Calls past depth 7 return, so at most eight nested levels get defaults in this stub,
            // while Unity's serializer goes ten levels deep.
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                object v = f.GetValue(o);
                Type t = f.FieldType;
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (Elem(t) != null || Data(t)) v = New(t);
                    else continue;
                    f.SetValue(o, v);
                }
                if (Data(t) && !t.IsValueType) Fill(v, depth + 1);
            }
        }

        internal static object Copy(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case Delegate d: return d.Target != null && map.TryGetValue(d.Target, out object to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : d;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                    return na;
                case IList l:
                    var nl = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object x in l) nl.Add(Copy(x, map));
                    return nl;
            }
            Type t = v.GetType();
            if (Plain(t) || !Data(t)) return v;
            object n = New(t);
            CopyFields(v, n, map);
            return n;
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }
    }

    internal static class Clone
    {
        internal static Object Of(Object original, Transform parent, bool worldStays = false)
        {
            var map = new Dictionary<object, object>();
            GameObject g = original as GameObject ?? (original as Component)?.gameObject;
            if (g == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                Ser.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = Make(g, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) Ser.CopyFields(c, pair.Value, map);
            root.name = g.name + "(Clone)";
            if (parent != null)
            {
                Vector3 wp = g.transform.position;
                root.transform.up = parent;
                parent.kids.Add(root.transform);
                if (worldStays) root.transform.position = wp;
            }
            Life.Changed(root, false);
            return (Object)map[original];
        }

        static GameObject Make(GameObject g, Dictionary<object, object> map)
        {
            var n = new GameObject(g.name) { active = g.active, tag = g.tag };
            map[g] = n;
            map[g.transform] = n.transform;
            foreach (Component c in g.comps.Skip(1))
            {
                var k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.go = n;
                n.comps.Add(k);
                map[c] = k;
            }
            foreach (Transform child in g.transform.kids)
            {
                GameObject m = Make(child.gameObject, map);
                m.transform.up = n.transform;
                n.transform.kids.Add(m.transform);
            }
            return n;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var s = new MemoryStream();
            using (var w = new Utf8JsonWriter(s, new JsonWriterOptions { Indented = prettyPrint }))
                Write(w, obj, obj.GetType());
            return Encoding.UTF8.GetString(s.ToArray());
        }

        static bool Asset(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject);
        /// <summary>
        /// Fields that hold scene objects are left out of ToJson, and only asset-typed ones are
        /// read back, while Unity's JsonUtility writes object references as instance IDs.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type t, bool read = false) =>
            Ser.Fields(t).Where(f => f.DeclaringType != typeof(Events.UnityEventBase) && (!typeof(Object).IsAssignableFrom(f.FieldType) || read && Asset(f.FieldType)));

        static void Write(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsPrimitive || t.IsEnum) w.WriteRawValue(Convert.ToString(t.IsEnum ? Convert.ToInt64(v) : v, CultureInfo.InvariantCulture));
            else if (v is IList l)
            {
                w.WriteStartArray();
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                foreach (object x in l) Write(w, x, e);
                w.WriteEndArray();
            }
            else if (v == null && t.IsArray || v == null && t.IsGenericType) { w.WriteStartArray(); w.WriteEndArray(); }
            else
            {
                w.WriteStartObject();
                if (v != null)
                    foreach (FieldInfo f in Fields(v.GetType()))
                    {
                        w.WritePropertyName(f.Name);
                        Write(w, f.GetValue(v), f.FieldType);
                    }
                w.WriteEndObject();
            }
        }

        static Object Named(Type t, string name)
        {
            var o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            // Any type is created here, including MonoBehaviour and ScriptableObject subclasses,
            // which Unity's FromJson refuses, requiring FromJsonOverwrite instead.
            object o = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, o);
            return o;
        }
        public static void FromJsonOverwrite(string json, object target)
        {
            if (string.IsNullOrWhiteSpace(json)) return;
            using (JsonDocument d = JsonDocument.Parse(json)) Read(d.RootElement, target);
        }

        static void Read(JsonElement e, object o)
        {
            if (e.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            foreach (FieldInfo f in Fields(o.GetType(), true))
                if (e.TryGetProperty(f.Name, out JsonElement v) && v.ValueKind != JsonValueKind.Null)
                    f.SetValue(o, Value(v, f.FieldType, f.GetValue(o)));
        }

        static object Value(JsonElement v, Type t, object old)
        {
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True;
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var l = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (JsonElement x in v.EnumerateArray()) l.Add(Value(x, et, null));
                if (!t.IsArray) return l;
                Array a = Array.CreateInstance(et, l.Count);
                l.CopyTo(a, 0);
                return a;
            }
            // An asset field given as a string is looked up with Resources.Load, or a new asset
            // with that name is made, while Unity's JsonUtility does not resolve assets by name.
            if (Asset(t) && v.ValueKind == JsonValueKind.String) return Resources.Load(v.GetString(), t) ?? Named(t, v.GetString());
            object o = old ?? (Asset(t) ? Named(t, "") : Activator.CreateInstance(t, true));
            Read(v, o);
            return o;
        }
    }

    internal static class Printer
    {
        internal static string Print()
        {
            var sb = new StringBuilder();
            foreach (GameObject g in EngineLoop.objects.ToArray())
                if (g.transform.parent == null && g.activeInHierarchy) Node(sb, g, 0);
            return sb.ToString();
        }

        static void Node(StringBuilder sb, GameObject g, int depth)
        {
            sb.Append(' ', depth * 2).Append(g.name);
            Transform t = g.transform;
            if (t.lp != Vector3.zero) sb.Append(" at (" + Mathf.F(t.position.x) + ", " + Mathf.F(t.position.y) + ")");
            if (t.ls != Vector3.one) sb.Append(" scale " + Mathf.F(t.ls.x) + (t.ls.y != t.ls.x ? "x" + Mathf.F(t.ls.y) : ""));
            foreach (Component c in g.comps)
                switch (c)
                {
                    case UI.Text x when x.enabled: sb.Append(" \"" + x.text + "\""); break;
                    case UI.Image x:
                        sb.Append(" [image" + (x.enabled ? "" : " off") + (x.sprite != null ? " " + x.sprite.name : "") + (x.color != Color.white ? " " + x.color : "") + "]");
                        break;
                    case UI.Button x: sb.Append(x.interactable ? " [button]" : " [button disabled]"); break;
                    case ParticleSystem x: sb.Append(" [" + x.particleCount + " particles]"); break;
                    case Animator x when x.values.Count > 0:
                        sb.Append(" {" + string.Join(", ", x.values.Select(p => "trigger".Equals(p.Value) ? p.Key : p.Key + "=" + p.Value)) + "}");
                        break;
                }
            sb.Append('\n');
            foreach (Transform k in t.kids)
                if (k.gameObject.active) Node(sb, k.gameObject, depth + 1);
        }
    }
}
