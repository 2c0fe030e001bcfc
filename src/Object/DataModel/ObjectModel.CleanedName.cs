using System.Text.RegularExpressions;

namespace EvviRex.Object.DataModel;

public partial class ObjectModel
{
    /// <summary>The name made fit for a file name: each run of characters other than letters, digits, '_' and '-' becomes '_'; "Object" when empty.</summary>
    public string GetCleanedObjectName()
    {
        var name = Regex.Replace(Name.Trim(), @"[^\w\-]+", "_");
        return name.Length == 0 ? "Object" : name;
    }
}
