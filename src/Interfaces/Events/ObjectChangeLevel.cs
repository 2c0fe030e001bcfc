namespace EvviRex.Interfaces.Events;

/// <summary>
/// How far a change to an object model reaches. The order matters: changes of the model and its
/// structure come first, view, animation and rendering changes last, and receivers compare levels.
/// </summary>
public enum ObjectChangeLevel
{
    None,
    Existance,
    Structure,
    Nodes,
    DeleteModel,
    ObjectReplaced,
    ObjectSelection,
    Found,
    State,
    EditMaterials,
    ChangeMaterials,
    EditTexture,
    AnimationName,
    ChangeView,
    Animation,
    AnimationVisibility,
    Rendering
}

public enum SceneryChangeLevel
{
    Undefined,
    StructureAdded,
    StructureRemoved
}
