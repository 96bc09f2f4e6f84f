// Stand-in for the Unity 4 engine (UnityEngine.dll), which can't be had here. It holds only the
// members that the scripts in src/ call, and the engine loop (Engine) that the start and the tests
// drive in its place. Nothing is drawn or heard: a collider is a box, the unit cube under its
// transform, cameras are orthographic, and sounds, animations and ads are only kept as played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        /// <summary>
        /// Any index other than 0 or 1 gives z in this stub, whereas Unity throws for an index
        /// outside 0 to 2.
        /// </summary>
        public float this[int index] { get { return index == 0 ? x : index == 1 ? y : z; } }
        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public void Normalize() { this = normalized; }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
        internal static Vector3 Abs(Vector3 a) { return new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z)); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    }

    // A rotation, kept as the directions that it turns the x, y and z axes to.
    internal struct Basis
    {
        public Vector3 x, y, z;
        public static readonly Basis identity = new Basis { x = new Vector3(1, 0, 0), y = Vector3.up, z = new Vector3(0, 0, 1) };

        public Vector3 Apply(Vector3 v) { return x * v.x + y * v.y + z * v.z; }
        public Vector3 Undo(Vector3 v) { return new Vector3(Vector3.Dot(x, v), Vector3.Dot(y, v), Vector3.Dot(z, v)); }
        public Basis Apply(Basis b) { return new Basis { x = Apply(b.x), y = Apply(b.y), z = Apply(b.z) }; }
        public Basis Undo(Basis b) { return new Basis { x = Undo(b.x), y = Undo(b.y), z = Undo(b.z) }; }

        // Turns each axis about the given one (Rodrigues' formula).
        public Basis Turn(Vector3 axis, float degrees)
        {
            Vector3 k = axis.normalized;
            double a = degrees * Math.PI / 180;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            Func<Vector3, Vector3> turn = v => v * c + Vector3.Cross(k, v) * s + k * (Vector3.Dot(k, v) * (1 - c));
            return new Basis { x = turn(x), y = turn(y), z = turn(z) };
        }

        public static Basis Look(Vector3 forward, Vector3 up)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized;
            return new Basis { x = r, y = Vector3.Cross(f, r), z = f };
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 1, so every run draws the same numbers, unlike Unity, whose
        /// generator starts from a different seed each run.
        /// </summary>
        internal static System.Random random = new System.Random(1);
        public static int Range(int min, int max) { return random.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        /// <summary>
        /// This is always 0.02 s in this stub, while Unity's deltaTime is the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
    }

    // As in Unity, a component's constructor may not ask for the screen's size.
    public static class Screen
    {
        internal static bool constructing;
        /// <summary>
        /// The screen is a fixed 960 by 540 here, where Unity reports the device's real screen
        /// size.
        /// </summary>
        public static int width { get { return Size(960); } }
        public static int height { get { return Size(540); } }

        static int Size(int size)
        {
            if (constructing)
                throw new InvalidOperationException("Screen is not allowed to be called from a MonoBehaviour constructor");
            return size;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public enum KeyCode { Escape = 27 }

    // Android has Unity's number 11, so a platform left unset is not Android.
    public enum RuntimePlatform { Android = 11 }

    // The host sets the finger and the keys held for each frame: there is no device to read.
    public static class Input
    {
        public static int touchCount;
        public static Vector3 mousePosition;
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>
        /// The index is ignored and the touch is read from mousePosition, whereas Unity throws for
        /// an index that is not below touchCount.
        /// </summary>
        public static Touch GetTouch(int index) { return new Touch { position = new Vector2(mousePosition.x, mousePosition.y) }; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static string loadedLevelName { get; internal set; }
        internal static string levelToLoad;
        public static void LoadLevel(string name) { levelToLoad = name; }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) { int value; return ints.TryGetValue(key, out value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        /// <summary>
        /// Save does nothing here and values live only in memory, while Unity writes them to
        /// storage.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        // An asset that the host registered, else a blank placeholder named after the path. Assets
        // stay out of the scene until they are instantiated.
        public static Object Load(string path, Type systemTypeInstance)
        {
            // The requested type is ignored, and a path with no registered asset gives a blank
            // GameObject, where Unity returns null.
            GameObject asset = (Engine.assets == null ? null : Engine.assets(path)) ?? new GameObject(path);
            asset.Kill();
            return asset;
        }
    }

    public static class Debug
    {
        // What was logged, for the host and the tests to read back.
        public static List<string> lines = new List<string>();
        public static void Log(object message) { Console.WriteLine(message); lines.Add(message.ToString()); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here, and the copied behaviours get no Awake,
            // whereas Unity instantiates any Object and calls Awake on the copy's scripts.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.name += "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        /// <summary>
        /// The cast means only a whole GameObject can be destroyed here, while Unity can also
        /// destroy a single component.
        /// </summary>
        public static void Destroy(Object obj, float t) { Engine.destroys.Add(new KeyValuePair<GameObject, double>((GameObject)obj, Engine.time + t)); }
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        // Awake runs at once, as the scenes are built with their objects active.
        public Component AddComponent(Type componentType)
        {
            Screen.constructing = true;
            Component component;
            try { component = (Component)Activator.CreateInstance(componentType); }
            finally { Screen.constructing = false; }
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
                behaviour.Send("Awake", new object[0]);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component[] GetComponentsInChildren(Type type) { return Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray(); }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        /// <summary>
        /// The name must match whole here, whereas Unity also takes a path with slashes through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return all.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return all.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children)
                foreach (GameObject g in child.gameObject.Tree())
                    yield return g;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        // Sends a message to the behaviours on this object.
        internal void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Send(message, args);
        }

        // Leaves the scene with its children; their coroutines end with them.
        internal void Kill()
        {
            foreach (GameObject g in Tree().ToArray())
            {
                all.Remove(g);
                Engine.routines.RemoveAll(r => r.owner.gameObject == g);
            }
            if (transform.parent != null)
                transform.parent.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }

        public Camera camera { get { return gameObject.camera; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Animation animation { get { return gameObject.animation; } }
        public Collider collider { get { return gameObject.collider; } }

        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
        public void StartCoroutine_Auto(IEnumerator routine) { Engine.StartRoutine(this, routine); }

        // Calls the script's method of that name, if it has one; an IEnumerator it returns runs as a
        // coroutine, as Start's does.
        internal void Send(string message, object[] args)
        {
            // GetMethod finds only public methods, so a private Start, Update or OnTriggerEnter is
            // never called here, unlike Unity, which calls them whatever their access.
            MethodInfo method = GetType().GetMethod(message);
            if (method == null)
                return;
            IEnumerator routine = method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
            if (routine != null)
                StartCoroutine(routine);
        }
    }

    // A child moves and turns with its parent; its position is scaled by the parent's scale.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Basis localRotation = Basis.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 p = position;
            Basis r = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null)
                value.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public Transform GetChild(int index) { return children[index]; }

        internal Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        internal Basis rotation
        {
            get { return parent == null ? localRotation : parent.rotation.Apply(localRotation); }
            set { localRotation = parent == null ? value : parent.rotation.Undo(value); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation.Apply(Vector3.Scale(parent.lossyScale, localPosition)); }
            set { localPosition = parent == null ? value : Vector3.Divide(parent.rotation.Undo(value - parent.position), parent.lossyScale); }
        }

        public Vector3 forward { get { return rotation.z; } set { rotation = Basis.Look(value, Vector3.up); } }
        public Vector3 up { get { return rotation.y; } }
        public Vector3 right { get { return rotation.x; } }

        // About its own axes: z first, then x, then y, as Unity turns by Euler angles.
        public void Rotate(Vector3 eulerAngles)
        {
            Basis r = localRotation.Turn(localRotation.y, eulerAngles.y);
            r = r.Turn(r.x, eulerAngles.x);
            localRotation = r.Turn(r.z, eulerAngles.z);
        }

        public void LookAt(Transform target) { rotation = Basis.Look(target.position - position, Vector3.up); }
    }

    // Orthographic: the screen's height covers twice orthographicSize units.
    public class Camera : Component
    {
        /// <summary>
        /// Every camera here is orthographic, while a new Unity camera is a perspective one.
        /// </summary>
        public float orthographicSize = 5;

        public static Camera main { get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.camera).FirstOrDefault(c => c != null); } }

        float unit { get { return 2 * orthographicSize / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 offset = transform.right * ((position.x - Screen.width / 2f) * unit) + transform.up * ((position.y - Screen.height / 2f) * unit);
            return new Ray(transform.position + offset, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Vector3.Dot(d, transform.right) / unit + Screen.width / 2f, Vector3.Dot(d, transform.up) / unit + Screen.height / 2f, Vector3.Dot(d, transform.forward));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }

        // The nearest hit within the distance, triggers included.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            float t;
            foreach (Collider c in Engine.Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Hit(origin, direction, out t) && t <= distance)
                {
                    distance = t;
                    hitInfo = new RaycastHit { point = origin + direction * t, transform = c.transform };
                }
            return hitInfo.transform != null;
        }
    }

    // A box: the unit cube under its transform.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // Half the size of the box's world-aligned bounds.
        Vector3 extents
        {
            get
            {
                Basis r = transform.rotation;
                Vector3 h = transform.lossyScale / 2;
                return Vector3.Abs(r.x) * h.x + Vector3.Abs(r.y) * h.y + Vector3.Abs(r.z) * h.z;
            }
        }

        internal bool Overlaps(Collider other)
        {
            // The test compares world-aligned bounds, so a turned box overlaps over more space
            // than its true shape, unlike Unity's exact shape test.
            Vector3 d = Vector3.Abs(other.transform.position - transform.position), e = extents + other.extents;
            return d.x < e.x && d.y < e.y && d.z < e.z;
        }

        // The ray is taken into the box's own space, where it meets the slabs of the unit cube.
        internal bool Hit(Vector3 origin, Vector3 direction, out float distance)
        {
            Basis r = transform.rotation;
            Vector3 s = transform.lossyScale;
            Vector3 o = Vector3.Divide(r.Undo(origin - transform.position), s), d = Vector3.Divide(r.Undo(direction), s);
            // Because near starts at 0, a ray that begins inside a box hits it at distance 0,
            // whereas Unity's raycast does not report a collider that the ray starts inside.
            float near = 0, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i]) > .5f)
                        far = -1;
                    continue;
                }
                float t1 = (-.5f - o[i]) / d[i], t2 = (.5f - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 velocity;
        public bool isGrounded;

        public void Move(Vector3 motion)
        {
            // The motion is applied in full with no collision, and isGrounded is never set, while
            // Unity's Move slides along colliders, updates isGrounded and returns collision flags.
            transform.position += motion;
            velocity = motion / Time.deltaTime;
        }
    }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    // No physics moves anything here: the forces are taken and dropped.
    public class Rigidbody : Component
    {
        public void AddForce(Vector3 force) { }
        public void AddRelativeForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip : Object { }

    // Keeps what it played: "Play" for its own clip, else the one-shot clip's name.
    public class AudioSource : Component
    {
        public float pitch = 1;
        public List<string> played = new List<string>();
        public void Play() { played.Add("Play"); }
        public void PlayOneShot(AudioClip clip) { played.Add(clip.name); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip.name); }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1;
    }

    // Keeps its clips and the one it plays.
    public class Animation : Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public string playing;
        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }
        public void CrossFade(string animation) { playing = animation; }
        /// <summary>
        /// The fade length is ignored here, and the new clip counts as playing at once.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { playing = animation; }
        /// <summary>
        /// An unknown name throws KeyNotFoundException here, where Unity's indexer returns null.
        /// </summary>
        public AnimationState this[string name] { get { return states[name]; } }
    }

    // What Unity itself does around the scripts: the host registers the scenes and assets, then
    // runs frames of a fixed length.
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static Func<string, GameObject> assets;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double at;
            public int frame;
        }

        internal static int frame;
        internal static double time;
        internal static List<Routine> routines = new List<Routine>();
        internal static List<KeyValuePair<GameObject, double>> destroys = new List<KeyValuePair<GameObject, double>>();
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        // A coroutine runs at once up to its first yield.
        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.at = time + (wait == null ? 0 : wait.seconds);
            routine.frame = frame;
            return true;
        }

        // The components of that kind on active objects.
        static IEnumerable<T> Active<T>()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();
        }

        internal static Collider[] Colliders() { return Active<Collider>().Where(c => c.enabled).ToArray(); }
        static MonoBehaviour[] Behaviours() { return Active<MonoBehaviour>().ToArray(); }

        public static void Frame()
        {
            frame++;
            time = frame * (double)Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start", new object[0]);
            }
            foreach (MonoBehaviour behaviour in Behaviours())
                behaviour.Send("Update", new object[0]);
            foreach (Routine routine in routines.ToArray())
                if (routine.frame < frame && time + 1e-4 >= routine.at && !Step(routine))
                    routines.Remove(routine);

            // Every overlap that begins in this frame is found before any is sent.
            Collider[] colliders = Colliders();
            // Triggers are checked here after Update and the coroutines, while Unity's physics
            // step sends them earlier in the frame. No rigidbody is needed here, where Unity needs
            // one on either collider, and OnTriggerStay and OnTriggerExit are never sent.
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            List<Tuple<Collider, Collider>> begun = new List<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b))
                        continue;
                    Tuple<Collider, Collider> pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                        begun.Add(pair);
                }
            touching = now;
            foreach (Tuple<Collider, Collider> pair in begun)
            {
                pair.Item1.gameObject.Send("OnTriggerEnter", pair.Item2);
                pair.Item2.gameObject.Send("OnTriggerEnter", pair.Item1);
            }

            foreach (KeyValuePair<GameObject, double> destroy in destroys.ToArray())
                if (time + 1e-4 >= destroy.Value)
                {
                    destroys.Remove(destroy);
                    destroy.Key.Kill();
                }

            string level = Application.levelToLoad;
            if (level != null)
            {
                Application.levelToLoad = null;
                foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToArray())
                    g.Kill();
                Application.loadedLevelName = level;
                Debug.Log("level loaded: " + level);
                scenes[level]();
            }
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
                Frame();
        }

        // Back to a new run: no objects, no time, nothing saved or logged.
        public static void Reset()
        {
            GameObject.all.Clear();
            routines.Clear();
            destroys.Clear();
            touching.Clear();
            frame = 0;
            time = 0;
            Application.levelToLoad = null;
            PlayerPrefs.ints.Clear();
            Debug.lines.Clear();
            Input.touchCount = 0;
            Input.keys.Clear();
            Random.random = new System.Random(1);
        }
    }
}
