// Stand-in for the Unity engine's core: objects and components, the transform hierarchy, the frame
// loop with its messages, coroutines, scenes, time, input and PlayerPrefs. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] readonly int id = ++lastId;
        /// <summary>
        /// Members of a destroyed object stay readable and callable here, unlike Unity, which
        /// throws MissingReferenceException on most member access to a destroyed object; only ==,
        /// Equals and the bool conversion report it as gone.
        /// </summary>
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object u ? this == u : o == null && Dead(this);
        public override int GetHashCode() => id;
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.destroyQueue.Add((obj, Time.time + t)); }
        /// <summary>
        /// Prefab hierarchies made by Host.Prefab are destroyed here like any other object, while
        /// Unity refuses to destroy assets unless allowed to.
        /// </summary>
        public static void DestroyImmediate(Object obj) { if (!Dead(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object marks its whole root as kept, unlike Unity, which warns that
            // DontDestroyOnLoad works only on root objects and leaves a child to be unloaded with
            // its scene.
            if (go) go.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, true, position, rotation);
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => Engine.Find(type, false).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        /// <summary>
        /// Any string compares here, and the tag setter accepts any string, unlike Unity, which
        /// reports an error for a tag not defined in its tag manager.
        /// </summary>
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour m && m.awoken && go.activeInHierarchy) Engine.Live(m, value);
            }
        }
        public bool isActiveAndEnabled => on && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, live;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.Method(GetType(), methodName, value == null ? 0 : 1) ?? Engine.Method(GetType(), methodName, 1);
            object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.Start(this, (IEnumerator)r, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.Stop(c => c.owner == this && c.name == methodName);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> comps = new List<Component>();
        [NonSerialized] internal bool selfActive = true, keep, assetRoot;
        [NonSerialized] Transform tr;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            tr = (Transform)Add(typeof(Transform));
            Engine.objects.Add(this);
        }
        public Transform transform => tr;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        internal bool IsAsset => tr.root.gameObject.assetRoot;

        public void SetActive(bool value)
        {
            if (value == selfActive) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActiveChanged(this, was);
        }

        internal Component Add(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            comps.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (typeof(Transform).IsAssignableFrom(t))
            {
                var old = tr;
                tr = (Transform)Add(t);
                comps.Remove(tr);
                comps[comps.IndexOf(old)] = tr;
                tr.Take(old);
                return tr;
            }
            Component c = Add(t);
            if (c is MonoBehaviour && Engine.Live(this)) Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in comps) if (c is T t && !c.destroyed) return t; return default; }
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool all)
        {
            if (!all && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var k in g.tr.kids.ToArray()) Collect(k.gameObject, list, all);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                // Components on inactive parents count here, unlike Unity's parameterless
                // GetComponentInParent, which returns only components on active objects.
                if (c != null) return c;
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            // A leading slash is trimmed away, so "/A" finds an active A at any depth, unlike
            // Unity, where a leading slash limits the search to root objects; with a longer path
            // the first name must be a root here.
            string[] path = name.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject g in Engine.objects)
            {
                if (g.name != path[0] || g.IsAsset || (path.Length > 1 && g.tr.parent != null)) continue;
                Transform t = path.Length > 1 ? g.tr.Find(path[1]) : g.tr;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (var m in comps.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed && (Engine.Method(m.GetType(), methodName, 1) ?? Engine.Method(m.GetType(), methodName, 0)) != null)
                {
                    found = true;
                    Engine.Call(m, methodName, value);
                }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform par;
        [NonSerialized] internal List<Transform> kids = new List<Transform>();
        Vector3 lpos, lscale = Vector3.one;
        Quaternion lrot = Quaternion.identity;
        public bool hasChanged { get; set; }
        public Vector3 localPosition { get => lpos; set { lpos = value; hasChanged = true; } }
        public Quaternion localRotation { get => lrot; set { lrot = value; hasChanged = true; } }
        public Vector3 localScale { get => lscale; set { lscale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => par == null ? lscale : Vector3.Scale(par.lossyScale, lscale);
        public Vector3 position
        {
            get => par == null ? lpos : par.TransformPoint(lpos);
            set => localPosition = par == null ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => par == null ? lrot : par.rotation * lrot;
            set => localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        static Vector3 Div(Vector3 v, Vector3 s) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public Transform parent { get => par; set => SetParent(value); }
        public Transform root => par == null ? this : par.root;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];
        public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = gameObject.activeInHierarchy;
            par?.kids.Remove(this);
            par = p;
            p?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            Engine.ActiveChanged(gameObject, was);
        }
        internal void Take(Transform old)
        {
            lpos = old.lpos; lrot = old.lrot; lscale = old.lscale;
            kids = old.kids;
            foreach (var k in kids) k.par = this;
            par = old.par;
            if (par != null) par.kids[par.kids.IndexOf(old)] = this;
            old.destroyed = true;
        }
        internal void Detach() { par?.kids.Remove(this); par = null; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.kids.FirstOrDefault(k => k.name == part)) == null) return null;
            return t;
        }
        public Transform FindChild(string n) => Find(n);

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        void Turn(Quaternion q, Space s) { if (s == Space.Self) localRotation = lrot * q; else rotation = q * rotation; }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// rect is always centred on the object with the size of sizeDelta, e.g. 100 by 100 gives
        /// (-50, -50, 100, 100), while Unity's rect follows the pivot, and sizeDelta equals the
        /// size only when the anchors meet.
        /// </summary>
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }
    public class AsyncOperation : YieldInstruction { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Advances by Host.FrameTime per simulated frame, like time, not by wall-clock time as in
        /// Unity.
        /// </summary>
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 whatever the display, while Unity reports the real screen.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp, mouseHeld;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Only "Fire1" can answer true, on the frame a simulated touch is released; any other name
        /// gives false, while Unity reads its input manager and throws for a button that is not set
        /// up.
        /// </summary>
        public static bool GetButtonUp(string buttonName) => buttonName == "Fire1" && mouseUp;
        /// <summary>
        /// A value set through Host.Axis stays until set again, and an unknown name gives 0, unlike
        /// Unity, which throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Always English here, whatever the machine's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// Only raises Host.QuitRequested, which ends Host.Run; objects stay and no
        /// OnApplicationQuit message is sent, as Unity would send.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Host.QuitRequested = true; }
        [Obsolete] public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Write(message?.ToString());
        public static void LogWarning(object message) => Host.Write("Warning: " + message);
        public static void LogError(object message) => Host.Write("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept as strings, loaded on first use from the text file at Host.PrefsPath,
        /// and reach the file only through Save or Host.Reset, while Unity also writes prefs when
        /// the application quits.
        /// </summary>
        static Dictionary<string, string> data;
        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, string>();
                if (File.Exists(Host.PrefsPath))
                    foreach (string line in File.ReadAllLines(Host.PrefsPath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) data[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                    }
                return data;
            }
        }
        internal static void Forget() => data = null;
        public static void SetString(string key, string value) => Data[key] = value;
        public static void SetInt(string key, int value) => Data[key] = value.ToString();
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void Save() => File.WriteAllLines(Host.PrefsPath, Data.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
    }

    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type) => Engine.Find(type, true).ToArray();
    }

    // The host's side (not Unity's): what Unity's player does for the scripts, driven by the start and the tests.
    public static class Host
    {
        public static float FrameTime = 1f / 30f;
        public static string PrefsPath = "game.prefs";
        public static bool QuitRequested;
        public static event Action<string> Log = Console.WriteLine;
        internal static void Write(string s) => Log?.Invoke(s);
        public static void Register(string scene, Action build) => Engine.scenes[scene] = build;
        public static void LoadFirst(string scene) => Engine.Load(scene);
        public static string ActiveScene => Engine.active;
        // Builds a prefab: an asset hierarchy outside the scene, never awoken, only copied by Instantiate.
        public static GameObject Prefab(GameObject root) { root.transform.Detach(); root.assetRoot = true; return root; }
        public static void Key(KeyCode key) => Engine.input.Enqueue(() => Input.down.Add(key));
        public static void Tap(Vector3 screen) => Drag(screen, screen, 0);
        // A touch down at from, moved to to over that many frames while held, then up.
        public static void Drag(Vector3 from, Vector3 to, int frames = 8)
        {
            Engine.input.Enqueue(() => { Input.mousePosition = from; Input.mouseDown = Input.mouseHeld = true; });
            for (int i = 1; i <= frames; i++) { Vector3 at = Vector3.Lerp(from, to, (float)i / frames); Engine.input.Enqueue(() => Input.mousePosition = at); }
            Engine.input.Enqueue(() => Input.mouseUp = true);
        }
        public static void Axis(string name, float value) => Input.axes[name] = value;
        public static void Pause(bool paused)
        {
            foreach (var m in Engine.Behaviours()) Engine.Call(m, "OnApplicationPause", paused);
        }
        public static void Frame() => Engine.Frame();
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds - FrameTime / 2;
            do Engine.Frame(); while ((Time.unscaledTime < end || Engine.input.Count > 0) && !QuitRequested);
        }
        // Ends the running game as if the program stopped: every object goes, PlayerPrefs are saved and read again.
        public static void Reset()
        {
            while (Engine.objects.Count > 0)
            {
                GameObject g = Engine.objects[0].transform.root.gameObject;
                if (g.destroyed) Engine.objects.RemoveAt(0); else Engine.DestroyNow(g);
            }
            Engine.routines.Clear(); Engine.destroyQueue.Clear(); Engine.input.Clear();
            Engine.pending = null; Engine.active = null;
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.frameCount = 0;
            QuitRequested = false;
            PlayerPrefs.Save();
            PlayerPrefs.Forget();
        }
    }

    static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly Queue<Action> input = new Queue<Action>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string active, pending;
        static bool loading;
        static float fixedLeft;

        internal static bool Live(GameObject g) => !loading && !g.destroyed && !g.IsAsset && g.activeInHierarchy;

        internal static IEnumerable<Object> Find(Type type, bool all)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!all && (g.IsAsset || !g.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.comps.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().Where(g => !g.destroyed && !g.IsAsset && g.activeInHierarchy)
                .SelectMany(g => g.comps.OfType<MonoBehaviour>().ToArray()).ToArray();

        // Messages: Awake, Start, Update... found by name, private or public, on the class or its bases.
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[(type, name, args)] = found;
        }

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name, 1) ?? Method(b.GetType(), name, 0);
            if (m == null || b.destroyed) return;
            try
            {
                object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e) Start(b, e, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + b.GetType().Name + "." + name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy || g.destroyed) return;
            foreach (var m in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                if (m.destroyed) continue;
                if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
                if (m.enabled && !m.destroyed && g.activeInHierarchy) Live(m, true);
            }
            foreach (var k in g.transform.kids.ToArray()) Wake(k.gameObject);
        }

        static void Sleep(GameObject g)
        {
            foreach (var m in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                Stop(c => c.owner == m);
                Live(m, false);
            }
            foreach (var k in g.transform.kids.ToArray()) if (k.gameObject.selfActive) Sleep(k.gameObject);
        }

        internal static void Live(MonoBehaviour m, bool on)
        {
            if (m.live == on) return;
            m.live = on;
            Call(m, on ? "OnEnable" : "OnDisable");
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (loading || g.IsAsset || was == g.activeInHierarchy) return;
            if (was) Sleep(g); else Wake(g);
        }

        /// <summary>
        /// Destroying a Transform component falls through every branch and does nothing, without
        /// the error Unity logs for it.
        /// </summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (!g.IsAsset && !loading && g.activeInHierarchy) Sleep(g);
                Dispose(g);
                g.transform.Detach();
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour m && m.awoken)
                {
                    Stop(r => r.owner == m);
                    Live(m, false);
                    Call(m, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.comps.Remove(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void Dispose(GameObject g)
        {
            foreach (var k in g.transform.kids.ToArray()) Dispose(k.gameObject);
            foreach (var m in g.comps.OfType<MonoBehaviour>().ToArray()) if (m.awoken) Call(m, "OnDestroy");
            foreach (var c in g.comps) c.destroyed = true;
            g.destroyed = true;
            objects.Remove(g);
        }

        // Instantiate: a deep copy of the hierarchy, whose references into the copied hierarchy point at the copies.
        internal static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component sc)
                    foreach (FieldInfo f in Fields(sc.GetType())) f.SetValue(pair.Value, Value(f.GetValue(sc), map, 0));
            if (parent != null) copy.transform.SetParent(parent, placed);
            if (placed) { copy.transform.position = pos; copy.transform.rotation = rot; }
            if (Live(copy)) Wake(copy);
            return map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, selfActive = src.selfActive };
            if (src.transform.GetType() != typeof(Transform)) g.AddComponent(src.transform.GetType());
            map[src] = g;
            map[src.transform] = g.transform;
            foreach (Component c in src.comps) if (!(c is Transform) && !c.destroyed) map[c] = g.Add(c.GetType());
            foreach (Transform k in src.transform.kids) Copy(k.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (t.Assembly == typeof(Object).Assembly || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && (t.IsSerializable || t.Assembly == typeof(Object).Assembly)
            || t.IsArray && Serializable(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0])
            || t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType || depth > 10) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(Value(e, map, depth + 1));
                return copy;
            }
            if (!Serializable(v.GetType()) && v.GetType().Assembly != typeof(Object).Assembly) return v;
            object n = Activator.CreateInstance(v.GetType(), true);
            foreach (FieldInfo f in Fields(v.GetType())) f.SetValue(n, Value(f.GetValue(v), map, depth + 1));
            return n;
        }

        // Coroutines
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, name = name };
            c.stack.Push(e);
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Func<Coroutine, bool> which)
        {
            foreach (var c in routines.ToArray()) if (which(c)) { c.done = true; routines.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            c.wait = null;
            c.frame = Time.frameCount;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + " in coroutine of " + c.owner.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                    more = false;
                    c.stack.Clear();
                }
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; routines.Remove(c); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                c.wait = y;
                return;
            }
        }

        /// <summary>
        /// Any yield other than WaitForSeconds or a Coroutine resumes on the next frame, so an
        /// AsyncOperation does not hold the routine until a load is done, as it does in Unity.
        /// </summary>
        static bool Ready(Coroutine c) => Time.frameCount > c.frame && c.wait switch
        {
            WaitForSeconds _ => Time.time >= c.until,
            Coroutine other => other.done,
            _ => true,
        };

        // One frame of the player loop.
        internal static void Frame()
        {
            if (input.Count > 0) input.Dequeue()();
            float dt = Host.FrameTime;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            // A behaviour gets no FixedUpdate until Start has run, and Start runs after this loop,
            // so a new behaviour's first FixedUpdate falls in the following frame; Unity runs
            // Start before the first FixedUpdate.
            fixedLeft += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedLeft >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedLeft -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Simulation.Step();
            }
            Time.deltaTime = frameDelta;

            for (bool any = true; any;)
            {
                any = false;
                foreach (var m in Behaviours())
                    if (!m.started && m.awoken && m.isActiveAndEnabled && !m.destroyed) { m.started = any = true; Call(m, "Start"); }
            }
            Mouse();
            Each("Update");
            foreach (var c in routines.ToArray())
                if (!c.done && !c.owner.destroyed && Ready(c)) Advance(c);
            Animator.Tick();
            Each("LateUpdate");
            // Called once per frame here, while Unity calls OnGUI at least twice a frame, for
            // layout and repaint, and again for each input event.
            Each("OnGUI");

            Input.down.Clear();
            Input.mouseDown = Input.mouseUp = false;
            if (input.Count == 0) Input.mouseHeld = false;
            var due = destroyQueue.Where(d => d.at <= Time.time).ToArray();
            destroyQueue.RemoveAll(d => d.at <= Time.time);
            foreach (var d in due) DestroyNow(d.obj);
            if (pending != null)
            {
                string scene = pending;
                pending = null;
                Load(scene);
            }
        }

        // OnMouseDown on the object under a tap, then OnMouseDrag while it is held.
        static GameObject pressed;
        /// <summary>
        /// Only OnMouseDown and OnMouseDrag are sent; Unity's OnMouseUp, OnMouseUpAsButton,
        /// OnMouseEnter, OnMouseOver and OnMouseExit never come.
        /// </summary>
        static void Mouse()
        {
            if (Input.mouseDown)
                pressed = Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
            if (pressed && Input.mouseHeld)
                foreach (var m in pressed.GetComponents<MonoBehaviour>()) Call(m, Input.mouseDown ? "OnMouseDown" : "OnMouseDrag");
        }

        static void Each(string message)
        {
            foreach (var m in Behaviours())
                if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, message);
        }

        internal static void Load(string scene)
        {
            if (!scenes.TryGetValue(scene, out Action build))
            {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded: it is not in this build");
                return;
            }
            // Prefab roots made by Host.Prefab are roots too, so unless kept through
            // DontDestroyOnLoad they are destroyed with the scene, while Unity's assets outlive
            // every scene load.
            foreach (var g in objects.ToArray())
                if (g.transform.parent == null && !g.keep) DestroyNow(g);
            destroyQueue.RemoveAll(d => d.obj.destroyed);
            active = scene;
            Debug.Log("Scene loaded: " + scene);
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (var g in objects.ToArray())
                if (g.transform.parent == null && !g.IsAsset) Wake(g);
            SceneManagement.SceneManager.Loaded(scene);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void Loaded(string scene) => sceneLoaded?.Invoke(new Scene { name = scene }, LoadSceneMode.Single);
        public static Scene GetActiveScene() => new Scene { name = Engine.active };
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
        /// <summary>
        /// Loads at the end of the current frame exactly as LoadScene does; the returned
        /// AsyncOperation carries no progress or completion, unlike Unity's, and yielding it waits
        /// only one frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
