// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with activation, script messages, Invoke, coroutines, Instantiate and Destroy as
// Unity runs them. The frame loop that drives them is EngineHost (Runtime.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public class Object
    {
        string _name;
        internal bool destroyed, destroyQueued;
        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// The type is named without its namespace, so an object shows as "Cube (GameObject)";
        /// Unity prints the full name, as in "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.destroyQueued) return;
            obj.destroyQueued = true;
            EngineHost.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Marks the root of the target's hierarchy even when the target is a child; Unity honours
        /// only root objects or components on them, and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? ((Component)original).gameObject;
            var copy = Cloner.Clone(go, position, rotation, true);
            return original is Component c ? copy.GetComponentAt(go.components.IndexOf(c)) : copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component).gameObject;
            var copy = Cloner.Clone(go, go.transform.position, go.transform.rotation, false);
            return original is Component c ? (T)(Object)copy.GetComponentAt(go.components.IndexOf(c)) : (T)(Object)copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, dontDestroy;
        /// <summary>A loaded prefab: inert, never awakened, not in the scene.</summary>
        internal bool isAsset;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every object gets a RectTransform here, whereas in Unity only UI objects do and
            // others get a plain Transform.
            AddInternal(new RectTransform());
            if (!asset) EngineHost.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => !destroyed && !isAsset && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !isAsset && !destroyed && (transform.parent == null ? EngineHost.roots.Contains(this) : transform.root.gameObject.InScene);

        internal Component GetComponentAt(int i) => components[i];

        internal T AddInternal<T>(T c) where T : Component
        {
            c.go = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return transform;
            var c = AddInternal((Component)Activator.CreateInstance(t, true));
            if (activeInHierarchy && !EngineHost.building) Lifecycle.Activate(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (was != now) Lifecycle.HierarchyChanged(this, now);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        /// <summary>
        /// A message that no script has is dropped silently; Unity's SendMessage, whose default
        /// requires a receiver, logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Messages.Send(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (var root in EngineHost.roots.ToArray())
            {
                var hit = FindIn(root, name);
                if (hit != null) return hit;
            }
            return null;
        }
        static GameObject FindIn(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            if (name.Contains("/"))
            {
                var t = go.transform.Find(name);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            foreach (var ch in go.transform.children.ToArray())
            {
                var hit = FindIn(ch.gameObject, name);
                if (hit != null) return hit;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag => go.tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) { component = go.GetComponent<T>(); return component != null; }
        /// <summary>Engine components that advance each frame (animators, rigidbodies, audio).</summary>
        internal virtual void EngineUpdate(float dt) { }
        /// <summary>Called after a member-wise clone, to drop state that must not be shared.</summary>
        internal virtual void OnCloned() { }
        internal Component ShallowCopy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (go != null && go.activeInHierarchy && this is MonoBehaviour mb && mb.awoken)
                    Messages.Send(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waitFor;
        internal float waitUntil;
        internal int waitFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            Coroutines.Step(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; coroutines.Remove(routine); } }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

        public void Invoke(string methodName, float time) =>
            EngineHost.invokes.Add(new EngineHost.PendingInvoke { target = this, method = methodName, due = Time.time + time, order = EngineHost.invokeOrder++ });
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.target == this);
        public bool IsInvoking(string methodName) => EngineHost.invokes.Any(i => i.target == this && i.method == methodName);
    }

    /// <summary>Script messages found by name on the script's class and its bases, private ones too.</summary>
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type t, string name)
        {
            if (cache.TryGetValue((t, name), out var m)) return m;
            for (var k = t; k != null && k != typeof(MonoBehaviour) && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                     .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return cache[(t, name)] = m;
        }

        internal static bool Has(MonoBehaviour mb, string name) => Find(mb.GetType(), name) != null;

        /// <summary>Calls the message; true when the script has it.</summary>
        internal static bool Send(MonoBehaviour mb, string name, object arg)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg };
            if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) args[0] = Activator.CreateInstance(ps[0].ParameterType);
            try
            {
                var r = m.Invoke(mb, args);
                if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator) && mb.go.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { EngineHost.ReportException(ex.InnerException, mb, name); }
            return true;
        }
    }

    /// <summary>Awake/OnEnable/OnDisable/OnDestroy as objects become active, inactive or destroyed.</summary>
    static class Lifecycle
    {
        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake", null);
            }
            if (mb.enabledField && !mb.destroyed && mb.go.activeInHierarchy) Messages.Send(mb, "OnEnable", null);
        }

        internal static void HierarchyChanged(GameObject go, bool active)
        {
            if (!go.InScene || EngineHost.building) return;
            foreach (var g in Walk(go).ToList())
            {
                if (!g.activeSelf) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (active) { if (g.activeInHierarchy) Activate(c); }
                    else if (c is MonoBehaviour mb && mb.awoken)
                    {
                        mb.StopAllCoroutines();
                        if (mb.enabledField) Messages.Send(mb, "OnDisable", null);
                    }
                    if (c is Animator an && active) an.Restart();
                }
            }
        }

        /// <summary>The object and its descendants, parents first, stopping at inactive children.</summary>
        internal static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (var ch in go.transform.children.ToArray())
                if (ch.gameObject.activeSelf)
                    foreach (var g in Walk(ch.gameObject)) yield return g;
        }

        internal static IEnumerable<GameObject> All(GameObject go)
        {
            yield return go;
            foreach (var ch in go.transform.children.ToArray())
                foreach (var g in All(ch.gameObject)) yield return g;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool wasActive = go.activeInHierarchy;
                foreach (var g in All(go).Reverse().ToList())
                {
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken)
                        {
                            mb.StopAllCoroutines();
                            if (wasActive && g.activeInHierarchy && mb.enabledField) Messages.Send(mb, "OnDisable", null);
                            Messages.Send(mb, "OnDestroy", null);
                        }
                        c.destroyed = true;
                    }
                }
                foreach (var g in All(go).ToList()) g.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                EngineHost.roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    mb.StopAllCoroutines();
                    if (c.go.activeInHierarchy && mb.enabledField) Messages.Send(mb, "OnDisable", null);
                    Messages.Send(mb, "OnDestroy", null);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }
    }

    /// <summary>Instantiate: a deep copy of an object and its children; references inside the copied
    /// tree point at the copies. Engine components are copied member-wise; scripts get their
    /// serialized (public or [SerializeField]) fields copied, as Unity does.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject src, Vector3 pos, Quaternion rot, bool place)
        {
            var map = new Dictionary<Object, Object>();
            // The copy keeps the source's name, whereas Unity gives the instantiated root a
            // "(Clone)" suffix.
            var copy = CopyTree(src, null, map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Fix(c, map);
            if (place) { copy.transform.position = pos; copy.transform.rotation = rot; }
            if (copy.activeSelf && !EngineHost.building) Lifecycle.HierarchyChanged(copy, true);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, parent != null) { tag = src.tag, activeSelfField = src.activeSelfField };
            map[src] = g;
            var t = g.transform;
            var st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            t.sizeDeltaField = (st as RectTransform)?.sizeDeltaField ?? default;
            map[st] = t;
            if (parent != null) { g.isAsset = false; t.parentField = parent; parent.children.Add(t); }
            foreach (var c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                Component n;
                if (c.GetType().Assembly == typeof(Object).Assembly) { n = c.ShallowCopy(); n.OnCloned(); }
                else { n = (Component)Activator.CreateInstance(c.GetType(), true); CopySerialized(c, n); }
                n.destroyed = false; n.destroyQueued = false;
                if (n is Behaviour b) b.enabledField = ((Behaviour)c).enabledField;
                if (n is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                map[c] = g.AddInternal(n);
            }
            foreach (var ch in st.children.ToArray()) CopyTree(ch.gameObject, t, map);
            return g;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

        internal static IEnumerable<FieldInfo> ScriptFields(Type t)
        {
            for (var k = t; k != null && k != typeof(MonoBehaviour) && k != typeof(Object); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>
        /// Serialized fields are copied by reference, except one-dimensional arrays and lists,
        /// which get new containers holding the same elements. Unity's copy instead duplicates
        /// nested serializable class instances. It also leaves fields of types it cannot serialize,
        /// such as a Dictionary, at their initial value rather than sharing them.
        /// </summary>
        static void CopySerialized(Component from, Component to)
        {
            foreach (var f in ScriptFields(from.GetType()))
            {
                if (!IsSerialized(f)) continue;
                var v = f.GetValue(from);
                if (v is IList list && !(v is Array a && a.Rank != 1))
                {
                    IList n;
                    if (v is Array arr) n = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                    else n = (IList)Activator.CreateInstance(v.GetType());
                    for (int i = 0; i < list.Count; i++) { if (n is Array) n[i] = list[i]; else n.Add(list[i]); }
                    v = n;
                }
                f.SetValue(to, v);
            }
        }

        /// <summary>Re-points references to objects of the copied tree at their copies.</summary>
        static void Fix(Component c, Dictionary<Object, Object> map)
        {
            IEnumerable<FieldInfo> fields = c.GetType().Assembly == typeof(Object).Assembly
                ? Array.Empty<FieldInfo>() : ScriptFields(c.GetType());
            foreach (var f in fields)
            {
                var v = f.GetValue(c);
                if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                else if (v is IList list && !(v is string))
                    for (int i = 0; i < list.Count; i++)
                        if (list[i] is Object e && map.TryGetValue(e, out var ne)) list[i] = ne;
            }
        }
    }
}
