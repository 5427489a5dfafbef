// Stand-in for the Unity engine, not Unity: the math, physics, rendering and audio that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public Vector2 normalized => magnitude > 0 ? this / magnitude : this;
    public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
    public static Vector2 ClampMagnitude(Vector2 v, float maxLength) => v.magnitude > maxLength ? v.normalized * maxLength : v;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public override string ToString() => $"({x:0.##}, {y:0.##})";
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

/// <summary>Holds its Euler angles.</summary>
public record struct Quaternion(Vector3 eulerAngles)
{
    public static Quaternion identity => default;
    public static Quaternion Euler(float x, float y, float z) => new(new Vector3(x, y, z));
}

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color green => new(0, 1, 0);
    public static Color red => new(1, 0, 0);
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

public static class Mathf
{
    public const float PI = MathF.PI;
    public static float Log(float f) => MathF.Log(f);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public static class Random
{
    static readonly System.Random random = new();

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

    public static Vector3 onUnitSphere => OnSphere(Range(-1, 1), Range(0, 2 * MathF.PI));

    static Vector3 OnSphere(float z, float angle) => new(MathF.Sqrt(1 - z * z) * MathF.Cos(angle), MathF.Sqrt(1 - z * z) * MathF.Sin(angle), z);
}

/// <summary>Mass 1, no gravity and no turning.</summary>
public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public bool simulated = true;
    public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    /// <summary>
    /// Unity turns a relative force by the body's rotation, while this stub applies it in world
    /// axes.
    /// </summary>
    public void AddRelativeForce(Vector2 force) => AddForce(force);
}

/// <summary>A box of size centred on its object, on its object's layer.</summary>
public class Collider2D : Component
{
    public Vector2 size = new(1, 1);
    public bool isTrigger;

    /// <summary>How far point is from this box grown by margin; 0 inside.</summary>
    internal float Distance(Vector2 point, Vector2 margin = default)
    {
        Vector2 d = point - (Vector2)transform.position;
        return new Vector2(MathF.Max(0, MathF.Abs(d.x) - size.x / 2 - margin.x), MathF.Max(0, MathF.Abs(d.y) - size.y / 2 - margin.y)).magnitude;
    }
}

public static class Physics2D
{
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
        Host.Colliders().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(point) <= radius);
}

public class Sprite : Object { }

public class Material : Object
{
    readonly Dictionary<string, float> floats = new();
    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.GetValueOrDefault(name);
}

public class SpriteRenderer : Component
{
    Material m;
    public Sprite sprite;
    public bool enabled = true;
    /// <summary>Made on first use, as the engine does.</summary>
    public Material material => m ??= new();
}

/// <summary>Keeps bools as 1 or 0 and counts triggers.</summary>
public class Animator : Component
{
    Dictionary<string, int> p;
    public Dictionary<string, int> parameters => p ??= new();
    public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
    public bool GetBool(string name) => parameters.GetValueOrDefault(name) == 1;
    public void SetTrigger(string name) => parameters[name] = parameters.GetValueOrDefault(name) + 1;
}

public class ParticleSystem : Component { public int plays; public void Play() => plays++; }

public static class Gizmos
{
    public static Color color;
    public static readonly List<(Color color, Vector3 center, float radius)> spheres = new();
    public static void DrawWireSphere(Vector3 center, float radius) => spheres.Add((color, center, radius));
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    public bool loop, isPlaying;
    public float volume = 1, pitch = 1;
    public AudioMixerGroup outputAudioMixerGroup;
    public int plays;
    public void Play() => PlayOneShot(clip);
    /// <summary>
    /// The clip argument is ignored here and nothing is heard: the call only sets isPlaying and
    /// counts the play, while Unity plays the given clip.
    /// </summary>
    public void PlayOneShot(AudioClip clip) { isPlaying = true; plays++; }
    public void Stop() => isPlaying = false;
}
