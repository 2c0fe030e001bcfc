/*
 * Builds, combines and applies affine transforms in a flat array of 16 doubles, where element
 * (row, column) sits at Matrix[row * 4 + column]. Products compose from left to right. Quaternions
 * convert both ways through SetRotation and GetRotationAsQuaternion, which share the (x, y, z, w)
 * layout.
 */
using System;

namespace EvviRex.Geometry;

/// <summary>
/// A 4x4 matrix in row-vector convention: a point p becomes p * M, the translation is in the
/// last row. A then B is A * B.
/// </summary>
public partial class Transformation
{
    public Transformation()
    {
        Matrix = new double[16];
        // Indices 0, 5, 10 and 15 are the diagonal, because row * 4 + row = 5 * row.
        Matrix[0] = Matrix[5] = Matrix[10] = Matrix[15] = 1;
    }

    public Transformation(double[] matrix)
    {
        // The array is copied, so this transformation and the caller's array change independently.
        Matrix = (double[])matrix.Clone();
    }

    public double[] Matrix { get; }

    public double this[int row, int column]
    {
        get => Matrix[row * 4 + column];
        set => Matrix[row * 4 + column] = value;
    }

    public bool IsIdentity()
    {
        for (int i = 0; i < 16; i++)
            if (Math.Abs(Matrix[i] - (i % 5 == 0 ? 1 : 0)) > 1e-12)
                return false;
        return true;
    }

    public Transformation Clone() => new Transformation(Matrix);

    public static Transformation operator *(Transformation a, Transformation b)
    {
        var r = new Transformation();
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 4; j++)
            {
                double sum = 0;
                for (int k = 0; k < 4; k++)
                    sum += a[i, k] * b[k, j];
                r[i, j] = sum;
            }
        return r;
    }

    /// <summary>
    /// Multiplies the row vector (x, y, z, 1) by the matrix, so row 3 adds the translation. Column
    /// 3 is never read, so there is no perspective divide.
    /// </summary>
    public Vector3D TransformPoint(Vector3D p) => new Vector3D(
        p.X * this[0, 0] + p.Y * this[1, 0] + p.Z * this[2, 0] + this[3, 0],
        p.X * this[0, 1] + p.Y * this[1, 1] + p.Z * this[2, 1] + this[3, 1],
        p.X * this[0, 2] + p.Y * this[1, 2] + p.Z * this[2, 2] + this[3, 2]);

    /// <summary>Turns a direction, e.g. a normal, without translating it; the result has length 1.</summary>
    public Vector3D TransformNormal(Vector3D n) => new Vector3D(
        n.X * this[0, 0] + n.Y * this[1, 0] + n.Z * this[2, 0],
        n.X * this[0, 1] + n.Y * this[1, 1] + n.Z * this[2, 1],
        n.X * this[0, 2] + n.Y * this[1, 2] + n.Z * this[2, 2]).Normalize();

    public static Transformation Translation(double x, double y, double z)
    {
        var t = new Transformation();
        t[3, 0] = x;
        t[3, 1] = y;
        t[3, 2] = z;
        return t;
    }

    public static Transformation Scaling(double x, double y, double z)
    {
        var t = new Transformation();
        t[0, 0] = x;
        t[1, 1] = y;
        t[2, 2] = z;
        return t;
    }

    /// <summary>Sets the rotation part from the quaternion (x, y, z, w); the rest becomes identity.</summary>
    public void SetRotation(double q0, double q1, double q2, double q3)
    {
        double x = q0, y = q1, z = q2, w = q3;
        // Normalizing first makes a non-unit quaternion give a pure rotation. An all-zero
        // quaternion skips this step and yields the identity matrix.
        var length = Math.Sqrt(x * x + y * y + z * z + w * w);
        if (length > 0)
        {
            x /= length; y /= length; z /= length; w /= length;
        }
        // Clearing the array drops any earlier translation or scale.
        Array.Clear(Matrix, 0, 16);
        this[0, 0] = 1 - 2 * (y * y + z * z);
        this[0, 1] = 2 * (x * y + z * w);
        this[0, 2] = 2 * (x * z - y * w);
        this[1, 0] = 2 * (x * y - z * w);
        this[1, 1] = 1 - 2 * (x * x + z * z);
        this[1, 2] = 2 * (y * z + x * w);
        this[2, 0] = 2 * (x * z + y * w);
        this[2, 1] = 2 * (y * z - x * w);
        this[2, 2] = 1 - 2 * (x * x + y * y);
        this[3, 3] = 1;
    }

    /// <summary>The rotation part as the quaternion (x, y, z, w) in Data[0..3].</summary>
    public Vector GetRotationAsQuaternion()
    {
        double m00 = this[0, 0], m11 = this[1, 1], m22 = this[2, 2];
        double x, y, z, w;
        double trace = m00 + m11 + m22;
        // The trace picks the branch that keeps s away from zero, recovering the largest component
        // first. For the identity, trace = 3, s = sqrt(4) * 2 = 4, w = 1 and x = y = z = 0.
        if (trace > 0)
        {
            double s = Math.Sqrt(trace + 1) * 2;
            w = s / 4;
            x = (this[1, 2] - this[2, 1]) / s;
            y = (this[2, 0] - this[0, 2]) / s;
            z = (this[0, 1] - this[1, 0]) / s;
        }
        else if (m00 > m11 && m00 > m22)
        {
            double s = Math.Sqrt(1 + m00 - m11 - m22) * 2;
            w = (this[1, 2] - this[2, 1]) / s;
            x = s / 4;
            y = (this[0, 1] + this[1, 0]) / s;
            z = (this[0, 2] + this[2, 0]) / s;
        }
        else if (m11 > m22)
        {
            double s = Math.Sqrt(1 + m11 - m00 - m22) * 2;
            w = (this[2, 0] - this[0, 2]) / s;
            x = (this[0, 1] + this[1, 0]) / s;
            y = s / 4;
            z = (this[1, 2] + this[2, 1]) / s;
        }
        else
        {
            double s = Math.Sqrt(1 + m22 - m00 - m11) * 2;
            w = (this[0, 1] - this[1, 0]) / s;
            x = (this[0, 2] + this[2, 0]) / s;
            y = (this[1, 2] + this[2, 1]) / s;
            z = s / 4;
        }
        // The result is not renormalized, so it has length 1 only when the 3x3 part is a pure
        // rotation.
        var q = new Vector(4);
        q.Data[0] = x;
        q.Data[1] = y;
        q.Data[2] = z;
        q.Data[3] = w;
        return q;
    }
}
