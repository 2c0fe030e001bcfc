using System;

namespace EvviRex.Geometry;

/// <summary>The order in which the rotations about the axes are applied: XYZ turns about X first, Z last.</summary>
public enum AxisRotationOrder
{
    XYZ,
    XZY,
    YXZ,
    YZX,
    ZXY,
    ZYX
}

public partial class Transformation
{
    /// <summary>Sets the rotation part from Euler angles in degrees, applied in the order; the rest becomes identity.</summary>
    public void SetRotation(double rotX, double rotY, double rotZ, AxisRotationOrder order)
    {
        var axes = Axes(order);
        var angles = new[] { rotX, rotY, rotZ };
        var r = AxisRotation(axes[0], angles[axes[0]]) * AxisRotation(axes[1], angles[axes[1]]) * AxisRotation(axes[2], angles[axes[2]]);
        Array.Copy(r.Matrix, Matrix, 16);
    }

    /// <summary>The rotation part as Euler angles in degrees about X, Y and Z, applied in the order.</summary>
    public Vector3D GetRotation(AxisRotationOrder order)
    {
        var axes = Axes(order);
        int i = axes[0], j = axes[1], k = axes[2];
        double s = j == (i + 1) % 3 ? 1 : -1;
        // R(a, b) is the element of the column-vector matrix, the transpose of this row-vector one.
        double R(int a, int b) => this[b, a];
        var angles = new double[3];
        var sinJ = -s * R(k, i);
        angles[j] = Math.Asin(Math.Max(-1, Math.Min(1, sinJ)));
        if (Math.Abs(sinJ) < 1 - 1e-9)
        {
            angles[i] = Math.Atan2(s * R(k, j), R(k, k));
            angles[k] = Math.Atan2(s * R(j, i), R(i, i));
        }
        else
        {
            // Gimbal lock: the first and last axes coincide, the whole turn is given to the first.
            angles[i] = Math.Atan2(-s * R(j, k), R(j, j));
        }
        return new Vector3D(angles[0] * 180 / Math.PI, angles[1] * 180 / Math.PI, angles[2] * 180 / Math.PI);
    }

    /// <summary>Splits the matrix into scale, rotation (quaternion) and translation, so that it is Compose of them.</summary>
    public void Decompose(out Vector3D scale, out Vector rotation, out Vector3D translation)
    {
        var m = Clone();
        var rows = new Vector3D[3];
        for (int r = 0; r < 3; r++)
            rows[r] = new Vector3D(m[r, 0], m[r, 1], m[r, 2]);
        scale = new Vector3D(rows[0].Length(), rows[1].Length(), rows[2].Length());
        if (Vector3D.Dot(Vector3D.Cross(rows[0], rows[1]), rows[2]) < 0)
            scale.X = -scale.X;
        var s = new[] { scale.X, scale.Y, scale.Z };
        for (int r = 0; r < 3; r++)
            for (int c = 0; c < 3 && s[r] != 0; c++)
                m[r, c] /= s[r];
        rotation = m.GetRotationAsQuaternion();
        translation = new Vector3D(this[3, 0], this[3, 1], this[3, 2]);
    }

    /// <summary>Scale, then the rotation (quaternion), then the translation.</summary>
    public static Transformation Compose(Vector3D scale, Vector rotation, Vector3D translation)
    {
        var r = new Transformation();
        r.SetRotation(rotation.Data[0], rotation.Data[1], rotation.Data[2], rotation.Data[3]);
        return Scaling(scale.X, scale.Y, scale.Z) * r * Translation(translation.X, translation.Y, translation.Z);
    }

    private static int[] Axes(AxisRotationOrder order)
    {
        var name = order.ToString();
        return new[] { name[0] - 'X', name[1] - 'X', name[2] - 'X' };
    }

    private static Transformation AxisRotation(int axis, double degrees)
    {
        double a = degrees * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
        int j = (axis + 1) % 3, k = (axis + 2) % 3;
        var t = new Transformation();
        t[j, j] = c;
        t[k, k] = c;
        t[j, k] = s;
        t[k, j] = -s;
        return t;
    }
}
