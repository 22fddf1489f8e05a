// Stand-in for Unity's Quaternion (UnityEngine): a rotation; Euler angles use Unity's Z, X, Y order.
using System;

namespace UnityEngine;

/// <summary>A rotation as a unit quaternion.</summary>
[Serializable]
public struct Quaternion
{
    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

    static Quaternion Axis(float degrees, int axis)
    {
        float s = (float)Math.Sin(degrees * Math.PI / 360.0), c = (float)Math.Cos(degrees * Math.PI / 360.0);
        return new Quaternion(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f, c);
    }

    public static Quaternion Euler(float x, float y, float z) => Axis(y, 1) * Axis(x, 0) * Axis(z, 2);

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

    // From the rotation matrix R = Ry * Rx * Rz; each angle in 0..360.
    public Vector3 eulerAngles
    {
        get
        {
            double ex = Math.Asin(Math.Clamp(-2.0 * (y * z - w * x), -1.0, 1.0));
            double ey = Math.Atan2(2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
            double ez = Math.Atan2(2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
            return new Vector3(Deg(ex), Deg(ey), Deg(ez));
        }
    }

    /// <summary>
    /// Rounds each angle to four decimals, so 89.99999 degrees reads 90; Unity's eulerAngles
    /// applies no such rounding.
    /// </summary>
    static float Deg(double rad) => (float)((Math.Round(rad * 180.0 / Math.PI, 4) + 360.0) % 360.0);

    public static Quaternion operator *(Quaternion a, Quaternion b)
    {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public override bool Equals(object other) => other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w;
    public override int GetHashCode() => HashCode.Combine(x, y, z, w);
}
