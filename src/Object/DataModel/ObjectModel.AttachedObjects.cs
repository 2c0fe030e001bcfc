using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.DataModel;

public partial class ObjectModel
{
    public List<AttachedObject> AttachedObjectList => NodeList.OfType<AttachedObject>().ToList();

    /// <summary>The base name with the first two-digit serial no attach point has yet: attpt_light01, attpt_light02...</summary>
    public string GetUniqueAttachPointName(string baseName)
    {
        var used = new HashSet<string>(AttachedObjectList.Select(a => a.Name));
        int serial = 1;
        while (used.Contains(baseName + serial.ToString("00")))
            serial++;
        return baseName + serial.ToString("00");
    }

    /// <summary>
    /// Removes the plain nodes without animations that hold nothing, and puts the children of unnamed ones in
    /// their place, each child's transformation taking on the removed node's so that nothing moves.
    /// </summary>
    public void OptimizeSceneGraph() => Optimize(RootNode);

    private static void Optimize(SceneGraphNode node)
    {
        var children = node.Children.ToList();
        foreach (var child in children)
            node.RemoveChild(child);
        foreach (var child in children)
        {
            Optimize(child);
            bool plain = child.GetType() == typeof(SceneGraphNode) && child.Animations.Count == 0;
            if (plain && child.Children.Count == 0)
                continue;
            if (!plain || child.Name.Length > 0 || !child.Transformation.IsIdentity() && child.Children.Any(c => c.Animations.Count > 0))
            {
                node.AddChild(child);
                continue;
            }
            foreach (var grandChild in child.Children.ToList())
            {
                grandChild.Transformation = grandChild.Transformation * child.Transformation;
                node.AddChild(grandChild);
            }
        }
    }
}
