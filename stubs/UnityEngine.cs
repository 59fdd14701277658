// Stand-in for Unity's engine (UnityEngine), not Unity itself: only the members that the game's
// scripts, the example and the tests call, doing the engine's work plainly. There is no renderer:
// each change a player would see or hear is one line on standard output. There is no physics
// solver: colliders are boxes around their objects, and bodies only keep their values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
#pragma warning disable CS0660, CS0661 // == follows Unity (a destroyed object equals null); Equals stays by reference

namespace UnityEngine
{
    /// <summary>The frame loop, the host's input and the renderer's lines.</summary>
    public static class Engine
    {
        internal static double time;
        internal static List<GameObject> objects = new();
        internal static List<Object> doomed = new();
        static List<(MonoBehaviour owner, IEnumerator routine, double due)> routines = new();
        const float frame = 0.02f;

        /// <summary>Unloads everything, as loading a new scene does.</summary>
        public static void Reset()
        {
            objects.Clear(); doomed.Clear(); routines.Clear(); Physics.touching.Clear(); Input.Clear();
            time = 0;
        }

        public static void Tap(float x, float y) => Input.taps.Enqueue(new Vector2(x, y));

        /// <summary>Runs the game for the given time, in frames of 0.02 s; a frame's destructions come at its end.</summary>
        public static void Run(float seconds)
        {
            Sweep(); // what the host's presses destroyed between frames
            for (int n = (int)Math.Round(seconds / frame); n > 0; n--)
            {
                time += frame;
                Input.Next();
                for (List<MonoBehaviour> fresh; (fresh = Live<MonoBehaviour>().FindAll(b => !b.awoken)).Count > 0;)
                    fresh.ForEach(b => { b.awoken = true; b.Call("Awake"); });
                Live<MonoBehaviour>().FindAll(b => !b.started).ForEach(b => { b.started = true; b.Call("Start"); });
                Physics.Triggers();
                Each("Update");
                Live<AI.NavMeshAgent>().ForEach(a => a.Move(frame));
                var due = routines.FindAll(r => r.due <= time + 1e-6);
                routines.RemoveAll(due.Contains);
                foreach (var r in due)
                    if (r.owner.Alive) Resume(r.owner, r.routine);
                Sweep();
            }
        }

        static void Sweep()
        {
            doomed.ForEach(Kill);
            doomed.Clear();
            objects.RemoveAll(g => g.destroyed);
        }

        internal static List<T> Live<T>() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        static void Each(string method) => Live<MonoBehaviour>().ForEach(b => { if (b.started) b.Call(method); });

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var g = (GameObject)o;
            if (g.transform.parent is null) Say(g.name, "destroyed");
            g.transform.parent = null;
            Mark(g);
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ForEach(t => Mark(t.gameObject));
        }

        /// <summary>The renderer's line: game time, the object, what changed. Nothing before the first frame.</summary>
        internal static void Say(string who, string what)
        {
            if (time > 0) Console.WriteLine(FormattableString.Invariant($"{time:0.00} {who}: {what}"));
        }

