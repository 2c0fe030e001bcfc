using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EvviRex.Object.DataModel;

/// <summary>
/// Property values as files keep them: invariant text through each property's type converter, in lists as "name=value".
/// </summary>
public static class PropertyValues
{
    public static string Get(object component, string name)
    {
        var property = TypeDescriptor.GetProperties(component)[name];
        return property.Converter.ConvertToInvariantString(property.GetValue(component));
    }

    /// <summary>Sets the named property from its text; a name the component lacks, or a read-only one, is skipped.</summary>
    public static void Set(object component, string name, string text)
    {
        var property = TypeDescriptor.GetProperties(component)[name];
        if (property != null && !property.IsReadOnly)
            property.SetValue(component, property.Converter.ConvertFromInvariantString(text));
    }

    /// <summary>Sets each "name=value" of the list.</summary>
    public static void Set(object component, IEnumerable<string> values)
    {
        foreach (var value in values.Where(v => v.Contains('=')))
            Set(component, value.Substring(0, value.IndexOf('=')), value.Substring(value.IndexOf('=') + 1));
    }
}
