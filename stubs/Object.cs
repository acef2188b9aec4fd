// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour, with the lifecycle the engine drives: activation, Awake/OnEnable/OnDisable/OnDestroy,
// Destroy at the end of the frame, Instantiate's copy and the scene searches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        internal float destroyAt = -1;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>Destroyed objects, and components made with new (no engine object behind them), are null.</summary>
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed || o is Component c && c.owner == null;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            float at = Time.time + t;
            if (obj.destroyAt < 0 || at < obj.destroyAt) obj.destroyAt = at;
            if (!World.pendingDestroy.Contains(obj)) World.pendingDestroy.Add(obj);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) World.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // For a child, this stub marks the child's root instead. Unity's DontDestroyOnLoad
            // works only on root objects and warns when given a child.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)World.Copy(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)World.Copy(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)World.Copy(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)World.Copy(original, parent, position, rotation);

        public static Object FindObjectOfType(Type type) => World.Live(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => World.Live(typeof(T)).Cast<T>().ToArray();

        internal object CloneShallow() => MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;
        internal bool keepOnLoad;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.owner = this;
            components.Add(transform);
            World.objects.Add(this);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.root.gameObject.asset;
        internal bool Live => InScene && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            World.ChangeHierarchy(this, () => active = value);
        }

        /// <summary>
        /// An undefined tag just gives false in this stub. Unity reports an error for a tag that is
        /// not in its tag list.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform)) return World.ToRect(this);
            var c = (Component)Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            if (Live) World.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => !c.destroyed && c is T);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }

        public static GameObject Find(string name) => World.objects.FirstOrDefault(g => g.Live && g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined gives null here, while Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => World.objects.FirstOrDefault(g => g.Live && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => World.objects.Where(g => g.Live && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }
        public bool CompareTag(string t) => owner.tag == t;
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, live, started;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; if (owner != null && owner.InScene) World.Refresh(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!owner.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            World.coroutines.Add(co);
            co.Step();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) if (c.Runs(routine)) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        double resumeAt;
        Coroutine waitFor;
        internal int steppedFrame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
        internal bool Runs(IEnumerator routine) => stack.Contains(routine);
        internal bool Ready => !done && (waitFor == null || waitFor.done) && Time.timeAsDouble >= resumeAt - 1e-6;

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal void Step()
        {
            steppedFrame = Time.frameCount;
            waitFor = null;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { World.Report(e); Stop(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: resumeAt = Time.timeAsDouble + w.seconds; return;
                    case Coroutine c: waitFor = c; return;
                    case IEnumerator inner: stack.Push(inner); continue;
                    default: resumeAt = 0; return;
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The engine's bookkeeping: every object, the messages, the frame loop's lists.</summary>
    internal static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Host.exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static MethodInfo Method(Type type, string message)
        {
            if (methods.TryGetValue((type, message), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
            return methods[(type, message)] = m;
        }

        /// <summary>Calls a message on one script, as Unity does: whatever its access, its argument optional.</summary>
        internal static void Send(Component c, string message, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), message);
            if (m == null) return;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine && c is MonoBehaviour mb && mb.owner.Live) mb.StartCoroutine(routine);
            }
            catch (Exception e) { Report(e); }
        }

        internal static IEnumerable<Object> Live(Type type) =>
            objects.Where(g => g.Live).SelectMany(g => g.components)
                .Where(c => !c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
                .Cast<Object>().Concat(type.IsAssignableFrom(typeof(GameObject)) ? objects.Where(g => g.Live) : Enumerable.Empty<Object>());

        /// <summary>Awake on the first activation in the scene, then OnEnable/OnDisable as the script's state changes.</summary>
        internal static void Refresh(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            bool active = c.owner.Live;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Send(c, "Awake");
                active = c.owner.Live && !c.destroyed;
            }
            bool want = active && b.enabled;
            if (want && !b.live) { b.live = true; Send(c, "OnEnable"); }
            else if (!want && b.live) { b.live = false; Send(c, "OnDisable"); }
            if (!want && c is Collider2D collider) Physics2D.Forget(collider);
        }

        internal static void Wake(Component c) => Refresh(c);

        /// <summary>Runs a change to the hierarchy and sends the messages of every object whose state it changed.</summary>
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            var before = root.transform.Subtree().Select(t => (t.gameObject, t.gameObject.Live)).ToList();
            change();
            foreach (var (go, was) in before)
            {
                bool now = go.Live;
                if (was == now) continue;
                if (!now) foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>()) mb.StopAllCoroutines();
                foreach (Component c in go.components.ToArray())
                {
                    if (go.Live != now) break;
                    Refresh(c);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            pendingDestroy.Remove(obj);
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                // Every script hears OnDisable and OnDestroy while its siblings are still there.
                Transform[] subtree = go.transform.Subtree().Reverse().ToArray();
                foreach (Transform t in subtree)
                    foreach (Component c in t.gameObject.components.ToArray()) SendFarewell(c);
                foreach (Transform t in subtree)
                {
                    foreach (Component c in t.gameObject.components.ToArray()) Remove(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c) { SendFarewell(c); Remove(c); c.owner.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void SendFarewell(Component c)
        {
            if (c.destroyed || !(c is Behaviour b)) return;
            if (b.live) { b.live = false; Send(c, "OnDisable"); }
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (b.awoken) Send(c, "OnDestroy");
        }

        static void Remove(Component c)
        {
            c.destroyed = true;
            if (c is Collider2D collider) Physics2D.Forget(collider);
        }

        internal static Transform ToRect(GameObject go)
        {
            Transform old = go.transform;
            var rect = new RectTransform { owner = go, parentTransform = old.parentTransform };
            rect.CopyPlacement(old);
            if (old.parentTransform != null) old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = rect;
            foreach (Transform child in old.children) { child.parentTransform = rect; rect.children.Add(child); }
            go.components[go.components.IndexOf(old)] = rect;
            go.transform = rect;
            return rect;
        }

        /// <summary>
        /// Instantiate: copies the whole hierarchy, each script's fields re-pointed at the copy where they
        /// point into the original; the copy lives in the scene and is woken there.
        /// </summary>
        internal static Object Copy(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CopyObject(source, map, pairs);
            copy.name = source.name + "(Clone)";
            copy.asset = false;
            copy.keepOnLoad = false;
            copy.active = false;
            foreach (var (from, to) in pairs) Fields.CopyInto(from, to, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (source.active) copy.SetActive(true);
            return (Object)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyPlacement(source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.owner = go;
                go.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                GameObject cc = CopyObject(child.gameObject, map, pairs);
                cc.transform.parentTransform = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }
    }

    /// <summary>The field copy of Instantiate: what Unity serializes is copied, the rest keeps the new script's defaults.</summary>
    internal static class Fields
    {
        internal static void CopyInto(Component from, Component to, Dictionary<object, object> map)
        {
            if (!(from is MonoBehaviour))
            {
                foreach (FieldInfo f in AllFields(from.GetType()))
                    if (!f.Attributes.HasFlag(FieldAttributes.NotSerialized) && f.DeclaringType != typeof(Object) && f.DeclaringType != typeof(Component) && f.DeclaringType != typeof(Behaviour))
                        f.SetValue(to, Remap(f.GetValue(from), map));
                if (to is Behaviour b) b.enabled = ((Behaviour)from).enabled;
                return;
            }
            foreach (FieldInfo f in AllFields(from.GetType()))
                if (f.DeclaringType.IsSubclassOf(typeof(MonoBehaviour)) && Serialized(f))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
            ((Behaviour)to).enabled = ((Behaviour)from).enabled;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) yield return f;
        }

        /// <summary>
        /// Auto-property backing fields are always skipped here, even with [field: SerializeField],
        /// which Unity does serialize.
        /// </summary>
        static bool Serialized(FieldInfo f) =>
            !f.Attributes.HasFlag(FieldAttributes.NotSerialized) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains("k__BackingField");

        static object Remap(object value, Dictionary<object, object> map) =>
            value is Events.UnityEvent e ? e.CopyFor(map) : value != null && map.TryGetValue(value, out object n) ? n : value;

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                // A null stays null in the copy. Unity's serializer has no null for a field of a
                // [Serializable] class and gives the copy a fresh instance instead.
                case null: return null;
                case Object o: return Remap(o, map);
                case string _: return value;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) l.Add(CopyValue(item, map));
                    return l;
            }
            Type type = value.GetType();
            // A value whose type is not [Serializable], such as a Dictionary, is passed on as the
            // same reference, so the clone shares it with the original. Unity does not serialize
            // such fields, so its copy keeps the new script's own default.
            if (type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute))) return value;
            object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
            if (type.IsValueType && !type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(f => !f.FieldType.IsValueType))
                return value;
            foreach (FieldInfo f in AllFields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
            return copy;
        }
    }
}
