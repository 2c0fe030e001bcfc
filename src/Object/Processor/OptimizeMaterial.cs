using EvviRex.Object.DataModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>Finds the pairs of materials of a model that differ in only a few properties, both textured or both not.</summary>
public class OptimizeMaterial
{
    /// <summary>Materials differing in more properties than this are not similar.</summary>
    public const int MaxDifferences = 2;

    private readonly ObjectModel _objectModel;

    public OptimizeMaterial(ObjectModel objectModel) => _objectModel = objectModel;

    /// <summary>Each pair of materials with 1 to MaxDifferences differing properties, in material order.</summary>
    public List<SimilarMaterialPair> FindMaterialPairs()
    {
        var materials = _objectModel.MaterialList;
        var pairs = new List<SimilarMaterialPair>();
        for (int i = 0; i < materials.Count; i++)
            for (int j = i + 1; j < materials.Count; j++)
            {
                int count = materials[i].DetailedCompare(materials[j]).Count;
                if (count > 0 && count <= MaxDifferences && materials[i].HasTextures() == materials[j].HasTextures())
                    pairs.Add(new SimilarMaterialPair(_objectModel, materials[i], materials[j]));
            }
        return pairs;
    }
}

/// <summary>Two similar materials of a model.</summary>
public class SimilarMaterialPair
{
    private readonly ObjectModel _objectModel;

    public SimilarMaterialPair(ObjectModel objectModel, Material left, Material right)
    {
        _objectModel = objectModel;
        Left = left;
        Right = right;
    }

    public Material Left { get; }

    public Material Right { get; }

    /// <summary>
    /// Gives both materials the value. Once they no longer differ, the parts of the right material take the left
    /// one, so the model has one material (and drawcall) less.
    /// </summary>
    public void SetProperty(string property, object value)
    {
        var descriptor = TypeDescriptor.GetProperties(typeof(Material))[property];
        foreach (var material in new[] { Left, Right })
            descriptor.SetValue(material, value is MaterialColor color ? color.Clone() : value);
        if (Left.DetailedCompare(Right).Count == 0)
            foreach (var part in _objectModel.PartList.Where(p => p.Material == Right))
                part.Material = Left;
    }
}
