// Stand-in for the Unity engine (UnityEngine): plain physics (box/sphere bounds, trigger and collision
// messages, velocity and gravity), a fixed top-down camera projection, screen and input; no rendering.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool enabledField = true;
        public bool enabled { get => enabledField; set => enabledField = value; }
        public bool isTrigger { get; set; }

        /// <summary>Axis-aligned bounds in world space.</summary>
        internal virtual void Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; }
        internal Rigidbody Attached()
        {
            for (var t = transform; t != null; t = t.parentT)
            {
                var rb = t.go.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }
        internal static Vector3 AbsScale(Transform t)
        {
            var s = t.lossyScale;
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center), h = Vector3.Scale(size, AbsScale(transform)) * 0.5f;
            min = c - h; max = c + h;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius { get { var s = AbsScale(transform); return radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z)); } }
        internal override void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = WorldCenter; float r = WorldRadius;
            min = c - new Vector3(r, r, r); max = c + new Vector3(r, r, r);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; } = Vector3.zero;
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1;
        public bool isKinematic { get; set; }
        public bool IsSleeping() => isKinematic || (!useGravity && velocity.sqrMagnitude < 1e-6f);
        /// <summary>
        /// WakeUp does nothing here, and IsSleeping is worked out from isKinematic, useGravity and
        /// velocity, whereas Unity keeps the sleep state in its physics engine.
        /// </summary>
        public void WakeUp() { }
    }

    public class Collision
    {
        public Collider collider { get; }
        internal Rigidbody rigidbody { get; }
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
        public Transform transform => gameObject.transform;
        internal Collision(Collider other) { collider = other; rigidbody = other.Attached(); }
    }

    /// <summary>
    /// Ray and RaycastHit carry no data in this stub, unlike Unity's, which hold an origin and
    /// direction or a hit point, normal, distance and collider.
    /// </summary>
    public struct RaycastHit { }
    public struct Ray { }

    public static class Physics
    {
        sealed class Contact { public Collider a, b; public bool trigger; }
        static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
        static readonly HashSet<long> ignored = new HashSet<long>();
        static Collider hover, pressed;

        static long Key(Object a, Object b) => a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
        internal static void ResetState() { contacts.Clear(); ignored.Clear(); hover = pressed = null; }

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            if (Object.IsNull(collider1) || Object.IsNull(collider2)) return;
            ignored.Add(Key(collider1, collider2));
        }

        static bool Usable(Collider c) => !Object.IsNull(c) && c.enabledField && !Object.IsNull(c.go) && !c.go.asset && c.go.activeInHierarchy;

        struct Entry { public Collider c; public Rigidbody rb; public Vector3 min, max; }
        static List<Entry> Colliders()
        {
            var l = new List<Entry>();
            foreach (var g in Engine.Live())
                foreach (var comp in g.comps)
                    if (comp is Collider c && !c.destroyed && c.enabledField)
                    {
                        c.Bounds(out var min, out var max);
                        l.Add(new Entry { c = c, rb = c.Attached(), min = min, max = max });
                    }
            return l;
        }

        static bool Overlap(Entry x, Entry y)
        {
            if (x.min.x > y.max.x || y.min.x > x.max.x || x.min.y > y.max.y || y.min.y > x.max.y || x.min.z > y.max.z || y.min.z > x.max.z)
                return false;
            if (x.c is SphereCollider sx && y.c is SphereCollider sy)
                return Vector3.Distance(sx.WorldCenter, sy.WorldCenter) <= sx.WorldRadius + sy.WorldRadius;
            if (x.c is SphereCollider s1) return SphereBox(s1, y);
            if (y.c is SphereCollider s2) return SphereBox(s2, x);
            return true;
        }
        static bool SphereBox(SphereCollider s, Entry box)
        {
            Vector3 c = s.WorldCenter;
            var p = new Vector3(Mathf.Clamp(c.x, box.min.x, box.max.x), Mathf.Clamp(c.y, box.min.y, box.max.y), Mathf.Clamp(c.z, box.min.z, box.max.z));
            return Vector3.Distance(c, p) <= s.WorldRadius;
        }

        /// <summary>Moves the rigidbodies, then sends trigger and collision messages.</summary>
        internal static void Step()
        {
            // Bodies only drift by velocity and gravity; mass is unused, overlaps are never pushed
            // apart and OnCollisionStay/Exit are never sent, unlike Unity, which resolves contacts
            // and sends all three.
            float dt = Time.deltaTime;
            foreach (var g in new List<GameObject>(Engine.Live()))
                foreach (var comp in g.comps)
                    if (comp is Rigidbody rb && !rb.destroyed && !rb.isKinematic)
                    {
                        g.tr.position += rb.velocity * dt;
                        if (rb.useGravity) { var v = rb.velocity; v.y -= 9.81f * dt; rb.velocity = v; }
                    }

            var all = Colliders();
            var now = new Dictionary<long, Contact>();
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].rb == null) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    if (j == i || (all[j].rb != null && j < i)) continue;
                    Entry x = all[i], y = all[j];
                    if (x.c.go == y.c.go || x.rb == y.rb) continue;
                    long k = Key(x.c, y.c);
                    if (ignored.Contains(k) || now.ContainsKey(k) || !Overlap(x, y)) continue;
                    now[k] = contacts.TryGetValue(k, out var old) ? old : new Contact { a = x.c, b = y.c, trigger = x.c.isTrigger || y.c.isTrigger };
                }
            }
            var before = contacts;
            contacts = now;
            foreach (var kv in now)
            {
                var ct = kv.Value;
                if (!Usable(ct.a) || !Usable(ct.b)) continue;
                if (!before.ContainsKey(kv.Key))
                {
                    if (ct.trigger) Pair(ct, "OnTriggerEnter", false);
                    else Pair(ct, "OnCollisionEnter", true);
                }
                else if (ct.trigger) Pair(ct, "OnTriggerStay", false);
            }
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key) && kv.Value.trigger && Usable(kv.Value.a) && Usable(kv.Value.b))
                    Pair(kv.Value, "OnTriggerExit", false);
        }
        static void Pair(Contact ct, string msg, bool collision)
        {
            Side(ct.a, ct.b, msg, collision);
            if (Usable(ct.a) && Usable(ct.b)) Side(ct.b, ct.a, msg, collision);
        }
        static void Side(Collider self, Collider other, string msg, bool collision)
        {
            if (!Usable(self) || !Usable(other)) return;
            object arg = collision ? new Collision(other) : (object)other;
            var selfGo = self.go;
            var rb = self.Attached();
            Engine.Send(selfGo, msg, arg, true);
            if (rb != null && rb.go != selfGo && Usable(other)) Engine.Send(rb.go, msg, arg, true);
        }

        /// <summary>Finds the collider under the mouse and sends OnMouseEnter/Exit/Down/Up.</summary>
        internal static void MouseStep()
        {
            // Picking maps the mouse onto the x/z plane and takes the non-trigger collider with
            // the highest top, where Unity raycasts from the camera.
            Vector3 w = Camera.Unproject(Camera.main, Input.mouse);
            Collider best = null; float top = float.NegativeInfinity;
            foreach (var e in Colliders())
                if (!e.c.isTrigger && w.x >= e.min.x && w.x <= e.max.x && w.z >= e.min.z && w.z <= e.max.z && e.max.y > top)
                { best = e.c; top = e.max.y; }
            if (best != hover)
            {
                if (Usable(hover)) Engine.Send(hover.go, "OnMouseExit", null, false);
                hover = best;
                if (best != null) Engine.Send(best.go, "OnMouseEnter", null, false);
            }
            if (Input.down && Usable(best)) { pressed = best; Engine.Send(best.go, "OnMouseDown", null, false); }
            if (Input.up && pressed != null)
            {
                var p = pressed; pressed = null;
                if (!Object.IsNull(p) && !Object.IsNull(p.go)) Engine.Send(p.go, "OnMouseUp", null, false);
            }
        }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane { get; set; } = 1000;
        public static Camera main
        {
            get
            {
                foreach (var g in Engine.Live())
                    if (g.tagField == "MainCamera") { var c = g.GetComponent<Camera>(); if (c != null) return c; }
                return null;
            }
        }
        /// <summary>Top-down: 10 pixels a world unit around the camera; y from the bottom; z is the height above.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) => Project(this, position);
        internal static Vector3 Project(Camera cam, Vector3 p)
        {
            Vector3 c = Object.IsNull(cam) ? Vector3.zero : cam.transform.position;
            // The camera's rotation and projection settings are ignored, unlike Unity, which
            // projects through the camera's view and projection.
            return new Vector3(Screen.width / 2 + (p.x - c.x) * 10, Screen.height / 2 + (p.z - c.z) * 10, c.y - p.y);
        }
        internal static Vector3 Unproject(Camera cam, Vector3 s)
        {
            Vector3 c = Object.IsNull(cam) ? Vector3.zero : cam.transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2) / 10f, 0, c.z + (s.y - Screen.height / 2) / 10f);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 800 by 600, whereas Unity reports the real resolution.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323
    }

    public static class Input
    {
        internal static Vector3 mouse = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        internal static bool nextButton, held, down, up;
        internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        internal static void ResetState()
        {
            mouse = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            nextButton = held = down = up = false;
            nextKeys.Clear(); keys.Clear(); keysDown.Clear();
        }
        internal static void Step()
        {
            down = nextButton && !held; up = !nextButton && held; held = nextButton;
            keysDown = new HashSet<KeyCode>(nextKeys); keysDown.ExceptWith(keys);
            keys = new HashSet<KeyCode>(nextKeys);
        }

        /// <summary>Screen coordinates, y from the bottom.</summary>
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is reported; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public sealed class Event
    {
        static readonly Event cur = new Event();
        public static Event current => cur;
        /// <summary>GUI coordinates, y from the top.</summary>
        public Vector2 mousePosition => new Vector2(Input.mouse.x, Screen.height - Input.mouse.y);
        /// <summary>OnGUI runs once a frame here, as the pass that draws.</summary>
        public EventType type => EventType.Repaint;
    }

    public enum EventType { Repaint }
}
