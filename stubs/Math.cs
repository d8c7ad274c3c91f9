// Stands in for the Unity engine's maths: vectors, rotations and colours, as the game's scripts
// use them (left-handed, y up, z forward, angles in degrees).
using System;

namespace UnityEngine;

public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 right { get { return new Vector3(1, 0, 0); } }
    public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

    /// <summary>
    /// Any index other than 0 or 1 gives z here, unlike Unity, which throws
    /// IndexOutOfRangeException outside 0 to 2.
    /// </summary>
    public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
        Vector3 step = target - current;
        float distance = step.magnitude;
        return distance <= maxDistanceDelta ? target : current + step * (maxDistanceDelta / distance);
    }

    public override string ToString() { return FormattableString.Invariant($"({x:F1}, {y:F1}, {z:F1})"); }
}

public struct Quaternion {
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
        double half = angle * Math.PI / 360;
        Vector3 a = axis * (float)(Math.Sin(half) / axis.magnitude);
        return new Quaternion(a.x, a.y, a.z, (float)Math.Cos(half));
    }

    // The engine's order: z first, then x, then y.
    public static Quaternion Euler(Vector3 euler) { return AngleAxis(euler.y, Vector3.up) * AngleAxis(euler.x, Vector3.right) * AngleAxis(euler.z, Vector3.forward); }

    public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
        t = Mathf.Clamp(t, 0, 1);
        float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        if (dot < 0) {
            b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            dot = -dot;
        }
        double theta = Math.Acos(Math.Min(dot, 1)), sin = Math.Sin(theta);
        float wa = sin < 1e-6 ? 1 - t : (float)(Math.Sin((1 - t) * theta) / sin);
        float wb = sin < 1e-6 ? t : (float)(Math.Sin(t * theta) / sin);
        return new Quaternion(wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
        return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = Cross(u, v) * 2;
        return v + t * q.w + Cross(u, t);
    }

    static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

    static float Degrees(double radians) { return (float)(Math.Round(radians * 180 / Math.PI + 360, 4) % 360); }

    public Vector3 eulerAngles {
        get {
            return new Vector3(Degrees(Math.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))), Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))), Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));
        }
        set { this = Euler(value); }
    }
}

public static class Mathf {
    public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
}

public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color red { get { return new Color(1, 0, 0); } }
    public static Color white { get { return new Color(1, 1, 1); } }
    public static Color black { get { return new Color(0, 0, 0); } }
}
