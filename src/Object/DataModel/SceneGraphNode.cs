using EvviRex.Geometry;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EvviRex.Object.DataModel;

/// <summary>
/// A node of an object's scene graph: a local transformation relative to its parent, its
/// animations and its children.
/// </summary>
public partial class SceneGraphNode
{
    private List<SceneGraphNode> _children = new List<SceneGraphNode>();

    public string Name { get; set; } = string.Empty;

    [Browsable(false)]
    public SceneGraphNode Parent { get; private set; }

    [Browsable(false)]
    public IReadOnlyList<SceneGraphNode> Children => _children;

    [Browsable(false)]
    public Transformation Transformation { get; set; } = new Transformation();

    [Browsable(false)]
    public List<Animation> Animations { get; private set; } = new List<Animation>();

    public void AddChild(SceneGraphNode child)
    {
        child.Parent?._children.Remove(child);
        child.Parent = this;
        _children.Add(child);
    }

    public void RemoveChild(SceneGraphNode child)
    {
        if (_children.Remove(child))
            child.Parent = null;
    }

    public IEnumerable<Animation> GetAnimations() => Animations;

    public bool HasAnimation(AnimationType type) => Animations.Any(a => a.HasType(type));

    /// <summary>This node and all below it, parents before children, in child order.</summary>
    public List<SceneGraphNode> GetAllNodes()
    {
        var nodes = new List<SceneGraphNode> { this };
        foreach (var child in _children)
            nodes.AddRange(child.GetAllNodes());
        return nodes;
    }

    /// <summary>The transformation from this node's space to the object's space.</summary>
    public Transformation GetWorldTransformation() =>
        Parent == null ? Transformation.Clone() : Transformation * Parent.GetWorldTransformation();

    /// <summary>A deep copy; materials are copied once each through the map.</summary>
    public virtual SceneGraphNode Clone(Dictionary<Material, Material> materials)
    {
        var clone = (SceneGraphNode)MemberwiseClone();
        clone.Parent = null;
        clone._children = new List<SceneGraphNode>();
        clone.Transformation = Transformation.Clone();
        clone.Animations = Animations.Select(a => (Animation)a.Clone()).ToList();
        foreach (var child in _children)
            clone.AddChild(child.Clone(materials));
        return clone;
    }
}
