using EvviRex.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.DataModel;

/// <summary>
/// One object: its scene graph under RootNode. The lists are read from the graph on each access,
/// in graph order, so they always show the current state.
/// </summary>
public partial class ObjectModel
{
    public string Name { get; set; } = string.Empty;

    /// <summary>The file the object was read from.</summary>
    public string FilePath { get; set; } = string.Empty;

    public Guid Guid { get; set; } = Guid.NewGuid();

    public SceneGraphNode RootNode { get; set; } = new SceneGraphNode();

    public int ActiveRepresentation { get; set; }

    public List<SceneGraphNode> NodeList => RootNode.GetAllNodes();

    public List<ModelPart> PartList => NodeList.OfType<ModelPart>().ToList();

    public List<Material> MaterialList => PartList.Where(p => p.Material != null).Select(p => p.Material).Distinct().ToList();

    public List<string> TextureList => MaterialList.SelectMany(m => m.GetTextures()).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

    public List<string> DiffuseTextureList => MaterialList.Select(m => m.DiffuseTexture)
        .Where(t => !string.IsNullOrEmpty(t)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

    /// <summary>A deep copy with the same name and Guid.</summary>
    public ObjectModel Clone()
    {
        var clone = (ObjectModel)MemberwiseClone();
        clone.RootNode = RootNode.Clone(new Dictionary<Material, Material>());
        clone.SeasonSettings = SeasonSettings.Clone();
        return clone;
    }

    /// <summary>The box around all vertices in object space.</summary>
    public BoundingBox GetBoundingBox(bool activeRepresentationOnly)
    {
        var box = new BoundingBox();
        foreach (var part in PartList.Where(p => !activeRepresentationOnly || p.Representation == ActiveRepresentation))
        {
            var world = part.GetWorldTransformation();
            foreach (var p in part.Positions)
                box.Add(world.TransformPoint(p));
        }
        return box;
    }

    public override string ToString() => Name;
}
