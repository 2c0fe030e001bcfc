using EvviRex.Geometry;
using EvviRex.Object.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>Keeps the ground polygons of an object: the triangles lying at Z 0 in object space.</summary>
public class ObjectFilter
{
    private readonly ObjectModel _objectModel;

    public ObjectFilter(ObjectModel objectModel)
    {
        _objectModel = objectModel;
    }

    /// <summary>
    /// Removes the triangles with a corner off Z 0 (more than a micrometre, the rounding of a projection through a
    /// node's transformation), the vertices no triangle uses and the parts left empty.
    /// </summary>
    public void FilterNonGroundPolygons()
    {
        foreach (var part in _objectModel.PartList)
        {
            var world = part.GetWorldTransformation();
            var onGround = part.Positions.Select(p => Math.Abs(world.TransformPoint(p).Z) <= 1e-6).ToList();
            var kept = new List<int>();
            for (int t = 0; t + 2 < part.Triangles.Count; t += 3)
                if (onGround[part.Triangles[t]] && onGround[part.Triangles[t + 1]] && onGround[part.Triangles[t + 2]])
                    kept.AddRange(part.Triangles.Skip(t).Take(3));
            KeepTriangles(part, kept);
            if (part.Triangles.Count == 0 && part.Children.Count == 0)
                part.Parent?.RemoveChild(part);
        }
    }

    /// <summary>
    /// Lays at Z 0 the corners of the triangles facing up: whose normal (the mean of its vertex normals, else the face
    /// normal) has an up component of at least tolerance (0 to 1); their normals point up.
    /// </summary>
    public void ProjectPolygonsOnGround(double tolerance)
    {
        var up = new Vector3D(0, 0, 1);
        foreach (var part in _objectModel.PartList)
        {
            var world = part.GetWorldTransformation();
            var inverse = Inverse(world);
            var positions = part.Positions.Select(world.TransformPoint).ToList();
            bool hasNormals = part.Normals.Count == part.Positions.Count;
            var flat = new HashSet<int>();
            for (int t = 0; t + 2 < part.Triangles.Count; t += 3)
            {
                int a = part.Triangles[t], b = part.Triangles[t + 1], c = part.Triangles[t + 2];
                var normal = hasNormals
                    ? world.TransformNormal(part.Normals[a]) + world.TransformNormal(part.Normals[b]) + world.TransformNormal(part.Normals[c])
                    : Vector3D.Cross(positions[b] - positions[a], positions[c] - positions[a]);
                if (normal.Length() > 0 && normal.Z / normal.Length() >= tolerance)
                    flat.UnionWith(new[] { a, b, c });
            }
            foreach (int i in flat)
            {
                part.Positions[i] = inverse.TransformPoint(new Vector3D(positions[i].X, positions[i].Y, 0));
                if (hasNormals)
                    part.Normals[i] = inverse.TransformNormal(up);
            }
        }
    }

    /// <summary>Leaves the part only the triangles given, with the vertices they use.</summary>
    private static void KeepTriangles(ModelPart part, List<int> triangles)
    {
        var used = triangles.Distinct().OrderBy(i => i).ToList();
        var index = used.Select((v, i) => (v, i)).ToDictionary(x => x.v, x => x.i);
        List<T> Pick<T>(List<T> list) => list.Count == 0 ? list : used.Select(i => list[i]).ToList();
        var positions = Pick(part.Positions);
        var normals = Pick(part.Normals);
        var coordinates = Pick(part.TextureCoordinates);
        Replace(part.Positions, positions);
        Replace(part.Normals, normals);
        Replace(part.TextureCoordinates, coordinates);
        Replace(part.Triangles, triangles.Select(i => index[i]).ToList());
    }

    private static void Replace<T>(List<T> list, List<T> items)
    {
        if (list == items)
            return;
        list.Clear();
        list.AddRange(items);
    }

    /// <summary>The inverse of an affine transformation (rotation, scale and translation, last column 0 0 0 1).</summary>
    private static Transformation Inverse(Transformation m)
    {
        double a = m[0, 0], b = m[0, 1], c = m[0, 2], d = m[1, 0], e = m[1, 1], f = m[1, 2], g = m[2, 0], h = m[2, 1], k = m[2, 2];
        double det = a * (e * k - f * h) - b * (d * k - f * g) + c * (d * h - e * g);
        var r = new Transformation();
        r[0, 0] = (e * k - f * h) / det; r[0, 1] = (c * h - b * k) / det; r[0, 2] = (b * f - c * e) / det;
        r[1, 0] = (f * g - d * k) / det; r[1, 1] = (a * k - c * g) / det; r[1, 2] = (c * d - a * f) / det;
        r[2, 0] = (d * h - e * g) / det; r[2, 1] = (b * g - a * h) / det; r[2, 2] = (a * e - b * d) / det;
        var t = r.TransformPoint(new Vector3D(m[3, 0], m[3, 1], m[3, 2]));
        r[3, 0] = -t.X; r[3, 1] = -t.Y; r[3, 2] = -t.Z;
        return r;
    }
}
