using EvviRex.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.DataModel;

public partial class SceneGraphNode
{
    /// <summary>Whether content of the representation is below this node: among its children only, or at any depth.</summary>
    public bool HasChildrenWithRepresentation(int representation, bool childrenOnly) =>
        _children.Any(c => (c as SceneGraphNodeContent)?.Representation == representation ||
                           !childrenOnly && c.HasChildrenWithRepresentation(representation, false));

    /// <summary>
    /// The local transformation at the time: scale * rotation * translation, each channel taken from the
    /// animations that have keys of it (a later one wins), the others from the node's own transformation.
    /// </summary>
    public Transformation GetAnimatedTransformation(IEnumerable<Animation> animations, double time)
    {
        Transformation.Decompose(out var scale, out var rotation, out var translation);
        foreach (var animation in animations)
        {
            scale = animation.GetScale(time) ?? scale;
            rotation = animation.GetRotation(time) ?? rotation;
            translation = animation.GetTranslation(time) ?? translation;
        }
        return Transformation.Compose(scale, rotation, translation);
    }
}
