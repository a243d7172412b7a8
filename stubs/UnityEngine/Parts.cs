// Plain stand-in for the Unity engine: bodies, colliders, meshes, texts and sound, with no physics
// simulation, no rendering and no real audio.
using System;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float mass = 1;

    // One step of force: no gravity and no motion follow.
    public void AddForce(Vector2 force) => velocity = new(velocity.x + force.x / mass * Time.fixedDeltaTime, velocity.y + force.y / mass * Time.fixedDeltaTime);
}

public class Collider2D : Component
{
    public Bounds bounds => new()
    {
        min = transform.position + transform.localScale * -0.5f,
        max = transform.position + transform.localScale * 0.5f,
    };
}

public class Collision2D
{
    public Collider2D collider;
    public ContactPoint2D[] contacts;
    public Vector2 relativeVelocity;
}

public struct ContactPoint2D
{
    public Vector2 normal, point;
    public Collider2D collider;
}

public class Material : Object
{
    public Color color = new(1, 1, 1);
}

public class Renderer : Component
{
    public Material material = new();

    internal override Component Copy(GameObject owner)
    {
        var copy = (Renderer)base.Copy(owner);
        copy.material = new() { color = material.color };
        return copy;
    }
}

public class MeshRenderer : Renderer { }

public class MeshFilter : Component
{
    public Mesh mesh;
}

public class Mesh : Object
{
    public Vector3[] vertices;
}

public class TextMesh : Component
{
    public string text = "";
}

public class AudioClip : Object { }

// The speaker: each sound is a line on standard output.
public class AudioSource : Component
{
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound " + clip.name);
}
