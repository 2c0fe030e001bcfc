/*
 * Small mutable vector types and an axis-aligned box. Every operator returns a new Vector3D, while
 * the setters and BoundingBox.Add change values in place.
 */
using System;

namespace EvviRex.Geometry;

public class Vector3D
{
    public Vector3D()
    {
    }

    public Vector3D(double x, double y, double z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public double X { get; set; }
    public double Y { get; set; }
    public double Z { get; set; }

    public double Length() => Math.Sqrt(X * X + Y * Y + Z * Z);

    public Vector3D Normalize()
    {
        var length = Length();
        // A zero vector cannot be scaled to length 1, so a copy of it is returned. In both cases
        // this instance is left unchanged.
        return length == 0 ? new Vector3D(X, Y, Z) : this * (1 / length);
    }

    public static double Dot(Vector3D a, Vector3D b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

    /// <summary>
    /// For example, Cross((1, 0, 0), (0, 1, 0)) gives (0, 0, 1).
    /// </summary>
    public static Vector3D Cross(Vector3D a, Vector3D b) =>
        new Vector3D(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

    public static Vector3D operator +(Vector3D a, Vector3D b) => new Vector3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static Vector3D operator -(Vector3D a, Vector3D b) => new Vector3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static Vector3D operator *(Vector3D a, double f) => new Vector3D(a.X * f, a.Y * f, a.Z * f);

    public Vector3D Clone() => new Vector3D(X, Y, Z);

    public override string ToString() => $"{X} {Y} {Z}";
}

public class Vector2D
{
    public Vector2D(double x, double y)
    {
        X = x;
        Y = y;
    }

    public double X { get; set; }
    public double Y { get; set; }

    public Vector2D Clone() => new Vector2D(X, Y);
}

/// <summary>A vector of any size, e.g. a quaternion of size 4.</summary>
public class Vector
{
    public Vector(int size)
    {
        Data = new double[size];
    }

    public double[] Data { get; }

    /// <summary>
    /// This is the Euclidean norm over all entries, so for a quaternion the w component counts too.
    /// </summary>
    public double Length()
    {
        double sum = 0;
        foreach (var d in Data)
            sum += d * d;
        return Math.Sqrt(sum);
    }
}

public class BoundingBox
{
    /// <summary>
    /// Min and Max start inverted, so the first Add sets both corners to that point. Until a point
    /// is added, Min is greater than Max.
    /// </summary>
    public Vector3D Min { get; } = new Vector3D(double.MaxValue, double.MaxValue, double.MaxValue);
    public Vector3D Max { get; } = new Vector3D(double.MinValue, double.MinValue, double.MinValue);

    public void Add(Vector3D p)
    {
        Min.X = Math.Min(Min.X, p.X);
        Min.Y = Math.Min(Min.Y, p.Y);
        Min.Z = Math.Min(Min.Z, p.Z);
        Max.X = Math.Max(Max.X, p.X);
        Max.Y = Math.Max(Max.Y, p.Y);
        Max.Z = Math.Max(Max.Z, p.Z);
    }
}
