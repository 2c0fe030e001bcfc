using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Geometry;

/// <summary>
/// The value of an animation at a time: translation and scale are interpolated linearly between the keys
/// around the time, rotation by slerp; before the first key and after the last the nearest key holds.
/// Each is null when the animation has no keys of that kind.
/// </summary>
public partial class Animation
{
    public Vector3D GetTranslation(double time) => GetVector(Keys.OfType<AnimationKeyTranslation>(), time);

    public Vector3D GetScale(double time) => GetVector(Keys.OfType<AnimationKeyScale>(), time);

    /// <summary>The rotation as the quaternion (x, y, z, w) in Data[0..3].</summary>
    public Vector GetRotation(double time)
    {
        if (!Find(Keys.OfType<AnimationKeyRotation>(), time, out var a, out var b, out var f))
            return null;
        double[] qa = { a.Q0, a.Q1, a.Q2, a.Q3 }, qb = { b.Q0, b.Q1, b.Q2, b.Q3 };
        double dot = qa.Zip(qb, (x, y) => x * y).Sum();
        if (dot < 0)
        {
            dot = -dot;
            qb = qb.Select(x => -x).ToArray();
        }
        double wa = 1 - f, wb = f;
        if (dot < 0.9999)
        {
            var angle = Math.Acos(dot);
            wa = Math.Sin((1 - f) * angle) / Math.Sin(angle);
            wb = Math.Sin(f * angle) / Math.Sin(angle);
        }
        var q = new Vector(4);
        for (int i = 0; i < 4; i++)
            q.Data[i] = wa * qa[i] + wb * qb[i];
        var length = q.Length();
        for (int i = 0; i < 4 && length > 0; i++)
            q.Data[i] /= length;
        return q;
    }

    private static Vector3D GetVector(IEnumerable<AnimationKeyVector> keys, double time)
    {
        if (!Find(keys, time, out var a, out var b, out var f))
            return null;
        return new Vector3D(a.X + (b.X - a.X) * f, a.Y + (b.Y - a.Y) * f, a.Z + (b.Z - a.Z) * f);
    }

    /// <summary>The keys a and b around the time and the fraction f of the way from a to b.</summary>
    private static bool Find<T>(IEnumerable<T> keys, double time, out T a, out T b, out double f) where T : AnimationKey
    {
        var sorted = keys.OrderBy(k => k.Time).ToList();
        a = sorted.LastOrDefault(k => k.Time <= time) ?? sorted.FirstOrDefault();
        b = sorted.FirstOrDefault(k => k.Time >= time) ?? a;
        f = b != null && b.Time > a.Time ? (time - a.Time) / (b.Time - a.Time) : 0;
        return a != null;
    }
}
