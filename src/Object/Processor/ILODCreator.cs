using EvviRex.Geometry;
using EvviRex.Interfaces.Events;
using EvviRex.Object.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>Makes a simpler level of detail of an object from one of its levels.</summary>
public interface ILODCreator : ITransmitProgressMessage
{
    string GetName();

    /// <summary>
    /// Adds to obj, in place of any content of level toLOD, a simplified copy of each part of level fromLOD
    /// beside it with about the share toLOD / fromLOD of its triangles, and returns obj.
    /// </summary>
    ObjectModel GetLOD(ObjectModel obj, int fromLOD, int toLOD);
}

/// <summary>
/// The steps both creators share. A creator moves groups of vertices onto one point each; a triangle whose
/// corners fall into fewer than three groups is dropped. Vertices at the same position are always grouped
/// together, so a mesh that was closed stays closed, and each corner keeps its own normal and texture coordinate.
/// </summary>
public abstract class LODCreatorBase : ILODCreator
{
    public event ProgressMessage ProgressMessage;

    public abstract string GetName();

    public ObjectModel GetLOD(ObjectModel obj, int fromLOD, int toLOD)
    {
        if (toLOD != fromLOD)
            obj.RemoveLOD(toLOD);
        var parts = obj.PartList.Where(p => p.LOD == fromLOD && p.TriangleCount > 0).ToList();
        double share = Math.Min(1.0, (double)toLOD / fromLOD);
        for (int i = 0; i < parts.Count; i++)
        {
            var source = parts[i];
            int target = (int)(source.TriangleCount * share);
            string activity = $"{GetName()}: {source.Name} to LOD {toLOD}";
            var welded = Weld(source, out var positions);
            if (source.TriangleCount > target)
            {
                var map = Simplify(Triangles(source, welded), positions, target, p => Report((i + Math.Min(1, p)) / parts.Count, activity));
                welded = welded.Select(g => map[g]).ToArray();
            }
            var part = Build(source, welded, positions);
            part.LOD = toLOD;
            source.Parent.AddChild(part);
        }
        Report(1, GetName());
        return obj;
    }

    /// <summary>
    /// Given the triangles as corner indices into positions (one point per distinct position of the part), returns
    /// for each point the index in positions of the point it moves to; a creator may change positions for that.
    /// </summary>
    protected abstract int[] Simplify(List<int[]> triangles, List<Vector3D> positions, int targetTriangles, Action<double> progress);

    protected void Report(double progress, string activity) => ProgressMessage?.Invoke(progress, activity);

    private static int[] Weld(ModelPart part, out List<Vector3D> positions)
    {
        var index = new Dictionary<(double, double, double), int>();
        var groups = new int[part.Positions.Count];
        positions = new List<Vector3D>();
        for (int v = 0; v < groups.Length; v++)
        {
            var p = part.Positions[v];
            if (!index.TryGetValue((p.X, p.Y, p.Z), out groups[v]))
            {
                index[(p.X, p.Y, p.Z)] = groups[v] = positions.Count;
                positions.Add(p.Clone());
            }
        }
        return groups;
    }

    /// <summary>The triangles of the part in its position groups, those with three distinct corners.</summary>
    private static List<int[]> Triangles(ModelPart part, int[] groups)
    {
        var triangles = new List<int[]>();
        for (int t = 0; t < part.Triangles.Count; t += 3)
        {
            int a = groups[part.Triangles[t]], b = groups[part.Triangles[t + 1]], c = groups[part.Triangles[t + 2]];
            if (a != b && b != c && a != c)
                triangles.Add(new[] { a, b, c });
        }
        return triangles;
    }

    /// <summary>A new part with the material of source, its kept triangles and the vertices they use.</summary>
    private static ModelPart Build(ModelPart source, int[] groups, List<Vector3D> positions)
    {
        var part = new ModelPart { Name = source.Name, Material = source.Material, Representation = source.Representation };
        var map = new Dictionary<int, int>();
        for (int t = 0; t < source.Triangles.Count; t += 3)
        {
            var corners = source.Triangles.GetRange(t, 3);
            if (corners.Select(v => groups[v]).Distinct().Count() < 3)
                continue;
            foreach (int v in corners)
            {
                if (!map.TryGetValue(v, out int n))
                {
                    map[v] = n = part.Positions.Count;
                    part.Positions.Add(positions[groups[v]].Clone());
                    if (v < source.Normals.Count)
                        part.Normals.Add(source.Normals[v].Clone());
                    if (v < source.TextureCoordinates.Count)
                        part.TextureCoordinates.Add(source.TextureCoordinates[v].Clone());
                }
                part.Triangles.Add(n);
            }
        }
        return part;
    }
}
