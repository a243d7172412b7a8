// Plain stand-in for the Unity engine: the host's side, a small player loop. The host builds the
// scene, runs frames, and hands on buttons, clicks and the messages of physics and audio.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public const float FrameSeconds = 0.02f;
    public static readonly List<GameObject> Objects = new();
    public static bool QuitRequested { get; internal set; }
    internal static readonly List<Scheduled> Invokes = new();
    internal static readonly HashSet<string> Downs = new(), Ups = new();
    internal static Vector2? PendingClick;
    internal static int MainThread;

    internal class Scheduled
    {
        public MonoBehaviour behaviour;
        public string method;
        public float time, rate;
    }

    public static void Reset()
    {
        Objects.Clear();
        Invokes.Clear();
        Downs.Clear();
        Ups.Clear();
        PendingClick = null;
        Time.time = 0;
        Time.timeScale = 1;
        QuitRequested = false;
        MainThread = System.Environment.CurrentManagedThreadId;
    }

    public static void Press(string button) => Downs.Add(button);
    public static void Release(string button) => Ups.Add(button);
    public static void Click(float x, float y) => PendingClick = new(x, y);

    public static void Frame()
    {
        foreach (var behaviour in Behaviours(false)) StartOnce(behaviour);
        // FixedUpdate runs exactly once per frame unless timeScale is zero, and OnGUI runs once
        // below. Unity instead runs FixedUpdate as many times as fixed steps fit the scaled time
        // passed, and can call OnGUI several times a frame, once per GUI event.
        if (Time.timeScale != 0)
            foreach (var behaviour in Behaviours(true)) Call(behaviour, "FixedUpdate");
        foreach (var behaviour in Behaviours(true)) Call(behaviour, "Update");
        Time.time += Time.deltaTime;
        // Due within float rounding of the frame's end.
        foreach (var due in Invokes.Where(i => i.time <= Time.time + 1e-4f).ToArray())
        {
            if (!Invokes.Contains(due)) continue;
            if (due.rate > 0) due.time += due.rate;
            else Invokes.Remove(due);
            if (!due.behaviour.gameObject.destroyed) Call(due.behaviour, due.method);
        }
        foreach (var behaviour in Behaviours(true)) Call(behaviour, "OnGUI");
        PendingClick = null;
        Downs.Clear();
        Ups.Clear();
    }

    // Unity starts behaviours before physics and audio reach them.
    public static void Send(GameObject target, string method, params object[] args)
    {
        foreach (var behaviour in target.GetComponents<MonoBehaviour>())
        {
            if (!behaviour.started) StartOnce(behaviour);
            Call(behaviour, method, args);
        }
    }

    // A snapshot of the objects, each behaviour checked again just before it is called.
    static IEnumerable<MonoBehaviour> Behaviours(bool started) => Objects.ToArray()
        .SelectMany(o => o.GetComponents<MonoBehaviour>())
        .Where(b => b.started == started && b.enabled && b.gameObject.activeInHierarchy);

    static void StartOnce(MonoBehaviour behaviour)
    {
        behaviour.started = true;
        Call(behaviour, "Start");
    }

    internal static void Schedule(MonoBehaviour behaviour, string method, float delay, float rate) =>
        Invokes.Add(new() { behaviour = behaviour, method = method, time = Time.time + delay, rate = rate });

    internal static void Call(MonoBehaviour behaviour, string method, params object[] args)
    {
        var found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        found?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : args, null);
    }
}