        internal static void Set<T>(ref T field, T value, string who, string what)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value)) Say(who, $"{what} {value}");
            field = value;
        }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a?.destroyed == false ? a : null, b?.destroyed == false ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            if (o is not null) Engine.doomed.Add(o);
        }

        /// <summary>Copies the whole hierarchy as a new root; references into it point at the copy's parts.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var copy = (original as GameObject).Copy(map, null);
            foreach (var (from, to) in map)
                for (var t = from.GetType(); from is Component && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            f.SetValue(to, Remap(f.GetValue(from), map));
            copy.name += "(Clone)";
            copy.transform.localPosition = position;
            Engine.Say(copy.name, "created");
            return copy as T;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var to) ? to : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var x in l) list.Add(Remap(x, map));
                    return list;
                default: return value;
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new();
        public Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is sent in this stub, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value != activeSelf) Engine.Say(name, value ? "shown" : "hidden");
            activeSelf = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Adding a RectTransform replaces the Transform, as in Unity; do it before parenting.</summary>
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        Component Add(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            return c;
        }

        internal GameObject Copy(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            components.ForEach(c => map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType())));
            copy.transform.parent = parent;
            transform.children.ForEach(t => t.gameObject.Copy(map, copy.transform));
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal bool Alive => !destroyed && gameObject.activeInHierarchy;

        /// <summary>Runs to the first yield at once; ends when its object is destroyed or hidden.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        /// <summary>Engine messages are found by name, as Unity does.</summary>
        internal void Call(string message, params object[] args)
        {
            if (Alive)
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        Transform up;
        internal List<Transform> children = new();
        public Vector3 localPosition;

        public Transform parent
        {
            get => up;
            set
            {
                var keep = position;
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        /// <summary>
        /// A plain sum of local offsets, because this stub has no rotation or scale; Unity's
        /// position also applies the parents' rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get => up is null ? localPosition : up.position + localPosition;
            set => localPosition = up is null ? value : value - up.position;
        }

        public Transform GetChild(int index) => children[index];
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, anchoredPosition;
    }

    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new(a.x * k, a.y * k, a.z * k);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    }

    /// <summary>Objects are not turned here.</summary>
    public struct Quaternion
    {
        public static Quaternion identity => default;
        /// <summary>
        /// Every rotation is the default value in this stub, whatever the angles; Unity builds a
        /// rotation from them.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => default;
    }

    public record struct Color(float r, float g, float b, float a = 1)
    {
        public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
    }

    public class Material : Object
    {
        Color c = new(1, 1, 1);
        public Color color { get => c; set => Engine.Set(ref c, value, name, "colour"); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, playOnAwake;
        public float spatialBlend, volume, pitch;
        public void Play() => Engine.Say(name, "sound " + clip.name);
    }

    public class ParticleSystem : Component
    {
        public void Play() => Engine.Say(name, "particles");
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new();

        /// <summary>
        /// Any name is accepted and remembered in this stub; Unity's Animator only sets parameters
        /// that its controller defines.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            if (GetBool(name) != value) Engine.Say(this.name, $"{name} {(value ? "on" : "off")}");
            bools[name] = value;
        }

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    /// <summary>Looks straight down: a 1080 x 1920 screen centred under it, 100 pixels to a unit along x and z.</summary>
    public class Camera : Component
    {
        public Ray ScreenPointToRay(Vector3 point)
        {
            var at = transform.position;
            return new Ray(new Vector3(at.x + (point.x - 540) / 100, at.y, at.z + (point.y - 960) / 100), new Vector3(0, -1, 0));
        }
    }

    public record struct Ray(Vector3 origin, Vector3 direction);

    public struct RaycastHit
    {
        public Vector3 point;
    }

    /// <summary>A box of the given size around its object's position.</summary>
    public class Collider : Component
    {
        /// <summary>
        /// Unity's Collider has no size of its own; in this stub every collider acts as a box.
        /// </summary>
        public Vector3 size = new(1, 1, 1);
        public bool isTrigger;
    }

    public enum CollisionDetectionMode { Discrete, Continuous }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionZ = 8 }

    /// <summary>Keeps its values; nothing moves it.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyConstraints constraints;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new();

        /// <summary>The nearest collider that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // A ray that starts inside a box hits it at its origin in this stub, with a distance
            // of 0; Unity's Physics.Raycast does not detect colliders that contain the ray's
            // origin.
            hit = default;
            float best = float.PositiveInfinity;
            foreach (var c in Engine.Live<Collider>())
            {
                float near = 0, far = best;
                for (int k = 0; k < 3; k++)
                {
                    float o = ray.origin[k], d = ray.direction[k], lo = c.transform.position[k] - c.size[k] / 2, hi = lo + c.size[k];
                    if (d == 0 && (o < lo || o > hi)) far = -1;
                    if (d == 0) continue;
                    near = Math.Max(near, Math.Min((lo - o) / d, (hi - o) / d));
                    far = Math.Min(far, Math.Max((lo - o) / d, (hi - o) / d));
                }
                if (near > far) continue;
                best = near;
                hit.point = ray.origin + ray.direction * near;
            }
            return best < float.PositiveInfinity;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Engine.Live<Collider>().Where(c => Enumerable.Range(0, 3).Sum(k =>
                MathF.Pow(Math.Max(0, Math.Abs(position[k] - c.transform.position[k]) - c.size[k] / 2), 2)) <= radius * radius).ToArray();

        /// <summary>OnTriggerEnter on both sides when two boxes begin to overlap and either is a trigger.</summary>
        internal static void Triggers()
        {
            // Overlap alone raises OnTriggerEnter in this stub; Unity also needs a Rigidbody on
            // one side, and it sends OnTriggerStay and OnTriggerExit, which this stub never sends.
            var all = Engine.Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!(a.isTrigger || b.isTrigger) || Enumerable.Range(0, 3).Any(k =>
                        Math.Abs(a.transform.position[k] - b.transform.position[k]) * 2 >= a.size[k] + b.size[k])) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Call("OnTriggerEnter", b));
                    b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Call("OnTriggerEnter", a));
                }
            touching = now;
        }
    }

    public enum TouchPhase { Began, Ended }

    public record struct Touch(Vector2 position, TouchPhase phase);

    /// <summary>The host's taps, one after another: each is Began for one frame, then Ended in the next.</summary>
    public static class Input
    {
        internal static Queue<Vector2> taps = new();
        static Touch? touch;

        public static int touchCount => touch == null ? 0 : 1;
        /// <summary>
        /// The index is ignored in this stub, which holds at most one touch; Unity picks the touch
        /// by index.
        /// </summary>
        public static Touch GetTouch(int index) => touch.Value;

        internal static void Next() => touch = touch?.phase == TouchPhase.Began ? touch.Value with { phase = TouchPhase.Ended }
            : taps.Count > 0 ? new Touch(taps.Dequeue(), TouchPhase.Began) : null;

        internal static void Clear()
        {
            taps.Clear();
            touch = null;
        }
    }

    /// <summary>Kept in the file that PLAYERPREFS_FILE names, by default ~/.playerprefs.</summary>
    public static class PlayerPrefs
    {
        static string File => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");

        static Dictionary<string, int> Read() => System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new();

        public static int GetInt(string key) => Read().GetValueOrDefault(key);

        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            System.IO.File.WriteAllLines(File, all.Select(p => $"{p.Key}={p.Value}"));
        }
    }

    public static class Random
    {
        static System.Random random = new();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
