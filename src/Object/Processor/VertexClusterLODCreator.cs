using EvviRex.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>
/// Simplifies by laying a grid of cubic cells over each part and merging the points in each cell into their
/// mean. The cell size starts where a surface of the part's area would keep the target share of triangles
/// (about two triangles per occupied cell) and grows until the target is met.
/// </summary>
public class VertexClusterLODCreator : LODCreatorBase
{
    [Description("Multiplies the cell size found for the target level; larger cells give coarser results")]
    [Category("Vertex clustering")]
    [DefaultValue(1.0)]
    public double CellSizeFactor { get; set; } = 1.0;

    [Description("How often the cells may grow by a quarter while the result has more triangles than the target")]
    [Category("Vertex clustering")]
    [DefaultValue(20)]
    public int MaximumSteps { get; set; } = 20;

    public override string GetName() => "Vertex clustering";

    protected override int[] Simplify(List<int[]> triangles, List<Vector3D> positions, int targetTriangles, Action<double> progress)
    {
        double area = triangles.Sum(t => Vector3D.Cross(positions[t[1]] - positions[t[0]], positions[t[2]] - positions[t[0]]).Length() / 2);
        double size = CellSizeFactor * Math.Sqrt(2 * area / Math.Max(1, targetTriangles));
        var map = new int[positions.Count];
        var cells = new Dictionary<(long, long, long), int>();
        if (!(size > 0))
            return Enumerable.Range(0, positions.Count).ToArray();
        for (int step = 0; ; step++, size *= 1.25)
        {
            cells.Clear();
            for (int v = 0; v < positions.Count; v++)
            {
                var p = positions[v];
                var key = ((long)Math.Floor(p.X / size), (long)Math.Floor(p.Y / size), (long)Math.Floor(p.Z / size));
                if (!cells.TryGetValue(key, out map[v]))
                    cells[key] = map[v] = cells.Count;
            }
            progress((step + 1.0) / Math.Max(1, MaximumSteps + 1));
            if (step >= MaximumSteps || triangles.Count(t => map[t[0]] != map[t[1]] && map[t[1]] != map[t[2]] && map[t[0]] != map[t[2]]) <= targetTriangles)
                break;
        }
        var sums = new Vector3D[cells.Count];
        var counts = new int[cells.Count];
        for (int v = 0; v < positions.Count; v++)
        {
            sums[map[v]] = (sums[map[v]] ?? new Vector3D()) + positions[v];
            counts[map[v]]++;
        }
        positions.Clear();
        positions.AddRange(sums.Select((s, c) => s * (1.0 / counts[c])));
        return map;
    }
}
