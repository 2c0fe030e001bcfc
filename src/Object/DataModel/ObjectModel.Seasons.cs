namespace EvviRex.Object.DataModel;

public partial class ObjectModel
{
    /// <summary>The seasons the object's seasonal textures are shown in.</summary>
    public SeasonSettings SeasonSettings { get; set; } = new SeasonSettings();
}
