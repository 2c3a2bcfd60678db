// Stand-in for the Unity engine, which is not to be had here: only the members that src/ and
// example/ call. Nothing is drawn or heard; what a player would see and hear is logged instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Only a null reference converts to false in this stub, unlike Unity, where a destroyed object
    /// also does.
    /// </summary>
    public static implicit operator bool(Object o) => o != null;
}

public class Component : Object
{
    public GameObject gameObject;
    internal bool started;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // There is no hierarchy here, so the children are the object itself.
    public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();

    public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour { }

public class RequireComponent : Attribute
{
    /// <summary>
    /// The type is ignored in this stub, unlike Unity, which adds the required component along with
    /// this one.
    /// </summary>
    public RequireComponent(Type type) { }
}

public class GameObject : Object
{
    private static readonly List<GameObject> scene = new List<GameObject>();
    private readonly List<Component> components = new List<Component>();
    private bool awoken;

    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        // No Awake or OnEnable is called here, unlike Unity, which calls them at once on an active
        // object.
        var component = new T { gameObject = this, name = name };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public static GameObject Find(string name) => scene.Find(o => o.activeSelf && o.name == name);

    public void SetActive(bool value)
    {
        if (activeSelf == value) return;
        activeSelf = value;
        // An object hidden before it was ever shown was never seen.
        if (value || awoken) Debug.Log((value ? "shows " : "hides ") + name);
        // Hiding calls no OnDisable in this stub, unlike Unity.
        if (value) Enable();
    }

    public void SendMessage(string methodName, object value = null)
    {
        // A missing method is passed over silently here, unlike Unity, which logs an error by
        // default.
        foreach (var c in components.ToArray()) Call(c, methodName, value == null ? null : new[] { value });
    }

    // Forgets the scene built before, as loading another scene does.
    public static void Unload() => scene.Clear();

    // One frame: Awake and OnEnable where an object is active the first time, then Start and Update.
    public static void Frame(float deltaTime)
    {
        Time.deltaTime = deltaTime;
        foreach (var o in scene.ToArray()) if (o.activeSelf && !o.awoken) o.Enable();
        foreach (var start in new[] { true, false })
            foreach (var o in scene.ToArray())
                foreach (var c in o.components.ToArray())
                    if (o.activeSelf && Live(c) && c.started != start)
                    {
                        c.started = true;
                        Call(c, start ? "Start" : "Update");
                    }
    }

    private void Enable()
    {
        if (!awoken)
        {
            awoken = true;
            foreach (var c in components.ToArray()) Call(c, "Awake");
        }
        foreach (var c in components.ToArray()) if (Live(c)) Call(c, "OnEnable");
    }

    private static bool Live(Component c) => !(c is Behaviour b) || b.enabled;

    private static void Call(Component c, string name, object[] args = null)
    {
        try
        {
            c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
        }
    }
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public bool mute;

    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
        Say("plays", clip, loop);
    }

    public void Stop()
    {
        isPlaying = false;
        Say("stops", clip, loop);
    }

    public void PlayOneShot(AudioClip clip) => Say("plays", clip, false);

    private void Say(string what, AudioClip clip, bool looping) =>
        Debug.Log($"{gameObject.name} {what} {clip?.name}{(looping ? " (loop)" : "")}{(mute ? " (muted)" : "")}");
}

// Draws nothing but counts its particles, emitted at a fixed rate from Play until duration or Stop.
public class ParticleSystem : Component
{
    private const float Rate = 10;
    public float duration = 5;
    public float startLifetime = 5;
    private readonly List<float> ages = new List<float>();
    private bool emitting;
    private float time;
    private int emitted;

    public bool isPlaying => emitting || ages.Count > 0;
    public int particleCount => ages.Count;

    public void Play()
    {
        emitting = true;
        time = emitted = 0;
    }

    public void Stop()
    {
        if (emitting) Debug.Log(name + " stops emitting");
        emitting = false;
    }

    // Plays on awake, and anew each time its object is shown.
    private void OnEnable()
    {
        ages.Clear();
        Play();
    }

    private void Update()
    {
        for (int i = 0; i < ages.Count; i++) ages[i] += Time.deltaTime;
        ages.RemoveAll(age => age >= startLifetime);
        if (!emitting) return;
        time = Math.Min(time + Time.deltaTime, duration);
        for (; emitted <= time * Rate; emitted++) ages.Add(0);
        if (time >= duration) Stop();
    }
}

public static class Resources
{
    /// <summary>
    /// Every file becomes an AudioClip in this stub, and a missing folder throws, whereas Unity
    /// loads each asset as its own type and returns an empty array.
    /// </summary>
    public static Object[] LoadAll(string path) =>
        Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path))
            .Select(f => new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
}

public static class Time
{
    public static float deltaTime;
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Random { }

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogError(object message) => Console.WriteLine("error: " + message);
}
