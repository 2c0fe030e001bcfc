using System.Linq;

namespace EvviRex.Object.DataModel;

public partial class ObjectModel
{
    public TextureLayoutStyle TextureLayoutStyle { get; set; }

    /// <summary>
    /// A copy of the model without the content of the other representations. It shares the materials with this
    /// model, so its lists hold the same Material instances.
    /// </summary>
    public ObjectModel GetOnlyActiveRepresentation()
    {
        var model = (ObjectModel)MemberwiseClone();
        model.RootNode = RootNode.Clone(MaterialList.ToDictionary(m => m));
        foreach (var content in model.NodeList.OfType<SceneGraphNodeContent>().Where(c => c.Representation != ActiveRepresentation))
            content.Parent?.RemoveChild(content);
        return model;
    }

    /// <summary>Removes the parts that use the material; their children move to the part's parent, where they stay.</summary>
    public void RemoveMaterial(Material material)
    {
        foreach (var part in PartList.Where(p => p.Material == material))
        {
            foreach (var child in part.Children.ToList())
            {
                child.Transformation = child.Transformation * part.Transformation;
                part.Parent.AddChild(child);
            }
            part.Parent.RemoveChild(part);
        }
    }
}
