// Stand-in for the Unity engine (UnityEngine), which can't run here: the objects, components and
// messages that the game's scripts use, one frame loop with coroutines, time, keys, saved
// PlayerPrefs and sound lines on the console. No physics is simulated and nothing is drawn: the
// host (the player) builds the scenes, runs the frames and dispatches contacts through Engine.
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = original.Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// Only a GameObject can be destroyed here, since the argument is cast to one, while Unity
        /// also destroys a single component; with t = 0 the object goes at the end of the next
        /// frame run.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Later(t, () => Engine.DestroyNow((GameObject)obj));
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Switching an object off sends OnDisable, but switching it back on sends no OnEnable
            // here, unlike Unity.
            if (!value && activeInHierarchy) Engine.Disable(this);
            active = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            copy.transform.localScale = transform.localScale;
            // Components are copied field by field, so a field pointing at an object inside the
            // prefab still points at the original, whereas Unity's Instantiate points it at the
            // copy.
            foreach (Component c in components.Where(c => !(c is Transform))) copy.components.Add(c.CopyTo(copy));
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// Each object keeps its own position and rotation (a child does not follow its parent): with
    /// no physics nothing moves but what the scripts set.
    /// </summary>
    public sealed class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 position { get => localPosition; set => localPosition = value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.magnitude > 1e-5f) rotation = Quaternion.LookRotation(direction);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// A pending operation that a coroutine waits on; each frame gives it one frame's real time.
    /// </summary>
    public class AsyncOperation
    {
        private readonly Task task;
        internal AsyncOperation(Task task) => this.task = task;
        internal bool Done() => task.Wait(TimeSpan.FromSeconds(Engine.Step));
    }

    /// <summary>
    /// The host's side of the engine: the scene registry, the frame step and the contacts.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The keys held down, and those pressed on this frame.</summary>
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool quit;
        internal static long frame;
        internal static double time;
        internal static string sceneName = "", next;
        private static readonly List<(double at, Action act)> later = new List<(double, Action)>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public long frame;
        }

        /// <summary>A fresh start of the program: no scene, no pending work, sound on, PlayerPrefs read anew.</summary>
        public static void Reset()
        {
            objects.Clear(); routines.Clear(); later.Clear(); keys.Clear(); down.Clear();
            quit = false;
            next = null;
            AudioListener.volume = 1f;
            PlayerPrefs.prefs = null;
        }

        public static void Load(string path)
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToArray()) Disable(g);
            foreach (MonoBehaviour b in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToArray()) Send(b, "OnDestroy");
            objects.Clear(); routines.Clear();
            sceneName = Path.GetFileNameWithoutExtension(path);
            scenes[path]();
        }

        /// <summary>Runs one frame; true when a scene was loaded at its end.</summary>
        public static bool Frame()
        {
            frame++;
            time = frame * (double)Step;
            List<MonoBehaviour> live = Begin();
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour b in live) if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.frame < frame && (r.body.Current is AsyncOperation op ? op.Done() : time + 1e-6 >= r.until)) Advance(r);
            foreach (var l in later.Where(l => time + 1e-6 >= l.at).ToArray()) { later.Remove(l); l.act(); }
            down.Clear();
            if (next == null) return false;
            string path = next;
            next = null;
            Load(path);
            return true;
        }

        /// <summary>Awake on new components, then Start, before their first update or contact.</summary>
        private static List<MonoBehaviour> Begin()
        {
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour b in live.Where(b => !b.awoken).ToArray()) { b.awoken = true; Send(b, "Awake"); }
            foreach (MonoBehaviour b in live) if (!b.started && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            return live;
        }

        /// <summary>Work that outside code finishes on its own, the given seconds from now.</summary>
        public static void Later(float seconds, Action act) => later.Add((time + seconds, act));

        public static GameObject Find(string name) => objects.LastOrDefault(g => g.name == name);

        /// <summary>Takes an object out of the scene, as an asset that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject g)
        {
            Remove(g);
            return g;
        }

        /// <summary>Dispatches a collision (or a trigger entry) to both objects, as physics would.</summary>
        public static bool Contact(GameObject a, GameObject b, bool trigger)
        {
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (!a.activeInHierarchy || !b.activeInHierarchy || ca == null || cb == null || !ca.enabled || !cb.enabled) return false;
            Begin();
            foreach (var (self, other) in new[] { (a, cb), (b, ca) })
                foreach (MonoBehaviour m in self.components.OfType<MonoBehaviour>().ToArray())
                    Send(m, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other : new Collision { gameObject = other.gameObject });
            return true;
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Live()) Send(b, "OnApplicationPause", paused);
        }

        /// <summary>Calls a script's method by name, private ones too; an exception is logged, as Unity does.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo m))
                messages[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(c, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        private static void Advance(Routine r)
        {
            r.frame = frame;
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Console.WriteLine(e); more = false; }
            if (!more) routines.Remove(r);
            else r.until = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
        }

        /// <summary>Switching an object off stops its coroutines and sends OnDisable, children too.</summary>
        internal static void Disable(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>())
            {
                routines.RemoveAll(r => r.owner == b);
                if (b.awoken && b.enabled) Send(b, "OnDisable");
            }
            foreach (Transform child in g.transform.children) if (child.gameObject.active) Disable(child.gameObject);
        }

        /// <summary>An object of a scene already unloaded is gone already.</summary>
        internal static void DestroyNow(GameObject g)
        {
            if (!objects.Contains(g)) return;
            if (g.activeInHierarchy) Disable(g);
            Remove(g);
        }

        private static void Remove(GameObject g)
        {
            objects.Remove(g);
            foreach (Transform child in g.transform.children) Remove(child.gameObject);
        }

        private static List<MonoBehaviour> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    }

    public static class Time
    {
        /// <summary>
        /// Time.time is frames times the step, not measured time, so it advances only when the
        /// player runs frames.
        /// </summary>
        public static float time => (float)Engine.time;
        /// <summary>
        /// deltaTime is always the fixed 0.02 s here; in Unity, Update gets the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }

    public static class Application
    {
        public static string productName => "Canyon Castles";

        /// <summary>The machine's UI culture (LANG), by its language's English name.</summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;

        /// <summary>
        /// Quit only sets the flag that the player's input loop checks; the current command and its
        /// frames still finish.
        /// </summary>
        public static void Quit() => Engine.quit = true;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Kept in one plain file beside the program, a line a key: name, i or f, value.
    /// </summary>
    public static class PlayerPrefs
    {
        public static readonly string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        internal static Dictionary<string, object> prefs;

        private static Dictionary<string, object> Prefs => prefs ??= !File.Exists(file) ? new Dictionary<string, object>() :
            File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0],
                p => p[1] == "f" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : int.Parse(p[2]));

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetInt(string key, int value) => Save(key, value);
        public static void SetFloat(string key, float value) => Save(key, value);
        public static void DeleteAll() => Save(null, null);

        private static void Save(string key, object value)
        {
            if (key == null) Prefs.Clear();
            else Prefs[key] = value;
            // Each set or DeleteAll rewrites the whole file at once, whereas Unity keeps changes
            // in memory until PlayerPrefs.Save or the application quits.
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + (p.Value is float ? "f" : "i") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    public class Sprite : Object { }

    public static class Resources
    {
        /// <summary>Reads name.png from the Resources folder beside the program; null when absent.</summary>
        public static T Load<T>(string path) where T : Object =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? (T)(Object)new Sprite { name = path } : null;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>
    /// Playing shows as one console line naming the object, once the frame's sound is mixed; nothing
    /// while muted then.
    /// </summary>
    public class AudioSource : Component
    {
        public void Play() => Engine.Later(0f, () =>
        {
            if (AudioListener.volume > 0f) Console.WriteLine("sound: " + gameObject.name);
        });
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity = velocity + force;
        }

        /// <summary>A force over one step, falling off to the radius, from a centre moved down by upwardsModifier.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 away = transform.position - (explosionPosition - new Vector3(0, upwardsModifier, 0));
            if (isKinematic || away.magnitude > explosionRadius) return;
            velocity = velocity + away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius) / mass * Time.deltaTime);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// Color holds no channels here, so a color that a script sets keeps nothing.
    /// </summary>
    public struct Color { }

    public struct Rect
    {
        public float width;
    }

    public class RectTransform : Component
    {
        /// <summary>
        /// rect is a plain field whose width the player sets; in Unity it is read-only and computed
        /// from the anchors and size.
        /// </summary>
        public Rect rect;
        public Vector2 anchoredPosition;
    }
}
