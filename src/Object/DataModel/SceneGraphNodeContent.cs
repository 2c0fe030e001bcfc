namespace EvviRex.Object.DataModel;

/// <summary>
/// A node that holds content of the object, in one representation and at one level of detail.
/// </summary>
public class SceneGraphNodeContent : SceneGraphNode
{
    /// <summary>The level of detail the content is shown at; 100 is the most detailed.</summary>
    public const int DefaultLOD = 100;

    public int Representation { get; set; }

    public int LOD { get; set; } = DefaultLOD;
}
