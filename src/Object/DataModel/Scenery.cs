using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.DataModel;

/// <summary>
/// Object models and their placements; a placement belongs to the model with its Guid.
/// </summary>
public partial class Scenery
{
    private ObjectModel _activeObjectModel;

    // The placements the last RemoveItem dropped; the next AddItem gives back those of its model's Guid (Replace object).
    private List<ObjectPlacement> _removedPlacements = new List<ObjectPlacement>();

    /// <summary>The file the scenery was read from.</summary>
    public string Path { get; set; } = string.Empty;

    public List<ObjectModel> ObjectModelList { get; } = new List<ObjectModel>();

    public List<ObjectPlacement> PlacementList { get; } = new List<ObjectPlacement>();

    /// <summary>The model the tools work on: the chosen one, else the first.</summary>
    public ObjectModel ActiveObjectModel
    {
        get => ObjectModelList.Contains(_activeObjectModel) ? _activeObjectModel : ObjectModelList.FirstOrDefault();
        set => _activeObjectModel = value;
    }

    public ObjectPlacement ActiveObjectModelFirstPlacement =>
        ActiveObjectModel == null ? null : PlacementList.FirstOrDefault(p => p.Guid == ActiveObjectModel.Guid);

    public object ActiveObjectPlacement => ActiveObjectModelFirstPlacement;

    public bool ActiveObjectModelHasPlacement => ActiveObjectModelFirstPlacement != null;

    /// <summary>Adds the model and makes it the active one.</summary>
    public void AddItem(ObjectModel objectModel)
    {
        ObjectModelList.Add(objectModel);
        _activeObjectModel = objectModel;
        PlacementList.AddRange(_removedPlacements.Where(p => p.Guid == objectModel.Guid));
        _removedPlacements.Clear();
    }

    public void AddItem(ObjectPlacement placement)
    {
        PlacementList.Add(placement);
    }

    /// <summary>Removes the model and its placements.</summary>
    public void RemoveItem(ObjectModel objectModel)
    {
        ObjectModelList.Remove(objectModel);
        _removedPlacements = PlacementList.FindAll(p => p.Guid == objectModel.Guid);
        PlacementList.RemoveAll(p => p.Guid == objectModel.Guid);
    }
}
