// Plain stand-in for the Unity engine: the value types, time, input and quitting.
using System.Globalization;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static Vector2 up => new(0, 1);
    public static Vector2 operator *(Vector2 v, float d) => new(v.x * d, v.y * d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public Vector3(float x, float y) : this(x, y, 0) { }
    public static Vector3 left => new(-1, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 v, float d) => new(v.x * d, v.y * d, v.z * d);
}

public struct Quaternion { }

public struct Color(float r, float g, float b, float a)
{
    public float r = r, g = g, b = b, a = a;
    public Color(float r, float g, float b) : this(r, g, b, 1) { }
}

public struct Rect(float x, float y, float width, float height)
{
    public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
}

public struct Bounds
{
    public Vector3 min, max;
}

public static class Random
{
    static readonly System.Random source = new();
    /// <summary>
    /// Never returns maxInclusive exactly, since NextDouble stays below 1; Unity's float Range can
    /// return it.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)source.NextDouble() * (maxInclusive - minInclusive);
}

public static class Time
{
    public static float timeScale = 1;
    public static float time { get; internal set; }
    public static float deltaTime => Engine.FrameSeconds * timeScale;
    public static float fixedDeltaTime => Engine.FrameSeconds;
}

public static class Input
{
    /// <summary>
    /// Any name works here, while Unity throws for a button not set up in its input manager.
    /// </summary>
    public static bool GetButtonDown(string buttonName) => Engine.Downs.Contains(buttonName);
    public static bool GetButtonUp(string buttonName) => Engine.Ups.Contains(buttonName);
}

public static class Application
{
    public static void Quit() => Engine.QuitRequested = true;
}

public static class GUI
{
    public static bool Button(Rect position, string text) => Engine.PendingClick is Vector2 click && position.Contains(click);
}
