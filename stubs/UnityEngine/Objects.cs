// Plain stand-in for the Unity engine: objects, components and behaviours, with no rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name { get; set; }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
    {
        var source = original as GameObject ?? (original as Component).gameObject;
        // The copy keeps the source's name, where Unity's Instantiate appends "(Clone)".
        var copy = source.Copy();
        copy.transform.parent = parent;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return (T)(original is GameObject ? copy : (Object)copy.components[source.components.IndexOf(original as Component)]);
    }

    public static void DestroyImmediate(GameObject obj)
    {
        foreach (var child in obj.transform.children.ToArray()) DestroyImmediate(child.gameObject);
        obj.transform.parent = null;
        obj.components.Clear();
        obj.destroyed = true;
        // A destroyed object stays an ordinary reference here and never compares equal to null, as
        // Unity's destroyed objects do.
        Engine.Objects.Remove(obj);
    }
}

public class GameObject : Object
{
    internal List<Component> components = new();
    internal bool destroyed;
    public string tag = "Untagged";
    Transform mainTransform;
    // Like the engine's, the scene may be touched from the main thread only.
    public Transform transform
    {
        get => Environment.CurrentManagedThreadId == Engine.MainThread ? mainTransform : throw new InvalidOperationException("transform can only be called from the main thread");
        private set => mainTransform = value;
    }
    public bool activeSelf { get; private set; } = true;
    internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.Objects.Add(this);
    }

    /// <summary>
    /// Only the flag changes; no OnEnable or OnDisable is sent, as Unity would send.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    /// <summary>
    /// Interface types throw here, while Unity's GetComponent accepts them.
    /// </summary>
    public T GetComponent<T>() => typeof(Component).IsAssignableFrom(typeof(T)) ? components.OfType<T>().FirstOrDefault() : throw new ArgumentException(typeof(T).Name + " is not a component");
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    Component AddComponent(Type type)
    {
        foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
        var component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public void SendMessage(string methodName, object value = null)
    {
        // A missing receiver goes unnoticed here, while Unity's default logs an error.
        foreach (var behaviour in GetComponents<MonoBehaviour>()) Engine.Call(behaviour, methodName, value);
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    /// <summary>
    /// Any tag works here, where Unity throws for a tag not defined in its tag manager.
    /// </summary>
    public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

    internal GameObject Copy()
    {
        var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
        copy.components = components.Select(c => c.Copy(copy)).ToList();
        copy.transform = (Transform)copy.components[0];
        foreach (var child in transform.children) child.gameObject.Copy().transform.parent = copy.transform;
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

    internal virtual Component Copy(GameObject owner)
    {
        var copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Transform : Component
{
    internal List<Transform> children = new();
    Transform parentTransform;
    Vector3 localPosition;
    public Vector3 localScale = new(1, 1, 1);
    public Quaternion rotation;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    // Setting the parent keeps the local offset, so set the position after it.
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

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value + parent.position * -1;
    }

    internal override Component Copy(GameObject owner)
    {
        var copy = (Transform)base.Copy(owner);
        copy.children = new();
        copy.parentTransform = null;
        return copy;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public void Invoke(string methodName, float time) => Engine.Schedule(this, methodName, time, 0);
    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Schedule(this, methodName, time, repeatRate);
    public void CancelInvoke(string methodName) => Engine.Invokes.RemoveAll(i => i.behaviour == this && i.method == methodName);

    internal override Component Copy(GameObject owner)
    {
        var copy = (MonoBehaviour)base.Copy(owner);
        copy.started = false;
        return copy;
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent(Type type) : Attribute
{
    public readonly Type type = type;
}
