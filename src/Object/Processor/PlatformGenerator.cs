using EvviRex.Geometry;
using EvviRex.Object.DataModel;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>
/// Covers triangles of an object with platforms: one AttachedPlatform per triangle of the most detailed parts
/// of the active representation, added to the root node with the triangle as its outline.
/// </summary>
public class PlatformGenerator
{
    private readonly ObjectModel _objectModel;

    public PlatformGenerator(ObjectModel objectModel)
    {
        _objectModel = objectModel;
    }

    /// <param name="normalUpwards">Only triangles whose front faces up.</param>
    /// <param name="filterMaterial">Only triangles whose material has the display name materialName.</param>
    public void CreatePlatforms(bool normalUpwards, bool filterMaterial, string materialName)
    {
        var root = _objectModel.RootNode;
        var parts = _objectModel.PartList.Where(p => p.Representation == _objectModel.ActiveRepresentation).ToList();
        int lod = parts.Count == 0 ? 0 : parts.Max(p => p.LOD);
        var rootToWorld = root.GetWorldTransformation();
        foreach (var part in parts.Where(p => p.LOD == lod && (!filterMaterial || p.Material?.DisplayName == materialName)))
        {
            var toRoot = new Transformation();
            for (SceneGraphNode node = part; node != root; node = node.Parent)
                toRoot *= node.Transformation;
            var points = part.Positions.Select(toRoot.TransformPoint).ToList();
            for (int t = 0; t + 2 < part.Triangles.Count; t += 3)
            {
                var corners = new[] { points[part.Triangles[t]], points[part.Triangles[t + 1]], points[part.Triangles[t + 2]] };
                var normal = Vector3D.Cross(corners[1] - corners[0], corners[2] - corners[0]);
                if (normal.Length() == 0 || normalUpwards && rootToWorld.TransformNormal(normal).Z <= 0)
                    continue;
                var platform = new AttachedPlatform(true) { Name = _objectModel.GetUniqueAttachPointName("attpt_plat"), Representation = part.Representation };
                platform.Outline.AddRange(corners.Select(c => c.Clone()));
                root.AddChild(platform);
            }
        }
    }
}
