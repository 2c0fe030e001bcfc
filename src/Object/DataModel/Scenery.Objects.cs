using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.DataModel;

public partial class Scenery
{
    /// <summary>The object models by name (case-insensitive); models with the same name keep their order.</summary>
    public List<ObjectModel> SortedObjectModelList => ObjectModelList.OrderBy(m => m.Name, StringComparer.OrdinalIgnoreCase).ToList();

    /// <summary>Makes the first model of the sorted list the active one.</summary>
    public void ActivateFirstModel()
    {
        ActiveObjectModel = SortedObjectModelList.FirstOrDefault();
    }

    /// <summary>Adds the models and placements of another scenery; null adds nothing.</summary>
    public void InsertScenery(Scenery scenery)
    {
        if (scenery == null) return;
        ObjectModelList.AddRange(scenery.ObjectModelList);
        PlacementList.AddRange(scenery.PlacementList);
    }
}
