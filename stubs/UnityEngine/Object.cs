// Stand-in for the Unity engine (UnityEngine): plain Object, GameObject, Component, Behaviour and
// MonoBehaviour (components, tags, activity, messages by reflection, fake null after Destroy); no rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string nameField = "";
        internal bool destroyed;
        internal readonly int id = ++Engine.nextId;

        public string name
        {
            get => this is Component c && c.go != null ? c.go.nameField : nameField;
            set { if (this is Component c && c.go != null) c.go.nameField = value; else nameField = value ?? ""; }
        }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0, false);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t, true);
        public static void DestroyObject(Object obj) => Engine.Destroy(obj, 0, false);
        public static Object Instantiate(Object original) => Engine.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Engine.Instantiate(original, true, position, rotation);
        public static Object[] FindObjectsOfType(Type type) => Engine.FindComponents(type).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindComponents(typeof(T)).ConvertAll(o => (T)o).ToArray();
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (IsNull(g)) return;
            while (g.tr.parentT != null) g = g.tr.parentT.go;
            g.keep = true;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal readonly Transform tr;
        internal string tagField = "Untagged";
        internal bool activeField = true, asset, keep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            nameField = name ?? "";
            tr = new Transform();
            tr.go = this;
            comps.Add(tr);
            Engine.objects.Add(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here. Unity reports an error for a tag that is not
        /// defined in its tag list.
        /// </summary>
        public string tag { get => tagField; set => tagField = value ?? "Untagged"; }
        /// <summary>
        /// An unknown tag simply gives false here. Unity reports an error for a tag that is not
        /// defined.
        /// </summary>
        public bool CompareTag(string t) => tagField == t;
        public bool activeSelf => activeField;
        public bool activeInHierarchy => !destroyed && activeField && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (destroyed || activeField == value) return;
            activeField = value;
            Engine.RefreshTree(this);
        }

        internal Component Find(Type t)
        {
            if (destroyed) return null;
            foreach (var c in comps) if (!c.destroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() where T : Component => (T)Find(typeof(T));

        internal void Collect<T>(List<T> list) where T : Component
        {
            if (destroyed || !activeInHierarchy) return;   // inactive objects are skipped, as in Unity 4
            foreach (var c in comps) if (!c.destroyed && c is T t) list.Add(t);
            foreach (var ch in tr.children.ToArray()) ch.go.Collect(list);
        }
        public T GetComponentInChildren<T>() where T : Component
        {
            var l = new List<T>(); Collect(l);
            return l.Count > 0 ? l[0] : null;
        }
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var l = new List<T>(); Collect(l);
            return l.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false, true);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            Engine.SendMessage(this, methodName, value, true, options == SendMessageOptions.RequireReceiver);

        /// <summary>
        /// Only whole names are compared here. Unity also accepts a '/'-separated path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in Engine.Live()) if (g.nameField == name) return g;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var g in Engine.Live()) if (g.tagField == tag) return g;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (var g in Engine.Live()) if (g.tagField == tag) l.Add(g);
            return l.ToArray();
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public Camera camera => GetComponent<Camera>();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public T GetComponent<T>() where T : Component => destroyed || go == null ? null : go.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => destroyed || go == null ? null : go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => destroyed || go == null ? new T[0] : go.GetComponentsInChildren<T>();
        public bool CompareTag(string t) => go != null && go.CompareTag(t);

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Animation animation => GetComponent<Animation>();
        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
        public Camera camera => GetComponent<Camera>();

        /// <summary>Fix-ups after the engine copied this component's fields from the original in Instantiate.</summary>
        internal virtual void AfterClone() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        public bool enabled
        {
            get => enabledField;
            set { if (enabledField == value) return; enabledField = value; if (this is MonoBehaviour mb) Engine.RefreshBehaviour(mb); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;
        internal int guiDepth;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Engine.Line("error: Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!Engine.CanRunCoroutine(this)) return Engine.StartCoroutine(this, null, methodName);
            object r = Engine.Invoke(this, m, methodName, null);
            return Engine.StartCoroutine(this, r as IEnumerator, methodName);
        }
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    /// <summary>What StartCoroutine returns; yield it to wait for the coroutine to end.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done;
        internal float waitUntil;
        internal Coroutine waitFor;
        internal int lastFrame;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
