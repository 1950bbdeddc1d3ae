// Stand-in for the Unity engine (see README): vectors, turns, time and random numbers.
using System;

namespace UnityEngine {

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
}

/// <summary>A turn about the vertical axis only: the game is played on the XZ plane.</summary>
public struct Quaternion {
    internal float yaw;
}

public enum Space { World, Self }

public static class Mathf {
    public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    public static float Abs(float f) { return Math.Abs(f); }
}

public static class Random {
    // Seeded, so that a run given the same keys plays the same way.
    static readonly System.Random source = new System.Random(1);
    public static float value { get { return (float)source.NextDouble(); } }
}

public static class Time {
    /// <summary>Fixed: 50 frames a second of game time.</summary>
    public const float deltaTime = 0.02f;
    /// <summary>Game time since the start, in seconds.</summary>
    public static float time { get { return Engine.frames * deltaTime; } }
}

public class WaitForSeconds {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
}
