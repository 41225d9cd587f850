// Stands in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform, RectTransform, coroutines): a plain hierarchy that runs Awake/OnEnable/OnDisable/
// OnDestroy as Unity does, clones with Instantiate and finds objects; the host drives Start/Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        string nameValue;
        public virtual string name { get => nameValue; set => nameValue = value; }
        public HideFlags hideFlags;
        internal bool destroyed;

        /// <summary>
        /// Unlike Unity's instance IDs, which are unique among live objects, this is a runtime hash
        /// code, so two objects can share one.
        /// </summary>
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().FullName})";
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o is null && destroyed);
        public override int GetHashCode() => GetInstanceID();
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var c = (T)Clone(original, null, false);
            var t = c is GameObject g ? g.transform : ((Component)(Object)c).transform;
            t.position = position;
            t.rotation = rotation;
            return c;
        }
        public static Object Instantiate(Object original) => Clone(original, null, false);

        static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                // A non-scene object is copied shallowly here, so a clone shares its arrays, lists
                // and nested objects with the original; Unity copies its serialized data instead.
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var go = srcGo.CloneTree(map);
            go.name = srcGo.name + "(Clone)";
            foreach (var pair in map) if (pair.Value is Component c) Remap(c, map);
            go.transform.parentInternal = null;
            if (parent != null) go.transform.SetParent(parent, worldStays);
            go.Register();
            go.UpdateActive();
            return original is GameObject ? go : map[original];
        }

        static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (var t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(target, RemapValue(f.GetValue(target), map, 0));
        }

        static object RemapValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a when depth < 2:
                    var arr = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsPrimitive)
                        for (int i = 0; i < arr.Length; i++) arr.SetValue(RemapValue(arr.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList l when depth < 2 && v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(RemapValue(e, map, depth + 1));
                    return list;
            }
            var type = v.GetType();
            // Nested serializable values are copied only two levels deep here; deeper values stay
            // shared with the original.
            if (depth < 2 && !type.IsPrimitive && !type.IsEnum && !(v is Delegate) && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && type.Assembly != typeof(Object).Assembly)
            {
                var copy = type.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, RemapValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }

        /// <summary>
        /// The delay t is ignored and the object goes at once, so it is gone before the call
        /// returns; Unity honours the delay and destroys no earlier than the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => DestroyImmediate(obj);
        public static void DestroyImmediate(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform) throw new InvalidOperationException("Can't destroy Transform component.");
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false).ToArray();
        internal static List<T> FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var result = new List<T>();
            foreach (var go in GameObject.all.ToArray())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (go is T g) result.Add(g);
                foreach (var c in go.components) if (c is T tc) result.Add(tc);
            }
            return result;
        }
        public static T FindObjectOfType<T>() where T : Object { var l = FindObjectsOfType<T>(false); return l.Count > 0 ? l[0] : null; }

        // Calls a Unity message (Awake, OnEnable, …) declared anywhere in the class chain.
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static object SendMessageTo(object target, string method)
        {
            var key = (target.GetType(), method);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            try { return m?.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;
        bool activeValue;
        internal bool isAsset;
        internal int sceneHandle = SceneManagement.SceneManager.activeHandle;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        /// <summary>An asset (prefab) object is never active and is found by no search; its clones are.</summary>
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Attach(new Transform());
            Register();
            UpdateActive();
        }

        internal void Register() { if (!isAsset && !all.Contains(this)) all.Add(this); }
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public SceneManagement.Scene scene => new SceneManagement.Scene(sceneHandle);
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeValue;

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            UpdateActive();
        }

        // Recomputes activeInHierarchy down the tree and sends Awake/OnEnable/OnDisable on changes.
        internal void UpdateActive()
        {
            var parent = transform.parentInternal;
            var now = !isAsset && !destroyed && activeSelfValue && (parent == null || parent.gameObject.activeValue);
            var was = activeValue;
            activeValue = now;
            if (was != now)
                foreach (var c in components.ToArray())
                    if (c is Behaviour b) b.ActiveChanged(now);
            foreach (var child in transform.children.ToArray()) child.gameObject.UpdateActive();
        }

        void Attach(Component c)
        {
            c.gameObjectValue = this;
            if (c is Transform t) { transform = t; components.Insert(0, t); }
            else components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform)) { ReplaceTransform(new RectTransform()); return transform; }
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { r.m_Type0, r.m_Type1 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            if (c is Behaviour b && activeValue) b.ActiveChanged(true);
            return c;
        }

        void ReplaceTransform(Transform t)
        {
            var old = transform;
            components.Remove(old);
            Attach(t);
            t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
            t.parentInternal = old.parentInternal;
            if (t.parentInternal != null) t.parentInternal.children[t.parentInternal.children.IndexOf(old)] = t;
            t.children.AddRange(old.children);
            foreach (var ch in t.children) ch.parentInternal = t;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b && activeValue) b.ActiveChanged(false);
            SendMessageTo(c, "OnDestroy");
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            foreach (var ch in transform.children.ToArray()) ch.gameObject.DestroyTree();
            var was = activeValue;
            activeValue = false;
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b && was) b.ActiveChanged(false);
                if (c is Behaviour bh && bh.awoken) SendMessageTo(c, "OnDestroy");
                c.destroyed = true;
            }
            transform.parentInternal?.children.Remove(transform);
            destroyed = true;
            all.Remove(this);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var go = (GameObject)MemberwiseClone();
            typeof(GameObject).GetField(nameof(components), BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go, new List<Component>());
            go.isAsset = false;
            go.activeValue = false;
            go.sceneHandle = SceneManagement.SceneManager.activeHandle;
            map[this] = go;
            foreach (var c in components)
            {
                var cc = c.CloneComponent();
                go.Attach(cc);
                map[c] = cc;
            }
            foreach (var ch in transform.children)
            {
                var childGo = ch.gameObject.CloneTree(map);
                childGo.transform.parentInternal = go.transform;
                go.transform.children.Add(childGo.transform);
                childGo.Register();
            }
            return go;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t) l.Add(t); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); Collect(results, includeInactive); }
        void Collect<T>(List<T> l, bool includeInactive)
        {
            if (!includeInactive && !activeValue && !isAsset) return;
            foreach (var c in components) if (c is T t) l.Add(t);
            foreach (var ch in transform.children) ch.gameObject.Collect(l, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too; Unity's GetComponentInParent skips inactive
            // GameObjects unless asked to include them.
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default;
        }
        /// <summary>
        /// Only an exact name is matched here; Unity's GameObject.Find also takes a slash-separated
        /// hierarchy path.
        /// </summary>
        public static GameObject Find(string name) { foreach (var g in all) if (g.name == name && g.activeValue) return g; return null; }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;
        public GameObject gameObject => gameObjectValue;
        public override string name { get => gameObjectValue?.name; set { if (gameObjectValue != null) gameObjectValue.name = value; } }
        public Transform transform => gameObjectValue?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        /// <summary>
        /// A component copied this way keeps every field, private unserialized ones included;
        /// Unity's Instantiate copies only serialized fields.
        /// </summary>
        internal virtual Component CloneComponent() => (Component)MemberwiseClone();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObject.GetComponentsInChildren(includeInactive, results);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken) SendMessageTo(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal void ActiveChanged(bool active)
        {
            if (active && !awoken) { awoken = true; SendMessageTo(this, "Awake"); }
            if (enabledValue && !destroyed) SendMessageTo(this, active ? "OnEnable" : "OnDisable");
        }
        internal override Component CloneComponent() { var c = (Behaviour)base.CloneComponent(); c.awoken = false; return c; }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
    }

    public class YieldInstruction { }
    /// <summary>
    /// Nothing here treats this type specially, so a coroutine yielding it resumes on the host's
    /// next RunCoroutines call; Unity resumes it later in the same frame.
    /// </summary>
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float until;
        /// <summary>
        /// The end time is fixed when the object is built, not when it is yielded, so a cached
        /// instance that is yielded again does not wait again; Unity starts the wait at each yield.
        /// </summary>
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine starts even when this behaviour's GameObject is inactive; Unity
            // refuses to start it and logs an error.
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            running.Add(c);
            if (!Step(c)) running.Remove(c);
            return c;
        }

        /// <summary>Host: advances every running coroutine once per frame (Unity does so after Update).</summary>
        public static void RunCoroutines()
        {
            foreach (var c in running.ToArray())
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || !Step(c)) running.Remove(c);
        }

        static bool Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                if (top.Current is WaitForSeconds w && Time.time < w.until) return true;
                // As in Unity, an exception ends the coroutine and is logged.
                try { if (!top.MoveNext()) { c.stack.Pop(); continue; } }
                catch (Exception e) { Debug.LogException(e); return false; }
                // A yielded Coroutine is not an IEnumerator, so it only delays by one step here;
                // Unity waits until that coroutine finishes.
                if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                return true;
            }
            return false;
        }
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            SendMessageTo(so, "Awake");
            SendMessageTo(so, "OnEnable");
            return so;
        }
    }

    public class Transform : Component
    {
        internal Transform parentInternal;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal override Component CloneComponent()
        {
            var t = (Transform)base.CloneComponent();
            typeof(Transform).GetField(nameof(children), BindingFlags.Instance | BindingFlags.NonPublic).SetValue(t, new List<Transform>());
            return t;
        }

        public Transform parent { get => parentInternal; set => SetParent(value, true); }
        public Transform root => parentInternal == null ? this : parentInternal.root;
        /// <summary>
        /// Only direct children are matched, by name; Unity's Transform.Find also accepts a
        /// slash-separated path to deeper descendants.
        /// </summary>
        public Transform Find(string n) { foreach (var c in children) if (c.name == n || c.gameObject.name == n) return c; return null; }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentInternal?.children.Remove(this);
            parentInternal = p;
            p?.children.Add(this);
            if (p != null) gameObject.sceneHandle = p.gameObject.sceneHandle;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p?.lossyScale ?? Vector3.one;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            gameObject.UpdateActive();
        }

        public Vector3 position
        {
            get => parentInternal == null ? localPosition : parentInternal.TransformPoint(localPosition);
            set => localPosition = parentInternal == null ? value : parentInternal.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentInternal == null ? localRotation : parentInternal.rotation * localRotation;
            set => localRotation = parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value;
        }
        public Vector3 lossyScale => parentInternal == null ? localScale : Vector3.Scale(parentInternal.lossyScale, localScale);
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentInternal == null ? local : parentInternal.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentInternal != null) p = parentInternal.InverseTransformPoint(p);
            var q = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These fields are independent here: anchoredPosition does not move localPosition, and
        /// offsetMin and offsetMax are not derived from anchoredPosition and sizeDelta as they are
        /// in Unity.
        /// </summary>
        public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f), offsetMin, offsetMax;
        /// <summary>
        /// The size comes from sizeDelta alone; in Unity, stretched anchors add the parent's size
        /// to it, so the two agree only when anchorMin equals anchorMax.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
        /// <summary>
        /// The size is written straight into sizeDelta; Unity gets the same result only when the
        /// anchors coincide on that axis.
        /// </summary>
        public void SetSizeWithCurrentAnchors(RectTransform.Axis axis, float size) { if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size; }
        public enum Axis { Horizontal, Vertical }
    }
}
