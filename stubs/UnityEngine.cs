// Stand-in for the Unity engine, which is not rebuilt here and which no registry serves. It holds
// only what the game, the player and the tests call: objects and components, scene loading,
// frames on a simulated clock, coroutines, Instantiate/Destroy, PlayerPrefs in a file, Resources
// read from XML files, WWW over HttpClient and a java.util.Locale stand-in. Sound, animation and
// particles are not played: they print one line each and keep what they were given.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Each GameObject registers itself in Engine.all when it is constructed and stays there until
    /// a frame or a scene load sweeps out the destroyed ones. Awake and OnEnable run through
    /// Engine.Wake when an object becomes active in the hierarchy. While a scene is being built or
    /// a clone is being copied, waking is held back and done once at the end. Engine.RunFrame then
    /// drives Start, Update, coroutines and queued destroys on a fixed step, and a scene load asked
    /// for through SceneManager runs at the end of that frame.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && !Alive(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = Engine.Clone(source, parent, worldPositionStays);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.GetComponent(original.GetType());
        }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.destroyQueue.Add((obj, Time.time + t)); }
        public static void DontDestroyOnLoad(Object obj)
        {
            (obj as GameObject ?? ((Component)obj).gameObject).transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, keep;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            components.Add(transform);
            Engine.all.Add(this);
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }
        public GameObject() : this("New Game Object") { }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Wake(Engine.Tree(this));
            // This only clears the flag so that OnEnable runs again on the next activation; no
            // OnDisable is called, where Unity calls OnDisable on each enabled script that goes
            // inactive.
            if (was && !value) foreach (var m in Engine.Tree(this).SelectMany(g => g.components).OfType<MonoBehaviour>()) m.onEnableCalled = false;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Wake(new[] { this });
            return c;
        }
        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>()
        {
            return Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public static GameObject Find(string name) { return Engine.all.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        /// <summary>Calls the named method on each script of this object, as an animation event does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script has is skipped silently, where Unity by default logs an
            // error for a message with no receiver.
            foreach (var m in components.OfType<MonoBehaviour>().ToList())
            {
                var method = m.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                if (method != null) method.Invoke(method.IsStatic ? null : m, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field: setting it calls no OnEnable or OnDisable, unlike Unity's enabled
        /// property, and Wake and RunFrame only read it.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnableCalled, started;
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float readyAt;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get { return parentTransform; } }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }
        public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }
        /// <summary>
        /// Rotation is ignored: the world position is the parent's position plus the local position
        /// scaled by the parent's lossy scale, where Unity also rotates it. When setting, an axis
        /// whose scale is zero gives a local coordinate of 0.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null) { localPosition = value; return; }
                Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
            if (!was && gameObject.activeInHierarchy) Engine.Wake(Engine.Tree(gameObject));
        }

        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        public int GetSiblingIndex() { return parentTransform == null ? 0 : parentTransform.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            var list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        /// <summary>Reads children by index, so reordering them inside the loop is safe.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// The rect is always centred and sized by sizeDelta alone, where Unity's rect also depends
        /// on the anchors and the pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    /// <summary>The stand-in's own controls: scenes, frames, the clock and the log.</summary>
    public static class Engine
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static bool building;
        internal static int activeScene = -1, pendingScene = -1;
        public static List<string> log = new List<string>();
        public static event Action<string> Logged;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Roots { get { return all.Where(g => g.transform.parent == null && !g.destroyed).ToList(); } }

        /// <summary>Starts over: no objects, no scenes, the clock and the random numbers at zero.</summary>
        public static void Reset()
        {
            all.Clear(); destroyQueue.Clear(); coroutines.Clear(); scenes.Clear(); log.Clear();
            activeScene = pendingScene = -1;
            Time.time = 0; Time.frameCount = 0;
            Random.rng = new System.Random(0);
            Input.down.Clear(); Input.up.Clear();
            PlayerPrefs.values = null;
        }

        public static void RegisterScene(int index, Action build) { scenes[index] = build; }

        internal static void Print(string line)
        {
            log.Add(line);
            Logged?.Invoke(line);
        }

        /// <summary>Everything not kept across loads goes, the scene is built, then each component
        /// on an active object gets Awake and OnEnable, object by object in creation order.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = -1;
            foreach (var root in Roots.Where(r => !r.keep)) Remove(root);
            all.RemoveAll(g => g.destroyed);
            Print("Scene " + index + " loaded");
            activeScene = index;
            int first = all.Count;
            building = true;
            try { scenes[index](); }
            finally { building = false; }
            Wake(all.Skip(first).ToList());
        }

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }

        internal static void Wake(IEnumerable<GameObject> objects)
        {
            if (building) return;
            foreach (var g in objects.ToList())
            {
                foreach (var m in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!g.activeInHierarchy || m.destroyed) break;
                    if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                    if (!m.onEnableCalled && m.enabled) { m.onEnableCalled = true; Call(m, "OnEnable"); }
                }
            }
        }

        static void Call(MonoBehaviour m, string name)
        {
            var key = (m.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = m.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(m, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) { c.done = true; return; }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.readyAt = Time.time + w.seconds;
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForSeconds) return Time.time >= c.readyAt - 1e-4f;
            if (c.wait is WWW www) return www.isDone;
            return Time.frameCount > c.frame;
        }

        /// <summary>One frame of 1/30 s: Start where due, Update, coroutines, destroys, then a
        /// pending scene load.</summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            var behaviours = all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var m in behaviours.Where(b => b.enabled && !b.started && b.awoken))
            {
                m.started = true;
                if (m.gameObject.activeInHierarchy && !m.destroyed) Call(m, "Start");
            }
            foreach (var m in behaviours.Where(b => b.started))
                if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-4f).ToList())
            {
                destroyQueue.Remove(d);
                Remove(d.obj);
            }
            all.RemoveAll(g => g.destroyed);
            if (pendingScene >= 0) LoadScene(pendingScene);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) RunFrame();
        }

        /// <summary>
        /// This only marks objects destroyed and detaches them; no OnDisable or OnDestroy runs,
        /// unlike Unity.
        /// </summary>
        static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var d in Tree(g).ToList())
                {
                    d.destroyed = true;
                    foreach (var c in d.components) c.destroyed = true;
                }
                g.transform.parentTransform?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Copies an object, its children and their components' fields; references inside
        /// the copied hierarchy point at the copies.</summary>
        internal static GameObject Clone(GameObject source, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            var copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, map);
            copy.transform.SetParent(parent, worldPositionStays);
            building = wasBuilding;
            if (copy.activeInHierarchy) Wake(Tree(copy));
            return copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            if (source.transform is RectTransform r) ((RectTransform)copy.transform).sizeDelta = r.sizeDelta;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var cc = Copy(child.gameObject, map);
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        /// <summary>As the engine does, the game's own scripts keep their public and
        /// [SerializeField] fields; the engine's components keep all of theirs.</summary>
        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized) continue;
                    if (t.Assembly != typeof(Engine).Assembly && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(target, MapValue(f.GetValue(source), map));
                }
            }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
                    return copy;
                case Events.UnityEventBase e: return e.CopyPersistent(o => (Object)MapValue(o, map));
                // Lists, dictionaries and other class instances come back as the same reference,
                // so the original and the copy share them, where a Unity copy never shares them
                // with its original.
                default: return value;
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// The step is fixed, where Unity's deltaTime varies from frame to frame, and the clock
        /// moves only in RunFrame.
        /// </summary>
        public const float deltaTime = 1f / 30f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void LogError(object message) { Engine.Print("Error: " + message); }
    }

    public static class Random
    {
        /// <summary>
        /// The generator is seeded with 0 here and again by Engine.Reset, so every run repeats the
        /// same numbers, where Unity's sequence differs between runs.
        /// </summary>
        internal static System.Random rng = new System.Random(0);
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Input
    {
        /// <summary>
        /// The caller fills these sets and RunFrame never clears them, so a key stays down on every
        /// frame until it is removed, where Unity reports GetKeyDown for one frame only.
        /// </summary>
        public static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
    }

    /// <summary>Kept in a JSON file: PLAYERPREFS_PATH, or PlayerPrefs.json beside the program.</summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                return values;
            }
        }
        /// <summary>
        /// The whole file is written on every set, where Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
    }

    public class TextAsset : Object
    {
        public string text;
    }
    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// The rect and the pivot are ignored, and the sprite takes the texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }
    public class Texture2D : Object
    {
        public byte[] bytes;
        public int width, height;
    }
    public class Font : Object { }
    public class AudioClip : Object { }

    /// <summary>Reads Resources/&lt;path&gt;.xml beside the program, names matched
    /// case-insensitively; only text assets are shipped, so anything else is null.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            if (path == null || !typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources");
            var parts = (path + ".xml").Split('/');
            for (int i = 0; i < parts.Length && file != null; i++)
            {
                var entries = i < parts.Length - 1 ? (Directory.Exists(file) ? Directory.GetDirectories(file) : new string[0]) : (Directory.Exists(file) ? Directory.GetFiles(file) : new string[0]);
                file = entries.FirstOrDefault(e => string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase));
            }
            return file == null ? null : (T)(Object)new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
        }
    }

    /// <summary>A real HTTP GET with HttpClient, which honours the standard proxy settings.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly System.Threading.Tasks.Task<byte[]> task;
        public string url;

        public WWW(string url)
        {
            this.url = url;
            task = Fetch(url);
        }

        static async System.Threading.Tasks.Task<byte[]> Fetch(string url)
        {
            using (var response = await client.GetAsync(url))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        /// <summary>Waits for the request: on the simulated clock the network takes no time.</summary>
        public bool isDone { get { try { task.Wait(); } catch (AggregateException) { } return true; } }
        public string error { get { return isDone && task.IsFaulted ? task.Exception.InnerException.Message : null; } }
        public byte[] bytes { get { return error == null ? task.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// The raw response bytes are kept undecoded and width and height stay 0, where Unity's WWW
        /// decodes the image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D { name = url, bytes = bytes }; } }
        /// <summary>Fetch already releases the response, so there is nothing left to free.</summary>
        public void Dispose() { }
    }

    public static class Application
    {
        public static List<string> openedUrls = new List<string>();
        /// <summary>
        /// The link is only recorded and logged; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
    }

    /// <summary>Stands in for the device: only java.util.Locale, answered from the machine's
    /// current culture.</summary>
    public class AndroidJavaObject
    {
        public T Call<T>(string method)
        {
            var culture = CultureInfo.CurrentCulture;
            switch (method)
            {
                case "getLanguage": return (T)(object)culture.TwoLetterISOLanguageName;
                case "getISO3Language": return (T)(object)culture.ThreeLetterISOLanguageName;
                case "toString": return (T)(object)culture.Name.Replace('-', '_');
                default: throw new Exception("No method " + method);
            }
        }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            if (className != "java.util.Locale") throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
        public T CallStatic<T>(string method)
        {
            if (method != "getDefault") throw new Exception("No method " + method);
            return (T)(object)new AndroidJavaObject();
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); Debug.Log("Animator " + gameObject.name + ": " + name); }
    }
    public class AudioSource : Behaviour
    {
        [NonSerialized] public List<string> played = new List<string>();
        public void PlayOneShot(AudioClip clip, float volume)
        {
            played.Add(clip.name);
            Debug.Log(string.Format(CultureInfo.InvariantCulture, "Sound {0} ({1})", clip.name, volume));
        }
    }
    public class ParticleSystem : Component
    {
        [NonSerialized] public bool isPlaying;
        public void Play() { isPlaying = true; Debug.Log("Particles " + gameObject.name + " play"); }
    }
    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }
    public class CanvasGroup : Component
    {
        public bool blocksRaycasts = true;
    }
    public class Camera : Behaviour
    {
        /// <summary>
        /// This returns the first camera on an active object, where Unity returns the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        /// <summary>
        /// The point is returned unchanged, as if screen and world coordinates were the same.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public Vector2 normalized { get { var m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
        public void Normalize() { this = normalized; }
        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 velocity, float smoothTime)
        {
            Vector3 v = velocity;
            var r = Vector3.SmoothDamp(current, target, ref v, smoothTime);
            velocity = v;
            return r;
        }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        /// <summary>Eases toward target with a critically damped spring over smoothTime seconds.</summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            // It always steps by the fixed deltaTime and has no maximum speed or overshoot check,
            // where Unity clamps the change by maxSpeed and keeps the result from passing the
            // target.
            float omega = 2f / Math.Max(0.0001f, smoothTime), x = omega * Time.deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector3 change = current - target, temp = (velocity + change * omega) * Time.deltaTime;
            velocity = (velocity - temp * omega) * exp;
            return target + (change + temp) * exp;
        }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    /// <summary>
    /// The struct holds only the Euler angles it was built from; it has no x, y, z or w, and
    /// nothing composes it or applies it.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }
    }
    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
        public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { }
}
