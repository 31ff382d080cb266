// Stand-in for the Unity engine that hosts the game's scripts; not the engine itself. It holds the
// members the scripts call, plus the hooks a host needs to play them (Engine: build list, scene
// builder, frame step, message sending). There is no renderer, physics or input: the host does that.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        internal virtual bool alive => !destroyed;

        // A destroyed object equals null and is false, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.alive, bNull = b is null || !b.alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && o.alive;
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies a GameObject with its children and components, active, named "(Clone)"; fields
        /// that pointed into the original point into the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // Only a GameObject is taken here, and any other Object fails this cast; Unity also
            // clones a component with its object and returns the copied component.
            var copy = Copy((GameObject)original, null, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in map.Values.OfType<Component>())
            {
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields that hold an Object directly are pointed into the copy;
                        // Objects inside arrays or lists keep pointing at the original, where
                        // Unity maps those too.
                        if (field.GetValue(component) is Object target && map.TryGetValue(target, out var mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            // The copy is always switched on, even from an inactive original; Unity gives the
            // clone the original's own active state.
            copy.SetActive(true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent is null ? original.name + "(Clone)" : original.name) { tag = original.tag };
            copy.active = parent is not null && original.active;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.parent = parent;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies every field, unserialized ones too, and leaves arrays and
                // lists shared with the original; Unity copies only serialized fields, into arrays
                // of the clone's own.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>Destroys a GameObject with its children, after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Any Object but a GameObject is ignored here, where Unity removes a component from
            // its object; with no delay the object goes at once, while Unity waits until the end
            // of the frame.
            if (t > 0)
            {
                Engine.Run(null, Engine.After(t, () => Destroy(obj)), true);
            }
            else if (obj && obj is GameObject gameObject)
            {
                gameObject.transform.parent = null;
                Kill(gameObject);
            }
        }

        static void Kill(GameObject gameObject)
        {
            gameObject.destroyed = true;
            Engine.objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
            {
                Kill(child.gameObject);
            }
        }

        public static void DestroyObject(Object obj) => Destroy(obj);
    }

    public class GameObject : Object
    {
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Switching on wakes the scripts that have not woken yet; switching off ends the
        /// coroutines of the scripts it hides.
        /// </summary>
        public void SetActive(bool value)
        {
            // Only Awake runs here; neither OnEnable nor OnDisable is called, as Unity calls them
            // on switching on and off.
            active = value;
            if (value)
            {
                Engine.Wake(this);
            }
            else
            {
                Engine.routines.RemoveAll(r => !r.keep && !r.owner.gameObject.activeInHierarchy);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        /// <summary>
        /// The name is matched whole; Unity also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Neither lookup checks a list of defined tags, so an unknown tag finds nothing here,
        /// where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool alive => !gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Holds a world position and rotation; a parent only groups its children.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Moving an object leaves its children where they are, unlike Unity, where children move
        /// with their parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public int childCount => children.Count;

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

        public void LookAt(Transform target)
        {
            var direction = target.position - position;
            if (direction.magnitude > 0)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public void DetachChildren()
        {
            foreach (var child in children.ToArray())
            {
                child.parent = null;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A sprite is made here with new and a name; Unity makes sprites only through Sprite.Create or
    /// as assets.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// This starts even on an inactive object, runs the first step at once and returns nothing;
        /// Unity refuses an inactive object and returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine, false);

        /// <summary>Calls the named method, private ones too, after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) =>
            Engine.Run(this, Engine.After(time, () => Engine.Call(this, methodName)), true);

        public static void print(object message) => Debug.Log(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>From min up to but not including max; min when max is not above it.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        // There is no renderer to draw on.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held in memory for this run only, so each run starts with none saved; Unity
        /// keeps them on the device between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        // Writes what it saves, as there is no device storage to look into.
        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            Console.WriteLine("PlayerPrefs." + key + " = " + value);
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);

        // There is no browser to open.
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit: the game quits");
            Engine.quit = true;
        }
    }

    /// <summary>
    /// The engine's loop, for the host: scenes are built by buildScene from the build list, and each
    /// Step is one frame.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double resumeAt;
            public int frame;
            public bool keep;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        public static string[] scenes = new string[0];
        public static Action<string> buildScene;
        public static bool quit;
        internal static string pendingScene;
        static double now;
        static int frame;

        /// <summary>
        /// One frame: Start and Update, then due coroutines, Invokes and Destroys, then LateUpdate,
        /// then a scene load that was asked for. True when a scene was loaded.
        /// </summary>
        public static bool Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            foreach (var behaviour in Behaviours())
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, "Update");
                }
            }
            foreach (var routine in routines.ToArray())
            {
                if (routine.owner is not null && !routine.owner)
                {
                    routines.Remove(routine);
                }
                else if (routines.Contains(routine) && frame > routine.frame && now >= routine.resumeAt)
                {
                    Advance(routine);
                }
            }
            foreach (var behaviour in Behaviours())
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "LateUpdate");
                }
            }
            return LoadPending();
        }

        static MonoBehaviour[] Behaviours() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        /// <summary>Destroys every object and builds the scene asked for. True when one was.</summary>
        public static bool LoadPending()
        {
            var scene = pendingScene;
            if (scene == null)
            {
                return false;
            }
            pendingScene = null;
            foreach (var gameObject in objects)
            {
                gameObject.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            Application.loadedLevel = Array.IndexOf(scenes, scene);
            Console.WriteLine("Scene loaded: " + scene);
            buildScene(scene);
            return true;
        }

        /// <summary>Calls the method on every script of the object that has it with that many parameters.</summary>
        public static bool Send(GameObject gameObject, string method, params object[] args)
        {
            var found = false;
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                found |= Call(behaviour, method, args);
            }
            return found;
        }

        internal static bool Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            var info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info == null || info.GetParameters().Length != args.Length)
            {
                return false;
            }
            try
            {
                info.Invoke(behaviour, args);
            }
            catch (Exception e)
            {
                Report(e.InnerException ?? e);
            }
            return true;
        }

        // The engine logs a script's exception and goes on with the frame.
        static void Report(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);

        internal static void Wake(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (var child in gameObject.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps, bool keep)
        {
            var routine = new Routine { owner = owner, steps = steps, keep = keep };
            routines.Add(routine);
            Advance(routine);
        }

        internal static IEnumerator After(float seconds, Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        static void Advance(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
            }
            catch (Exception e)
            {
                Report(e);
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.resumeAt = now + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load takes effect after the current frame or click.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = Engine.scenes[sceneBuildIndex];
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount { get; set; } = 1f;
        public Sprite sprite { get; set; }
    }

    /// <summary>
    /// There is no onClick here, unlike Unity's Button.
    /// </summary>
    public class Button : Component
    {
    }

    /// <summary>
    /// There is no text property here, unlike Unity's Text.
    /// </summary>
    public class Text : Component
    {
    }
}
