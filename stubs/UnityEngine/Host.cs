// Stand-in for the Unity engine (UnityEngine): the plain frame loop and the host API (scenes, prefabs,
// frames, input feeding, GUI records); scripts are driven by reflection as Unity's messages; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
#pragma warning disable SYSLIB0050 // the [Serializable] flag is read to imitate Unity's serializer

namespace UnityEngine
{
    /// <summary>One GUI call recorded during a frame. Kind: Label, Box, Button, TextArea, DrawTexture, ModalWindow.</summary>
    public struct GuiRecord
    {
        public string Kind;
        public string Text;
        public Rect Rect;
        public override string ToString() => Kind + " \"" + Text + "\" " + Rect;
    }

    /// <summary>What the engine would do outside the scripts: scenes, prefabs, frames, the player's input.</summary>
    public static class Host
    {
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
        public static void Load(string name) => Engine.LoadNow(name);
        public static void Frame() => Engine.Frame();
        public static void Wait(float seconds)
        {
            int n = Mathf.RoundToInt(seconds * 30);
            for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame();
        }
        public static GameObject Prefab(GameObject go) { Engine.MarkAsset(go); return go; }
        /// <summary>Gives the animation a clip of that name played once for the given seconds (a model's clip).</summary>
        public static void Clip(Animation a, string name, float seconds) => a[name].length = seconds;
        public static List<GuiRecord> Gui => GUI.last;

        // The mouse moves there first (one frame), as a hand does, then presses and releases.
        public static void Click(Vector2 guiPoint)
        {
            Input.mouse = new Vector3(guiPoint.x, Screen.height - guiPoint.y, 0);
            Engine.Frame();
            Press(1);
        }
        public static void Hover(GameObject go)
        {
            Input.mouse = Engine.PointOver(go);
            Engine.Frame();
        }
        public static void Pick(GameObject go)
        {
            Hover(go);
            Press(3, go);
        }
        // The button is held for the given frames (a click on an object lasts about 0.1 s), then released;
        // on an object the hand follows it while the camera pans.
        static void Press(int frames, GameObject go = null)
        {
            Input.nextButton = true;
            for (int i = 0; i < frames; i++) { if (go != null) Input.mouse = Engine.PointOver(go); Engine.Frame(); }
            Input.nextButton = false; Engine.Frame();
        }
        public static void Key(KeyCode key)
        {
            Input.nextKeys.Add(key); Engine.Frame();
            Input.nextKeys.Remove(key);
        }
        public static bool Quit => Engine.quit;
        public static TextWriter Out { get => Engine.output ?? Console.Out; set => Engine.output = value; }
        public static void Reset() => Engine.Reset();
        public static IEnumerable<GameObject> SceneObjects => new List<GameObject>(Engine.Live());
    }

    /// <summary>The engine's state and frame loop.</summary>
    internal static class Engine
    {
        internal static int nextId, frame;
        internal static TextWriter output;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool building, quit, loading;
        internal static string pendingLevel, levelName = "";
        internal static float time, deltaTime = 1 / 30f, timeScale = 1, realTime;

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        sealed class Inv { public MonoBehaviour mb; public string name; public float due; }
        static readonly List<Inv> invokes = new List<Inv>();
        static List<Object> pending = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> delayed = new List<KeyValuePair<Object, float>>();

        internal static void Line(string s) => Host.Out.WriteLine(s);

