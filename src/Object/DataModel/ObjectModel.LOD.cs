using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.DataModel;

public partial class ObjectModel
{
    private IEnumerable<SceneGraphNodeContent> ContentList => NodeList.OfType<SceneGraphNodeContent>();

    public bool ContainsEmptyLOD() => PartList.Any(p => p.EmptyLOD);

    /// <summary>The levels of detail of the parts, lowest first; with excludeEmpty only those that hold a mesh.</summary>
    public List<int> GetLODs(bool excludeEmpty) =>
        PartList.Where(p => !excludeEmpty || !p.EmptyLOD).Select(p => p.LOD).Distinct().OrderBy(l => l).ToList();

    /// <summary>Gives all content of level from the level to.</summary>
    public void MoveLOD(int from, int to)
    {
        foreach (var content in ContentList.Where(c => c.LOD == from))
            content.LOD = to;
    }

    /// <summary>Removes all content of the level from the scene graph.</summary>
    public void RemoveLOD(int lod)
    {
        foreach (var content in ContentList.Where(c => c.LOD == lod).ToList())
            content.Parent?.RemoveChild(content);
    }
}
