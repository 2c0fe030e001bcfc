using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.DataModel;

/// <summary>Counts of one level of detail: its value, triangles and drawcalls.</summary>
public class StatisticsLOD
{
    public int Value { get; set; }
    public int Triangles { get; set; }
    /// <summary>One drawcall per material used at this level.</summary>
    public int DrawCalls { get; set; }
}

/// <summary>Counts of an object per level of detail, highest first.</summary>
public class ObjectStatistics
{
    public List<StatisticsLOD> LOD { get; } = new List<StatisticsLOD>();

    public StatisticsLOD GetStatisticsLod(int lod) => LOD.FirstOrDefault(l => l.Value == lod) ?? new StatisticsLOD { Value = lod };
}

public partial class ObjectModel
{
    public ObjectStatistics GetStatistics(bool activeRepresentationOnly = false)
    {
        var statistics = new ObjectStatistics();
        var parts = PartList.Where(p => !activeRepresentationOnly || p.Representation == ActiveRepresentation);
        foreach (var lod in parts.GroupBy(p => p.LOD).OrderByDescending(g => g.Key))
            statistics.LOD.Add(new StatisticsLOD
            {
                Value = lod.Key,
                Triangles = lod.Sum(p => p.TriangleCount),
                DrawCalls = lod.Where(p => p.Material != null).Select(p => p.Material).Distinct().Count()
            });
        return statistics;
    }

    public int GetHighestLod() => PartList.Select(p => p.LOD).DefaultIfEmpty(SceneGraphNodeContent.DefaultLOD).Max();
}
