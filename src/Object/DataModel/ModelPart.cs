using EvviRex.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.DataModel;

/// <summary>
/// A mesh with one material. Vertex i has Positions[i], Normals[i] and TextureCoordinates[i];
/// each three entries of Triangles are the vertex indices of one triangle.
/// </summary>
public class ModelPart : SceneGraphNodeContent
{
    public Material Material { get; set; }

    /// <summary>Marks a part without mesh that stands for a level of detail at which nothing is shown.</summary>
    public bool EmptyLOD { get; set; }

    public List<Vector3D> Positions { get; private set; } = new List<Vector3D>();

    public List<Vector3D> Normals { get; private set; } = new List<Vector3D>();

    public List<Vector2D> TextureCoordinates { get; private set; } = new List<Vector2D>();

    public List<int> Triangles { get; private set; } = new List<int>();

    public int TriangleCount => Triangles.Count / 3;

    public override SceneGraphNode Clone(Dictionary<Material, Material> materials)
    {
        var clone = (ModelPart)base.Clone(materials);
        if (Material != null)
        {
            if (!materials.TryGetValue(Material, out var material))
                materials[Material] = material = Material.Clone();
            clone.Material = material;
        }
        clone.Positions = Positions.Select(p => p.Clone()).ToList();
        clone.Normals = Normals.Select(p => p.Clone()).ToList();
        clone.TextureCoordinates = TextureCoordinates.Select(p => p.Clone()).ToList();
        clone.Triangles = new List<int>(Triangles);
        return clone;
    }
}
