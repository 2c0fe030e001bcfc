using EvviRex.Object.DataModel;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>The representation merged content gets; None keeps the content's own, another value sets it to (int)value.</summary>
public enum NodeRepresentation
{
    None = -1
}

/// <summary>Joins the scene graph of one object into another's.</summary>
public static class ObjectMerger
{
    /// <summary>
    /// Adds the source's nodes below parent (the target's root when null): copies of them, or the source's own
    /// nodes when moveNodes. A source root without name, transformation or animations is left out. Their content
    /// gets LOD lod (-1 keeps each one's LOD) and the representation given (None keeps theirs).
    /// </summary>
    public static void MergeObjects(ObjectModel target, ObjectModel source, int lod, SceneGraphNode parent = null,
        bool moveNodes = false, NodeRepresentation representation = NodeRepresentation.None)
    {
        var root = moveNodes ? source.RootNode : source.RootNode.Clone(new Dictionary<Material, Material>());
        bool plain = root.Name.Length == 0 && root.Transformation.IsIdentity() && root.Animations.Count == 0;
        var nodes = plain ? root.Children.ToList() : new List<SceneGraphNode> { root };
        if (moveNodes && !plain)
            source.RootNode = new SceneGraphNode();
        foreach (var node in nodes)
        {
            foreach (var content in node.GetAllNodes().OfType<SceneGraphNodeContent>())
            {
                if (lod >= 0)
                    content.LOD = lod;
                if (representation != NodeRepresentation.None)
                    content.Representation = (int)representation;
            }
            (parent ?? target.RootNode).AddChild(node);
        }
    }
}