        internal static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); scenes.Clear(); coroutines.Clear(); invokes.Clear(); pending.Clear(); delayed.Clear();
            building = quit = loading = false; pendingLevel = null; levelName = "";
            time = realTime = 0; timeScale = 1; deltaTime = 1 / 30f; frame = 0;
            Input.ResetState(); GUI.ResetState(); Physics.ResetState(); PlayerPrefs.ResetState(); Random.ResetState();
            AudioListener.volume = 1;
        }

        // ---- objects ----
        internal static IEnumerable<GameObject> Live()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                var g = objects[i];
                if (!g.destroyed && !g.asset && g.activeInHierarchy) yield return g;
            }
        }
        internal static List<Object> FindComponents(Type t)
        {
            var l = new List<Object>();
            foreach (var g in Live())
            {
                if (t.IsInstanceOfType(g)) l.Add(g);
                foreach (var c in g.comps) if (!c.destroyed && t.IsInstanceOfType(c)) l.Add(c);
            }
            return l;
        }
        static bool Suspended(GameObject g) => building || g.asset || g.destroyed;

        internal static void MarkAsset(GameObject g)
        {
            if (Object.IsNull(g)) return;
            g.asset = true;
            StopCoroutines(g);
            foreach (var ch in g.tr.children) MarkAsset(ch.go);
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (Object.IsNull(g)) return null;
            if (type == typeof(Transform)) return g.tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && !rc.m_Type0.IsAbstract && g.Find(rc.m_Type0) == null) AddComponent(g, rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            g.comps.Add(c);
            if (c is MonoBehaviour mb) { Serial.ApplyDefaults(c, 0); RefreshBehaviour(mb); }
            return c;
        }

        // ---- Awake / OnEnable / OnDisable ----
        internal static void RefreshTree(GameObject g)
        {
            if (Suspended(g)) return;
            Refresh(g);
            foreach (var ch in g.tr.children.ToArray()) RefreshTree(ch.go);
        }
        static void Refresh(GameObject g)
        {
            if (Suspended(g)) return;
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            if (!g.activeInHierarchy) StopCoroutines(g);
        }
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            var g = mb.go;
            if (g == null || mb.destroyed || Suspended(g)) return;
            if (!mb.awoken && g.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.destroyed) return;
            bool want = mb.awoken && mb.enabledField && g.activeInHierarchy;
            if (want != mb.onEnabled) { mb.onEnabled = want; Call(mb, want ? "OnEnable" : "OnDisable"); }
        }
        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.onEnabled && !mb.go.destroyed && !mb.go.asset && mb.go.activeInHierarchy;

        // ---- messages by reflection ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (!methods.TryGetValue((type, name), out var found))
            {
                var l = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
                methods[(type, name)] = found = l.ToArray();
            }
            foreach (var m in found) if (m.GetParameters().Length == args) return m;
            return found.Length > 0 ? found[0] : null;
        }
        internal static object Invoke(MonoBehaviour mb, MethodInfo m, string name, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                object a = arg;
                if (ps.Length == 1 && a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
                return m.Invoke(mb, ps.Length == 0 ? null : new[] { a });
            }
            catch (Exception e) { LogException(e, mb.GetType().Name, name); return null; }
        }
        internal static void LogException(Exception e, string script, string method)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string msg = (e.Message ?? "").Replace("\r", " ").Replace("\n", " ");
            Line("exception: " + e.GetType().Name + ": " + msg + " at " + script + "." + method);
        }
        internal static bool Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return false;
            Invoke(mb, m, name, null);
            return true;
        }
        /// <summary>Sends to every MonoBehaviour of the object, enabled or not.</summary>
        internal static bool Send(GameObject g, string name, object arg, bool hasArg)
        {
            if (Object.IsNull(g) || g.asset || !g.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in g.comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                var m = FindMethod(mb.GetType(), name, hasArg ? 1 : 0);
                if (m == null) continue;
                any = true;
                Invoke(mb, m, name, arg);
            }
            return any;
        }
        internal static void SendMessage(GameObject g, string name, object arg, bool hasArg, bool require)
        {
            if (!Send(g, name, arg, hasArg) && require)
                Line("error: SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines and Invoke ----
        internal static bool CanRunCoroutine(MonoBehaviour mb) =>
            mb.go != null && !mb.destroyed && !Suspended(mb.go) && mb.go.activeInHierarchy;
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (!CanRunCoroutine(mb))
            {
                Line("error: Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            if (routine == null) return null;
            var co = new Coroutine { owner = mb, routine = routine, method = method ?? IteratorName(routine) };
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }
        static string IteratorName(IEnumerator e)
        {
            string n = e.GetType().Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }
        static void Step(Coroutine co)
        {
            co.lastFrame = frame; co.waitFor = null; co.waitUntil = 0;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e, co.owner.GetType().Name, co.method); more = false; }
            if (!more)
            {
                co.done = true;
                // a coroutine waiting for this one goes on in the same frame
                foreach (var w in coroutines.ToArray())
                    if (w.waitFor == co && !w.done && w.lastFrame != frame && CanRunCoroutine(w.owner)) Step(w);
                return;
            }
            // A yielded value matching none of these cases, null included, sets no wait, so the
            // coroutine resumes at the next frame's tick; Unity handles some such values
            // differently, as WaitForEndOfFrame resumes later in the same frame.
            switch (co.routine.Current)
            {
                case WaitForSeconds w: co.waitUntil = time + w.seconds; break;
                case Coroutine c: co.waitFor = c; break;
                case IEnumerator ie: co.waitFor = StartCoroutine(co.owner, ie, null); break;
            }
        }
        static void StopCoroutines(GameObject g)
        {
            foreach (var co in coroutines) if (co.owner.go == g) co.done = true;
        }
        static void TickCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!CanRunCoroutine(co.owner)) { co.done = true; continue; }
                if (co.lastFrame == frame || (co.waitFor != null && !co.waitFor.done) || time + 1e-4f < co.waitUntil) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
        internal static void AddInvoke(MonoBehaviour mb, string name, float t) =>
            invokes.Add(new Inv { mb = mb, name = name, due = time + t });
        internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == mb && i.name == name);
        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines) if (co.owner == mb) co.done = true;
        }
        static void TickInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (time + 1e-4f < inv.due) continue;
                invokes.Remove(inv);
                var mb = inv.mb;
                if (mb.destroyed || Object.IsNull(mb.go) || mb.go.asset) continue;
                var m = FindMethod(mb.GetType(), inv.name, 0);
                if (m == null) Line("error: Trying to Invoke method: " + mb.GetType().Name + "." + inv.name + " couldn't be called.");
                else Invoke(mb, m, inv.name, null);
            }
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float t, bool delay)
        {
            if (Object.IsNull(o)) return;
            if (delay && t > 0) delayed.Add(new KeyValuePair<Object, float>(o, time + t));
            else pending.Add(o);
        }
        static void FlushDestroys()
        {
            for (int i = 0; i < delayed.Count; i++)
                if (time + 1e-4f >= delayed[i].Value) { pending.Add(delayed[i].Key); delayed.RemoveAt(i); i--; }
            var list = pending; pending = new List<Object>();
            foreach (var o in list) DestroyNow(o);
            objects.RemoveAll(g => g.destroyed);
        }
        static void DestroyNow(Object o)
        {
            if (Object.IsNull(o)) return;
            if (o is Transform) { Line("error: Can't destroy Transform component of '" + o.name + "'."); return; }
            GameObject g = o as GameObject ?? (o as Component)?.go;
            if (g != null && g.asset) { Line("error: Destroying assets is not permitted to avoid data loss."); return; }
            if (o is GameObject) DestroyTree(g);
            else if (o is Component c) DestroyComponent(c, true);
            else o.destroyed = true;
        }
        static void DestroyTree(GameObject g)
        {
            if (g.destroyed) return;
            foreach (var ch in g.tr.children.ToArray()) DestroyTree(ch.go);
            foreach (var c in g.comps.ToArray()) DestroyComponent(c, false);
            StopCoroutines(g);
            g.destroyed = true;
            g.tr.parentT?.children.Remove(g.tr);
        }
        static void DestroyComponent(Component c, bool detach)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && c.go != null && !c.go.asset)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
            if (detach && c.go != null) c.go.comps.Remove(c);
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, bool placed, Vector3 pos, Quaternion rot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.nameField = original.nameField + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(src, null, map, pairs);
            foreach (var p in pairs) Serial.CopyComponent(p.Key, p.Value, map);
            root.nameField = src.nameField + "(Clone)";
            // As in Unity, a prefab saved inactive gives an inactive clone (CloneTree copied the flag)
            root.tr.localScale = src.tr.localScale;
            root.tr.position = placed ? pos : src.tr.position;
            root.tr.rotation = placed ? rot : src.tr.rotation;
            if (!building) RefreshTree(root);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.nameField) { tagField = src.tagField, activeField = src.activeField };
            map[src] = g; map[src.tr] = g.tr;
            if (parent != null) g.tr.SetParent(parent, false);
            g.tr.localPosition = src.tr.localPosition; g.tr.localRotation = src.tr.localRotation; g.tr.localScale = src.tr.localScale;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g; g.comps.Add(n); map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var ch in src.tr.children) if (!ch.go.destroyed) CloneTree(ch.go, g.tr, map, pairs);
            return g;
        }

        // ---- scenes ----
        internal static void LoadNow(string name)
        {
            if (name == null || !scenes.TryGetValue(name, out var build))
            {
                Line("error: Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                loading = pendingLevel != null;
                return;
            }
            loading = true;
            foreach (var g in objects.ToArray())
                if (!g.destroyed && !g.asset && !g.keep && g.tr.parentT == null) DestroyTree(g);
            objects.RemoveAll(g => g.destroyed);
            levelName = name;
            building = true;
            try { build(); }
            catch (Exception e) { LogException(e, "Host", "scene " + name); }
            finally { building = false; }
            foreach (var g in objects.ToArray()) Refresh(g);
            loading = pendingLevel != null;
        }

        // ---- the frame ----
        static List<MonoBehaviour> Behaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (var g in Live()) foreach (var c in g.comps) if (c is MonoBehaviour mb && !mb.destroyed) l.Add(mb);
            return l;
        }
        static void StartPending()
        {
            foreach (var mb in Behaviours())
            {
                if (!Runs(mb) || mb.started) continue;
                mb.started = true;
                var m = FindMethod(mb.GetType(), "Start", 0);
                if (m != null && Invoke(mb, m, "Start", null) is IEnumerator e) StartCoroutine(mb, e, "Start");
            }
        }
        internal static void Frame()
        {
            frame++;
            // Time always moves by a fixed 1/30 s per frame, scaled by timeScale, and realTime by
            // an unscaled 1/30 s, whatever the wall clock does; Unity measures how long each frame
            // really took.
            deltaTime = timeScale / 30f; time += deltaTime; realTime += 1 / 30f;
            Input.Step();
            StartPending();
            foreach (var mb in Behaviours()) if (mb.started && Runs(mb)) Call(mb, "Update");
            TickCoroutines();
            TickInvokes();
            foreach (var mb in Behaviours()) if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
            // Unity steps physics at the start of the next frame, after the Start of the objects made
            // during this one: a shot made and fired in an Update has ignored its neighbours by then
            StartPending();
            // Physics advances exactly once per frame here and no FixedUpdate message is ever
            // sent; Unity steps physics on a fixed timestep, which can be several times or none in
            // a frame, and calls FixedUpdate before each step.
            Physics.Step();
            Physics.MouseStep();
            GUI.BeginFrame();
            var gui = Behaviours().FindAll(mb => mb.started && Runs(mb) && FindMethod(mb.GetType(), "OnGUI", 0) != null);
            var order = new List<int>(); for (int i = 0; i < gui.Count; i++) order.Add(i);
            order.Sort((a, b) => gui[a].guiDepth != gui[b].guiDepth ? gui[a].guiDepth.CompareTo(gui[b].guiDepth) : a.CompareTo(b));
            foreach (int i in order)
            {
                var mb = gui[i];
                if (!Runs(mb)) continue;
                GUI.BeginScript(mb.guiDepth);
                // OnGUI runs once per script per frame here; Unity calls it several times a frame,
                // once for each GUI event such as layout, repaint and input.
                Call(mb, "OnGUI");
                mb.guiDepth = GUI.depth;
            }
            GUI.EndFrame();
            FlushDestroys();
            if (pendingLevel != null) { string n = pendingLevel; pendingLevel = null; LoadNow(n); }
        }

        /// <summary>The screen point where a player presses the object: inside the top face of its collider, at the
        /// edge nearest the top of the screen (a tilted camera shows the body above the base), or over its position.</summary>
        internal static Vector3 PointOver(GameObject g)
        {
            if (Object.IsNull(g)) return Input.mouse;
            var col = g.GetComponent<Collider>() ?? g.GetComponentInChildren<Collider>();
            Vector3 p = g.tr.position;
            if (col != null) { col.Bounds(out var min, out var max); p = new Vector3((min.x + max.x) / 2, max.y, Mathf.Max((min.z + max.z) / 2, max.z - 0.1f)); }
            return Camera.Project(Camera.main, p);
        }
    }

    /// <summary>What Unity's serializer does to components: defaults for AddComponent, field copies for Instantiate.</summary>
    internal static class Serial
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> engineFields = new Dictionary<Type, FieldInfo[]>();

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        internal static bool IsSerializableClass(Type t) =>
            (t.IsClass || (t.IsValueType && !t.IsPrimitive && !t.IsEnum)) && !t.IsAbstract && !t.IsGenericType && !t.IsArray
            && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && (t.Attributes & TypeAttributes.Serializable) != 0
            && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        static bool IsElement(Type t) => !t.IsArray && !IsList(t) && IsSerializable(t);
        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            return IsSerializableClass(t);
        }
        /// <summary>Public instance fields, not [NonSerialized], not readonly, of a serializable type.</summary>
        static FieldInfo[] Fields(Type type)
        {
            if (serialized.TryGetValue(type, out var f)) return f;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var fi in t.GetFields(All))
                    if (fi.IsPublic && !fi.IsInitOnly && !fi.IsLiteral && !fi.IsNotSerialized && IsSerializable(fi.FieldType)) l.Add(fi);
            return serialized[type] = l.ToArray();
        }
        static object New(Type t) => t.IsValueType ? Activator.CreateInstance(t)
            : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        internal static void ApplyDefaults(object o, int depth)
        {
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (t == typeof(string)) f.SetValue(o, "");
                    else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                    else if (IsList(t)) f.SetValue(o, Activator.CreateInstance(t));
                    else if (IsSerializableClass(t) && depth < 7) { v = New(t); ApplyDefaults(v, depth + 1); f.SetValue(o, v); }
                }
                else if (v is Array a && IsSerializableClass(t.GetElementType()))
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        object e = a.GetValue(i) ?? New(t.GetElementType());
                        ApplyDefaults(e, depth + 1); a.SetValue(e, i);
                    }
                }
                else if (IsSerializableClass(t) && !t.IsValueType) ApplyDefaults(v, depth + 1);
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
                return n;
            }
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) n.Add(Copy(e, map, depth));
                return n;
            }
            if (depth < 8 && IsSerializableClass(t))
            {
                object n = New(t);
                foreach (var f in Fields(t)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }

        internal static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabledField = sb.enabledField;
            if (src is MonoBehaviour)
            {
                foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, 0));
                ApplyDefaults(dst, 0);
                return;
            }
            // engine components: every field of the concrete engine class, arrays deep-copied
            if (!engineFields.TryGetValue(src.GetType(), out var fs))
            {
                var l = new List<FieldInfo>();
                for (var t = src.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var fi in t.GetFields(All)) if (!fi.IsInitOnly && !fi.IsLiteral) l.Add(fi);
                engineFields[src.GetType()] = fs = l.ToArray();
            }
            foreach (var f in fs) f.SetValue(dst, Copy(f.GetValue(src), map, 8));
            dst.AfterClone();
        }
    }
}
