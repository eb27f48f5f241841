// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour) and its frame loop. It keeps a hierarchy of objects with components and
// calls Awake, OnEnable, Start, Update, OnDisable and OnDestroy in the engine's order; it draws
// nothing. A host drives it through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && m_destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns only the name, unlike Unity, which adds the object's type in parentheses after
        /// it.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the object alive across scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiate(original, parent, false);
        }

        /// <summary>
        /// Clones the original's objects and components under parent; the clones' Awake and
        /// OnEnable run at once, their Start before their first Update.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(map);
            clone.name = source.name + "(Clone)";
            // worldPositionStays is ignored, so the clone keeps the original's local values under
            // parent, which Unity does only when it is false; with true, Unity keeps the world
            // position.
            clone.transform.SetParent(parent);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            clone.Activate();
            return (T)map[original];
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null, false);
        }

        /// <summary>
        /// Copies the public fields, and the settable properties of the engine's own components,
        /// pointing references inside the cloned tree at their clones.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                // Only public fields are copied, unlike Unity, which also clones private fields
                // marked SerializeField.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
                if (t.Assembly != typeof(Object).Assembly) continue;
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.SetMethod.IsPublic)
                        p.SetValue(to, Remap(p.GetValue(from), map));
                    else if (p.PropertyType.Name.StartsWith("UnityEvent"))
                        p.PropertyType.GetMethod("CopyFrom", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(p.GetValue(to), new object[] { p.GetValue(from), new Func<object, object>(o => Remap(o, map)) });
                }
            }
        }

        /// <summary>
        /// A copied value as the engine's clone holds it: an engine object inside the cloned tree
        /// becomes its clone and any other stays; arrays, lists and serialisable classes are copied
        /// for the clone, element by element and public field by field; other values are shared.
        /// </summary>
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (value is Array arr)
            {
                Array copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            Type t = value?.GetType();
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (t != null && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(string).Assembly)
            {
                object copy = Activator.CreateInstance(t, true);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (!f.IsInitOnly && !f.IsNotSerialized) f.SetValue(copy, Remap(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        private bool m_active = true;
        internal bool m_isPrefab;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, unlike Unity, which gives a plain Transform
            // unless a RectTransform is asked for.
            m_components.Add(new RectTransform { m_gameObject = this });
            EngineLoop.AddRoot(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_active; } }

        public bool activeInHierarchy
        {
            get { return m_active && !m_isPrefab && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component; its Awake and OnEnable run at once when the object is active.</summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy && !EngineLoop.Loading) EngineLoop.Awaken(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components) if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return m_components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            return m_components.OfType<T>().ToArray();
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool was = activeInHierarchy;
            m_active = value;
            if (!was && activeInHierarchy && !EngineLoop.Loading) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform.m_children.ToArray())
                foreach (GameObject g in child.gameObject.SelfAndDescendants()) yield return g;
        }

        /// <summary>Runs Awake (once) and OnEnable on the active components of this subtree.</summary>
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (GameObject g in SelfAndDescendants().ToList())
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_components.ToList()) EngineLoop.Awaken(c);
        }

        internal void Deactivate()
        {
            foreach (GameObject g in SelfAndDescendants().ToList())
                foreach (Component c in g.m_components.ToList())
                    if (c is Behaviour b && b.m_awoken && b.enabled) EngineLoop.Call(b, "OnDisable");
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name);
            clone.m_active = m_active;
            map[this] = clone;
            map[transform] = clone.transform;
            var rt = (RectTransform)transform;
            var crt = (RectTransform)clone.transform;
            crt.localPosition = rt.localPosition; crt.localScale = rt.localScale; crt.eulerAngles = rt.eulerAngles;
            crt.anchoredPosition = rt.anchoredPosition; crt.sizeDelta = rt.sizeDelta;
            foreach (Component c in m_components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_gameObject = clone;
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                clone.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.m_children)
                child.gameObject.CloneTree(map).transform.SetParent(clone.transform);
            return clone;
        }

        /// <summary>Finds an active object by name, or by a path of names such as "Canvas/BattlePanel".</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in EngineLoop.AllObjects())
            {
                if (g.name != parts[0] || !g.activeInHierarchy) continue;
                Transform t = g.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.transform; } }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            foreach (GameObject g in m_gameObject.SelfAndDescendants())
            {
                T t = g.GetComponent<T>();
                if (t != null && g.activeInHierarchy) return t;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_awoken;
        internal bool m_started;
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_awoken && gameObject.activeInHierarchy) EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        private Transform m_parent;

        public Vector3 localPosition { get; set; }
        /// <summary>
        /// The world position is the sum of the local positions up the chain of parents, ignoring
        /// their rotation and scale, which Unity applies.
        /// </summary>
        public Vector3 position { get { return localPosition + (m_parent != null ? m_parent.position : Vector3.zero); } set { localPosition = value - (m_parent != null ? m_parent.position : Vector3.zero); } }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get; set; }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p)
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            else EngineLoop.RemoveRoot(gameObject);
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
                if (p.gameObject.m_isPrefab) MarkPrefab(gameObject);
            }
            else EngineLoop.AddRoot(gameObject);
        }

        private static void MarkPrefab(GameObject g)
        {
            foreach (GameObject d in g.SelfAndDescendants()) d.m_isPrefab = true;
        }

        public int childCount { get { return m_children.Count; } }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>Finds a child by name or relative path, active or not.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.gameObject.name == part && c.gameObject != null);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToList().GetEnumerator();
        }

        public void Rotate(Vector3 eulers)
        {
            // Adds the angles component by component, unlike Unity, which composes the rotation in
            // local space.
            eulerAngles = eulerAngles + eulers;
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, unlike Unity, which reorders the scene's
            // root objects.
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
        }

    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    /// <summary>
    /// The frame loop a host runs: Tick is one frame (Start of new behaviours, Update, the tweens,
    /// then the deferred destroys). LoadScene builds a scene whose Awake and OnEnable run after it is
    /// built, as the engine does on loading; Prefab makes an object that only Instantiate brings to life.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly List<GameObject> s_roots = new List<GameObject>();
        private static readonly List<(Object obj, float time)> s_destroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        private static DateTime s_last = DateTime.Now;

        public static bool Loading { get; private set; }

        /// <summary>Runs after the behaviours' Update each frame; the tween engine hooks in here.</summary>
        public static event Action LateTick;

        /// <summary>The objects at the top of the scene, in creation order.</summary>
        public static GameObject[] Roots { get { return s_roots.Where(g => !g.m_isPrefab).ToArray(); } }

        internal static void AddRoot(GameObject g) { if (!s_roots.Contains(g)) s_roots.Add(g); }

        internal static void RemoveRoot(GameObject g) { s_roots.Remove(g); }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return s_roots.ToList().SelectMany(r => r.SelfAndDescendants());
        }

        /// <summary>Builds a scene. The engine's runtime brings the code-page encodings, gb2312 among them.</summary>
        public static void LoadScene(Action build)
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            Loading = true;
            try { build(); }
            finally { Loading = false; }
            foreach (GameObject root in s_roots.ToList()) root.Activate();
        }

        /// <summary>A template object for Resources and Instantiate, outside the scene.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            bool loading = Loading;
            Loading = true;
            try
            {
                var g = new GameObject(name);
                g.m_isPrefab = true;
                foreach (Type t in components) g.AddComponent(t);
                return g;
            }
            finally { Loading = loading; }
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || c.m_destroyed) return;
            if (!b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        internal static void Call(Component c, string method)
        {
            Type type = c.GetType();
            if (!s_methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_methods[(type, method)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(type.Name + "." + method + ": " + e.InnerException);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_destroy.Add((obj, Time.time + t));
        }

        /// <summary>One frame.</summary>
        public static void Tick()
        {
            DateTime now = DateTime.Now;
            Time.deltaTime = (float)(now - s_last).TotalSeconds;
            s_last = now;
            Time.time += Time.deltaTime;

            List<Behaviour> live = AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.m_components).OfType<Behaviour>().Where(b => b.m_awoken && b.enabled).ToList();
            foreach (Behaviour b in live)
            {
                if (!b.m_started && !b.m_destroyed)
                {
                    b.m_started = true;
                    Call(b, "Start");
                }
            }
            foreach (Behaviour b in live)
            {
                if (!b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            LateTick?.Invoke();
            ProcessDestroys(false);
            Input.EndFrame();
        }

        private static void ProcessDestroys(bool all)
        {
            foreach (var item in s_destroy.ToList())
            {
                if (!all && item.time > Time.time) continue;
                s_destroy.Remove(item);
                DestroyNow(item.obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject g)
            {
                foreach (GameObject d in g.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (Component c in d.m_components.ToList()) DestroyComponent(c);
                    d.m_destroyed = true;
                }
                if (g.transform.parent != null) g.transform.parent.m_children.Remove(g.transform);
                else RemoveRoot(g);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            if (c is Behaviour b && b.m_awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.m_destroyed = true;
        }

        /// <summary>Closes the application: every object is destroyed, with OnDisable and OnDestroy.</summary>
        public static void Quit()
        {
            // Unity also sends OnApplicationQuit before it destroys the objects; this stub calls
            // no such method.
            foreach (GameObject root in s_roots.ToList()) DestroyNow(root);
            ProcessDestroys(true);
        }
    }
}
