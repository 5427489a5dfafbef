// Stand-in for the Unity engine, not Unity: the core that src/ calls, and Host, the host's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>Base of every engine object; false in an if once destroyed.</summary>
public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    public static void Destroy(Object o)
    {
        // Here destruction takes effect at once and leaves child objects in the scene. Unity
        // destroys the object at the end of the frame and takes its children with it.
        o.destroyed = true;
        if (o is GameObject g)
        {
            Host.objects.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
        }
    }

    /// <summary>Fields that point at the original's parts point at the copy's.</summary>
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        // Only the object's own components are copied here, not its children as Unity does. A
        // field pointing at a child still points at the original child.
        GameObject g = original as GameObject ?? (original as Component).gameObject;
        var copy = new GameObject(g.name + "(Clone)") { tag = g.tag, layer = g.layer, activeSelf = g.activeSelf };
        var map = new Dictionary<Object, Object> { [g] = copy, [g.transform] = copy.transform };
        foreach (Component c in g.components.Skip(1)) copy.components.Add((Component)(map[c] = (Component)c.MemberwiseClone()));
        foreach (Component c in map.Values.OfType<Component>())
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object to)) f.SetValue(c, to);
        copy.transform.localScale = g.transform.localScale;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        Host.Wake();
        return (T)map[original];
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Host.objects.Add(this);
    }

    public bool activeSelf { get; internal set; } = true;
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.tag == tag && g.activeSelf);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

/// <summary>Position is relative to the parent and scaled by its scale.</summary>
public class Transform : Component
{
    /// <summary>
    /// Setting parent here keeps localPosition, so the world position jumps, whereas Unity keeps
    /// the world position. Parent rotation is also ignored here, unlike Unity.
    /// </summary>
    public Transform parent;
    public Vector3 localPosition, localScale = new(1, 1, 1);
    public Quaternion rotation;

    public Vector3 position
    {
        get => parent ? parent.position + Vector3.Scale(localPosition, parent.localScale) : localPosition;
        set => localPosition = parent ? Vector3.Scale(value - parent.position, new(1 / parent.localScale.x, 1 / parent.localScale.y, 1)) : value;
    }
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => Host.Resume(this, routine);

    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

/// <summary>The scene's objects, and frames that send the messages in the engine's order.</summary>
public static class Host
{
    public static readonly List<GameObject> objects = new();
    static readonly HashSet<MonoBehaviour> awake = new(), started = new();
    static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> routines = new();

    public static void Reset()
    {
        objects.Clear(); awake.Clear(); started.Clear(); routines.Clear(); Debug.warnings.Clear(); Gizmos.spheres.Clear();
        Time.time = 0;
    }

    /// <summary>Takes g out of the scene, to be copied by Instantiate.</summary>
    public static void Prefab(GameObject g) => objects.Remove(g);

    internal static List<T> Live<T>() => objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<T>()).ToList();

    internal static List<Collider2D> Colliders() => Live<Collider2D>().Where(c => c.GetComponent<Rigidbody2D>()?.simulated != false).ToList();

    internal static void Wake() => Live<MonoBehaviour>().ForEach(b => { if (awake.Add(b)) b.Send("Awake"); });

    static void Send(string message) => Live<MonoBehaviour>().ForEach(b => { if (b) b.Send(message); });

    static void Touch(Collider2D a, Collider2D b) => a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => { if (m && b) m.Send("OnTriggerStay2D", b); });

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext()) routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
    }

    public static void Frame()
    {
        Time.time += Time.deltaTime = 0.02f;
        Wake();
        Live<MonoBehaviour>().ForEach(b => { if (started.Add(b)) b.Send("Start"); });
        Send("FixedUpdate");
        foreach (Rigidbody2D rb in Live<Rigidbody2D>()) if (rb.simulated) rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
        List<Collider2D> cs = Colliders();
        // Here any trigger pair touches even with no Rigidbody2D on either side, although Unity
        // requires one. Only OnTriggerStay2D is sent, every frame, with no OnTriggerEnter2D.
        for (int i = 0; i < cs.Count; i++)
            for (int j = i + 1; j < cs.Count; j++)
                if ((cs[i].isTrigger || cs[j].isTrigger) && cs[i] && cs[j] && cs[i].Distance(cs[j].transform.position, cs[j].size / 2) == 0) { Touch(cs[i], cs[j]); Touch(cs[j], cs[i]); }
        Send("Update");
        foreach (var r in routines.Where(r => r.wake <= Time.time + 1e-4f).ToList())
        {
            routines.Remove(r);
            if (r.owner) Resume(r.owner, r.routine);
        }
    }

    public static void Run(float seconds, Action afterEach = null)
    {
        for (float t = 0.02f; t < seconds + 1e-4f; t += 0.02f)
        {
            Frame();
            afterEach?.Invoke();
        }
    }

    /// <summary>The editor's gizmo pass.</summary>
    public static void DrawGizmos(GameObject selected)
    {
        Send("OnDrawGizmos");
        selected.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Send("OnDrawGizmosSelected"));
    }
}

public static class Time { public static float deltaTime, time; }

public static class Debug
{
    public static readonly List<string> warnings = new();

    public static void LogWarning(object message)
    {
        warnings.Add($"{message}");
        Console.WriteLine($"Warning: {message}");
    }
}

public class WaitForSeconds(float seconds) { internal readonly float seconds = seconds; }

/// <summary>No time scale here, so real time is frame time.</summary>
public class WaitForSecondsRealtime(float time) : WaitForSeconds(time);

public class RangeAttribute(float min, float max) : Attribute { public readonly float min = min, max = max; }

public class ExecuteAlways : Attribute { }

public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
