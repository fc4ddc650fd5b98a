// Stand-in for the Unity engine, not the engine: just enough of UnityEngine to run the game's
// scripts with no window. Engine.Frame runs one frame; nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
}

public struct Quaternion { public static Quaternion identity => default; }

public static class Random
{
    static readonly System.Random random = new System.Random();
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Mathf { public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max); }

public static class Time { public static float deltaTime, timeScale = 1; }

public static class Application { public static int targetFrameRate; }

public static class SleepTimeout { public const int NeverSleep = -1; }

public static class Screen { public static int sleepTimeout; }

public static class AudioListener { public static float volume = 1; }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

/// <summary>
/// Kept in memory for the life of the process.
/// </summary>
public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => ints[key] = value;
    public static void DeleteAll() => ints.Clear();
}

public class WaitForSeconds
{
    public readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Object
{
    /// <summary>
    /// A new active object with a copy of each component; fields that name other objects
    /// still name them.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject { tag = original.tag };
        foreach (var component in original.components)
            copy.components.Add(component.CopyTo(copy));
        copy.transform.position = position;
        return copy;
    }

    /// <summary>
    /// The object and its children go at the end of the frame, or at once between frames.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        if (Engine.framing)
            Engine.doomed.Add(obj);
        else
            Engine.Remove(obj);
    }

    public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() => Engine.Active().SelectMany(o => o.components).OfType<T>().ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component CopyTo(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();

    /// <summary>
    /// A new object is part of the loaded scene.
    /// </summary>
    public GameObject()
    {
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

/// <summary>
/// A child's position is its parent's plus its local position; rotation and scale don't carry.
/// </summary>
public class Transform : Component
{
    public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
    Transform parentTransform;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 position
    {
        get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
        set => localPosition = parentTransform == null ? value : value - parentTransform.position;
    }

    /// <summary>
    /// Keeps the world position.
    /// </summary>
    public Transform parent
    {
        get => parentTransform;
        set
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = world;
        }
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public void Rotate(Vector3 eulers) => localEulerAngles += eulers;
}

public class Rigidbody2D : Component
{
    public float mass = 1, gravityScale = 1;
    public Vector3 velocity;

    /// <summary>
    /// The force works for one 0.02 s physics step.
    /// </summary>
    public void AddForce(Vector3 force) => velocity += force * (0.02f / mass);
}

/// <summary>
/// A trigger box of this size around its object's position.
/// </summary>
public class Collider2D : Component { public Vector3 size = new Vector3(1, 1, 0); }

public class AudioSource : Component
{
    public bool isPlaying = true;
    public void Stop() => isPlaying = false;
}

/// <summary>
/// Plays the engine's part: builds the scenes registered by name and runs frames.
/// </summary>
public static class Engine
{
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
    internal static readonly List<GameObject> objects = new List<GameObject>(), doomed = new List<GameObject>();
    internal static readonly List<Action> later = new List<Action>();
    internal static string sceneToLoad;
    internal static bool framing;
    static readonly List<Routine> routines = new List<Routine>();
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public float wait;
    }

    /// <summary>
    /// Every object of the scene goes and the scene registered under the name is built. Loaded
    /// between frames, it is a new start of the app, with no plug-in answer pending.
    /// </summary>
    public static void Load(string name)
    {
        if (!framing)
            later.Clear();
        sceneToLoad = null;
        objects.ToList().ForEach(Remove);
        touching.Clear();
        Scenes[name]();
    }

    /// <summary>
    /// One frame of the given unscaled length.
    /// </summary>
    public static void Frame(float step)
    {
        framing = true;
        var active = Active();
        foreach (var behaviour in Behaviours(active).Where(b => !b.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        Time.deltaTime = step * Time.timeScale;
        foreach (var behaviour in Behaviours(active).Where(b => b.started))
            Send(behaviour, "Update");
        foreach (var routine in routines.ToList())
            if ((routine.wait -= Time.deltaTime) <= 0 && !Step(routine))
                routines.Remove(routine);
        var actions = later.ToList();
        later.Clear();
        actions.ForEach(Try);
        foreach (var body in Active().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
        {
            body.velocity += Vector3.down * (9.81f * body.gravityScale * Time.deltaTime);
            body.transform.position += body.velocity * Time.deltaTime;
        }
        Triggers();
        foreach (var obj in doomed.ToList())
            Remove(obj);
        doomed.Clear();
        if (sceneToLoad != null)
            Load(sceneToLoad);
        framing = false;
    }

    internal static List<GameObject> Active() => objects.Where(o => o.activeSelf).ToList();

    static IEnumerable<MonoBehaviour> Behaviours(List<GameObject> active) =>
        active.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
    {
        var routine = new Routine { owner = owner, steps = steps };
        if (Step(routine))
            routines.Add(routine);
    }

    /// <summary>
    /// Runs the routine up to its next yield; false once it has ended.
    /// </summary>
    static bool Step(Routine routine)
    {
        var more = false;
        Try(() => more = routine.steps.MoveNext());
        routine.wait = (routine.steps.Current as WaitForSeconds)?.seconds ?? 0;
        return more;
    }

    /// <summary>
    /// OnTriggerEnter2D on both sides when two boxes begin to overlap.
    /// </summary>
    static void Triggers()
    {
        var colliders = Active().Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                var apart = a.transform.position - b.transform.position;
                if (Math.Abs(apart.x) * 2 >= a.size.x + b.size.x || Math.Abs(apart.y) * 2 >= a.size.y + b.size.y)
                    continue;
                now.Add((a, b));
                if (touching.Contains((a, b)))
                    continue;
                foreach (var (self, other) in new[] { (a, b), (b, a) })
                    foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(behaviour, "OnTriggerEnter2D", other);
            }
        touching = now;
    }

    /// <summary>
    /// Takes the object and its children out, with OnDestroy; their routines end with them.
    /// </summary>
    internal static void Remove(GameObject obj)
    {
        if (!objects.Remove(obj))
            return;
        foreach (var behaviour in obj.components.OfType<MonoBehaviour>().Where(b => b.started))
            Send(behaviour, "OnDestroy");
        foreach (var child in obj.transform.children.ToList())
            Remove(child.gameObject);
        obj.transform.parent = null;
        routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
    }

    /// <summary>
    /// Calls a message by name, as the engine finds Start, Update and OnTriggerEnter2D.
    /// </summary>
    static void Send(MonoBehaviour behaviour, string message, params object[] args) =>
        Try(() => behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args));

    /// <summary>
    /// A script's exception is printed and the frame goes on.
    /// </summary>
    static void Try(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.InnerException ?? e);
        }
    }
}
