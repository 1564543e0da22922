// Stand-in for the Unity engine, which cannot be had here: only the members the game's scripts call, and Engine, which
// the example host drives (scene builders, frame step, taps and clicks). Not a renderer: whatever a player would see or
// hear happen prints one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const double step = 1.0 / 16;
        public static double time;
        public static int width, height;
        static Action[] scenes;
        internal static int? sceneToLoad;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly HashSet<Component> started = new HashSet<Component>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double resume)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Clears the world and loads scene 0; builders[i] builds scene i.</summary>
        public static void Start(int screenWidth, int screenHeight, params Action[] builders)
        {
            (width, height, scenes, time, sceneToLoad) = (screenWidth, screenHeight, builders, 0, null);
            scene.Clear();
            coroutines.Clear();
            started.Clear();
            EventSystem.current.currentSelectedGameObject = null;
            Load(0);
        }

        /// <summary>Takes root and its children out of the scene, to serve as a prefab.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject go in root.Tree())
                scene.Remove(go);
            return root;
        }

        /// <summary>The mouse button goes down for the next frame at a screen point; the pointer is on no UI.</summary>
        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.down = true;
            EventSystem.current.currentSelectedGameObject = null;
        }

        public static void Click(GameObject button)
        {
            EventSystem.current.currentSelectedGameObject = button;
            button.GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>
        /// In this stub, Update is called on every component of an active object, enabled or not.
        /// Unity skips Update on a disabled behaviour.
        /// </summary>
        public static void Frame()
        {
            time += step;
            StartAll();
            foreach (GameObject go in scene.ToList())
                foreach (Component c in go.components.ToList())
                    if (go && go.activeInHierarchy)
                        Call(c, "Update");
            // Here a coroutine goes on while its object is inactive. Unity stops the coroutines of
            // an object that is deactivated.
            foreach (var co in coroutines.ToList())
                if (time >= co.resume)
                {
                    coroutines.Remove(co);
                    Run(co.owner, co.routine);
                }
            Input.down = false;
            if (sceneToLoad is int i)
            {
                sceneToLoad = null;
                Load(i);
            }
        }

        static void Load(int i)
        {
            foreach (GameObject go in scene.ToList())
                if (go && !go.Root.kept)
                    Object.Destroy(go);
            int before = scene.Count;
            scenes[i]();
            Console.WriteLine("scene " + i + " loaded");
            Awake(scene.Skip(before).ToList());
            StartAll();
        }

        static void StartAll()
        {
            for (int i = 0; i < scene.Count; i++)
                foreach (Component c in scene[i].components.ToList())
                    if (scene[i].activeInHierarchy && started.Add(c))
                        Call(c, "Start");
        }

        /// <summary>
        /// Awake runs here on each new object, active or not. Unity calls Awake on an object that
        /// starts inactive only once it is activated.
        /// </summary>
        internal static void Awake(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
                foreach (Component c in go.components.ToList())
                    if (go)
                        Call(c, "Awake");
        }

        static void Call(Component c, string method) => c.GetType().GetMethod(method, Any, Type.EmptyTypes)?.Invoke(c, null);

        internal static void StartCoroutine(MonoBehaviour owner, string method) =>
            Run(owner, (IEnumerator)owner.GetType().GetMethod(method, Any).Invoke(owner, null));

        static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner && routine.MoveNext())
                coroutines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        /// <summary>Copies a hierarchy as Unity's serialization does: public values copied, lists as new lists,
        /// references into the copied hierarchy pointed at the copies, other references kept.</summary>
        internal static GameObject Copy(GameObject original, Transform parent, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            foreach (var pair in map)
                if (pair.Key is Component from)
                    foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        object value = f.GetValue(from);
                        if (value is IList list)
                        {
                            var newList = (IList)Activator.CreateInstance(f.FieldType);
                            foreach (object item in list)
                                newList.Add(Map(item, map));
                            value = newList;
                        }
                        else if (value != null && !(value is Object) && !(value is string) && !f.FieldType.IsValueType)
                            continue;
                        f.SetValue(pair.Value, Map(value, map));
                    }
            copy.transform.parent = parent;
            copy.transform.position = position;
            Awake(map.Values.OfType<GameObject>().ToList());
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        static object Map(object value, Dictionary<Object, Object> map) =>
            value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
    }

    public class Object
    {
        public string name;

        internal virtual bool Dead => false;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.Dead;

        public static bool operator ==(Object a, Object b) => (!a && !b) || ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original) =>
            Engine.Copy(original, null, original.transform.position);

        public static GameObject Instantiate(GameObject original, Transform parent) =>
            Engine.Copy(original, parent, parent.position + original.transform.position);

        /// <summary>
        /// This stub ignores the rotation argument, while Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) =>
            Engine.Copy(original, null, position);

        /// <summary>
        /// Destruction is immediate in this stub: the objects leave the scene and test as false at
        /// once. Unity delays destruction until after the current Update loop. This stub also takes
        /// only a GameObject, while Unity's Destroy accepts any Object.
        /// </summary>
        public static void Destroy(GameObject go)
        {
            foreach (GameObject part in go.Tree())
            {
                part.destroyed = true;
                Engine.scene.Remove(part);
            }
            go.transform.parent = null;
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool destroyed, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (Type type in components)
                AddComponent(type);
            Engine.scene.Add(this);
        }

        internal override bool Dead => destroyed;

        public Transform transform => (Transform)components[0];

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this).ToList();

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Console.WriteLine(name + (value ? " shown" : " hidden"));
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This stub also searches inactive children. Unity's GetComponentInChildren without
        /// includeInactive returns only components on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() => Tree().SelectMany(go => go.components).OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.scene.Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;

        internal override bool Dead => owner.destroyed;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public string tag => owner.tag;

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName);
    }

    public class Transform : Component
    {
        /// <summary>
        /// In this stub, position is a plain world value that is not recomputed when the parent
        /// moves or changes. In Unity, a child moves with its parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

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
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Any active Camera is returned here. Unity's Camera.main returns only an enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();

        public float aspect => (float)Engine.width / Engine.height;

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
            (p.x / Engine.width * 2 - 1) * orthographicSize * aspect, (p.y / Engine.height * 2 - 1) * orthographicSize, p.z);
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Sprite : Object
    {
    }

    /// <summary>A box of its size around its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        /// <summary>Only the point itself is tested; the collider nearest the camera (lowest z) wins.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
        {
            collider = Object.FindObjectsOfType(typeof(Collider2D)).Cast<Collider2D>()
                .Where(c => c.enabled && Math.Abs(origin.x - c.transform.position.x) <= c.size.x / 2 && Math.Abs(origin.y - c.transform.position.y) <= c.size.y / 2)
                .OrderBy(c => c.transform.position.z).FirstOrDefault()
        };
    }

    public class Animation : Behaviour
    {
        public void Play() => Console.WriteLine(gameObject.name + " animation plays");

        public void Play(string clip) => Console.WriteLine(gameObject.name + " animation " + clip);
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        public void Play() => Console.WriteLine(gameObject.name + " sound plays (pitch " + pitch.ToString("0.##") + ")");
    }

    public static class AudioListener
    {
        static float level = 1;

        public static float volume
        {
            get => level;
            set { level = value; Console.WriteLine("volume " + value); }
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public bool playOnAwake;
        double end = double.MinValue;

        void Awake()
        {
            if (playOnAwake)
                Play();
        }

        public void Play()
        {
            end = Engine.time + duration;
            Console.WriteLine(gameObject.name + " particles play");
        }

        public bool IsAlive() => Engine.time < end;
    }

    public class TextMesh : Component
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down;

        public static bool GetMouseButtonDown(int button) => down && button == 0;
    }

    /// <summary>In memory, for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url) => Console.WriteLine("open URL \"" + url + "\"");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Stands in for the game's Android activity, which shows the AdMob ads: a call prints.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) => this.className = className;

        public void CallStatic(string methodName, params object[] args) => Console.WriteLine(className + "." + methodName);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static Vector2 zero => new Vector2(0, 0);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        public GameObject currentSelectedGameObject;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();

            public void AddListener(Action call) => calls.Add(call);

            public void Invoke() => calls.ForEach(call => call());
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
