// Stand-in for the Unity engine's object model and player loop: Object, GameObject, Component,
// Transform, Behaviour, MonoBehaviour (lifecycle messages, coroutines, Invoke) and scene loading,
// plus Engine, the host calls with which the stand-in player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame lasts a fixed 1/60 second, unlike Unity, where deltaTime follows real frame
        /// time. Run(1) therefore runs exactly 60 frames.
        /// </summary>
        public const float FrameTime = 1f / 60;
        static readonly List<(string name, Action build)> scenes = new();
        internal static readonly List<GameObject> objects = new();
        static readonly List<Object> destroyQueue = new();
        static readonly List<Coroutine> coroutines = new();
        static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new();
        static readonly List<Action> later = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static int frame, scene = -1, pendingLoad = -1;
        internal static bool building;
        internal static double time, unscaled;
        internal static float delta, timeScale = 1;
        internal static AsyncOperation asyncLoad;
        internal static Touch? touch;
        internal static KeyCode? key;
        internal static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "dot-memory-game");
        /// <summary>Exceptions that the game's code threw; Unity logs them and goes on.</summary>
        public static int errors;

        public static void Register(string name, Action build)
        {
            int i = IndexOf(name);
            if (i < 0) scenes.Add((name, build)); else scenes[i] = (name, build);
        }

        public static string SceneName => scene >= 0 ? scenes[scene].name : "";

        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>A fresh engine: no objects, time at zero, PlayerPrefs kept under dataFolder.</summary>
        public static void Reset(string dataFolder)
        {
            foreach (var g in objects.ToList()) Kill(g);
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); later.Clear();
            frame = errors = 0; scene = pendingLoad = -1; time = unscaled = 0; delta = 0; timeScale = 1;
            asyncLoad = null; touch = null; key = null; dataPath = dataFolder;
            PlayerPrefs.Forget();
            SmartLocalization.LanguageManager.Forget();
            UnityEngine.Advertisements.Advertisement.Forget();
            UnityEngine.Purchasing.UnityPurchasing.answerPaid = false;
            Social.Forget();
        }

        public static void Load(string name) { LoadNow(IndexOf(name)); ProcessDestroys(); }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--) Frame();
        }

        /// <summary>A tap on the active UI object of that name; false when there is nothing to tap.</summary>
        public static bool Click(string name)
        {
            var g = GameObject.Find(name);
            if (g == null) return false;
            var button = g.GetComponent<Button>();
            var slider = g.GetComponent<Slider>();
            try
            {
                if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
                else if (slider != null) slider.value = slider.value > 0.5f ? 0 : 1;
                else return false;
            }
            catch (Exception e) { Error(e); }
            return true;
        }

        /// <summary>A finger down at a world point for one frame.</summary>
        public static void Tap(float x, float y)
        {
            touch = new Touch { phase = TouchPhase.Began, position = Camera.main.WorldToScreenPoint(new Vector3(x, y)) };
            Frame();
        }

        public static void Key(KeyCode k) { key = k; Frame(); }

        /// <summary>The renderer's stand-in: the screen as text.</summary>
        public static string Show()
        {
            var s = new StringBuilder($"Scene: {SceneName}\n");
            if (Camera.main != null) s.Append($"Background: {Camera.main.backgroundColor}\n");
            foreach (var g in objects.Where(g => g.activeInHierarchy && g.transform.localScale.x != 0))
                foreach (var c in g.components)
                {
                    string what = c switch
                    {
                        Text t when t.enabled => $"\"{t.text}\"",
                        Image i when i.enabled => "image " + (i.overrideSprite is null ? "" : i.overrideSprite.name) + (i.color == Color.white ? "" : $" {i.color}")
                            + (i.fillAmount < 1 ? F($", filled {i.fillAmount:0.00}") : ""),
                        Button b when b.enabled => b.interactable ? "button" : "button, not interactable",
                        Slider sl when sl.enabled => F($"slider {sl.value}"),
                        SpriteRenderer r when r.enabled => F($"{r.color} at {g.transform.position}"),
                        _ => null
                    };
                    if (what == null) continue;
                    if (c is Graphic gr && gr.canvasRenderer.GetAlpha() < 1) what += F($", alpha {gr.canvasRenderer.GetAlpha():0.00}");
                    if (g.transform.eulerAngles.z != 0) what += F($", turned {g.transform.eulerAngles.z % 360:0}");
                    s.Append($"{g.name}: {what}\n");
                }
            return s.ToString();
        }

        public static void Quit()
        {
            foreach (var b in Behaviours()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>One frame: Start, taps, Update, coroutines, Invoke, then destroys and scene loads.</summary>
        public static void Frame()
        {
            frame++;
            unscaled += FrameTime;
            delta = FrameTime * timeScale;
            time += delta;
            foreach (var b in Behaviours()) if (!b.started && b.Live) { b.started = true; Send(b, "Start"); }
            if (touch != null)
            {
                var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.Value.position), Vector2.zero);
                if (hit) foreach (var b in hit.transform.gameObject.components.OfType<MonoBehaviour>().ToArray()) Send(b, "OnMouseDown");
            }
            foreach (var b in Behaviours().Where(b => b.started)) if (b.Live) Send(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (c.owner.destroyed) c.done = true;
                else if (!c.done && c.Ready) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.Where(i => i.due <= time).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Send(i.owner, i.method);
            }
            foreach (var a in later.ToArray()) { later.Remove(a); Try(a); }
            ProcessDestroys();
            if (asyncLoad != null && asyncLoad.allowSceneActivation) { pendingLoad = asyncLoad.scene; asyncLoad = null; }
            if (pendingLoad >= 0) { LoadNow(pendingLoad); pendingLoad = -1; ProcessDestroys(); }
            touch = null; key = null;
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.Live).ToList();

        internal static void Later(Action a) => later.Add(a);

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay));

        internal static void Error(Exception e)
        {
            errors++;
            Console.WriteLine("Exception: " + (e is TargetInvocationException t ? t.InnerException : e));
        }

        static void Try(Action a) { try { a(); } catch (Exception e) { Error(e); } }

        /// <summary>Calls a message method (Awake, Start, Update, OnMouseDown, a name given to Invoke) if the script has one.</summary>
        internal static void Send(Component c, string name)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            // The returned value is dropped, so a Start or other message written as an IEnumerator
            // only creates an iterator that never runs. Unity runs such a Start as a coroutine.
            if (m != null) Try(() => m.Invoke(c, null));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        /// <summary>Awake once, then OnEnable on every activation.</summary>
        internal static void Wake(Component c)
        {
            if (c is not MonoBehaviour b) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void Activated(GameObject g, bool on)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                if (on) Wake(b); else if (b.enabled && b.awoken) Send(b, "OnDisable");
            foreach (var child in g.transform.children.ToArray()) if (child.gameObject.active) Activated(child.gameObject, on);
        }

        internal static void Destroy(Object o) => destroyQueue.Add(o);

        /// <summary>
        /// Destroyed objects and components only get their flag set and leave the lists. Unlike
        /// Unity, no OnDisable or OnDestroy is sent, either here or when LoadNow clears a scene.
        /// </summary>
        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject g) { g.transform.SetParent(null); Kill(g); }
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            }
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            objects.Remove(g);
            foreach (var child in g.transform.children) Kill(child.gameObject);
        }

        static void LoadNow(int index)
        {
            if (index < 0) return;
            foreach (var g in objects.Where(g => g.scene >= 0 && g.transform.parent is null).ToList()) Kill(g);
            scene = index;
            building = true;
            try { scenes[index].build(); } finally { building = false; }
            foreach (var g in objects.ToList())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) if (!b.awoken) Wake(b);
        }

        internal static void LoadLater(int index)
        {
            if (index < 0) Error(new ArgumentException("Scene couldn't be loaded because it has not been added to the build settings"));
            else pendingLoad = index;
        }

        internal static AsyncOperation LoadAsync(string name) => asyncLoad = new AsyncOperation { scene = IndexOf(name) };

        internal static bool Unload(string name)
        {
            int index = IndexOf(name);
            foreach (var g in objects.Where(g => g.scene == index && g.transform.parent is null)) Destroy(g);
            return index >= 0;
        }

        internal static string F(FormattableString s) => s.ToString(CultureInfo.InvariantCulture);
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy(original.name + "(Clone)", null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy) Engine.Activated(copy, true);
            return copy;
        }

        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? ((Component)target).gameObject;
            g.scene = -1;
            foreach (var t in g.GetComponentsInChildren<Transform>(true)) t.gameObject.scene = -1;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool active = true;
        internal int scene = Engine.scene;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!Engine.building && !destroyed && was != activeInHierarchy) Engine.Activated(this, value);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (!Engine.building && activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object first, then its children in order; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                found.AddRange(g.components.OfType<T>());
                foreach (var child in g.transform.children) Walk(child.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }

        /// <summary>
        /// Matches the whole name only, so unlike Unity, a path with slashes finds nothing.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>Instantiate's copy: this object, its components (field values copied) and its children.</summary>
        internal GameObject Copy(string copyName, Transform parent)
        {
            var copy = new GameObject(copyName, transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = tag, active = active };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (var c in components.Where(c => c is not Transform)) copy.Attach(c.Clone());
            foreach (var child in transform.children) child.gameObject.Copy(child.gameObject.name, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone()
        {
            var c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b) b.awoken = b.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // World position is the sum of the local positions up the parent chain. Unlike Unity,
            // parent rotation and scale are ignored, and rotation reads and writes only this
            // object's own angles.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Quaternion rotation { get => Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); set => eulerAngles = value.euler; }
        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Adds the angles directly, whereas Unity composes rotations in local space. The two agree
        /// for turns about z alone.
        /// </summary>
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;

        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform is null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag: unlike Unity, switching it sends neither OnEnable nor OnDisable.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal bool Live => !destroyed && enabled && awoken && gameObject.activeInHierarchy;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() => Engine.StopAll(this);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>A running coroutine: resumes next frame after null, after scaled seconds, or when what it yields has ended.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        object wait;
        double until;
        int frame;

        /// <summary>
        /// Anything other than a Coroutine or WaitForSeconds, an AsyncOperation included, resumes
        /// on the next frame. Unity holds an AsyncOperation until it is done.
        /// </summary>
        internal bool Ready => wait switch
        {
            Coroutine c => c.done,
            WaitForSeconds => Engine.time >= until,
            _ => Engine.frame > frame
        };

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Engine.Error(e); more = false; }
            if (!more || done) { done = true; return; }
            wait = routine.Current is IEnumerator nested ? owner.StartCoroutine(nested) : routine.Current;
            frame = Engine.frame;
            if (wait is WaitForSeconds w) until = Engine.time + w.seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public bool allowSceneActivation = true;
    }
}
