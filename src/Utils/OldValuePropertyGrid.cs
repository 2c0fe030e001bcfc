using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvviRex.Utils;

/// <summary>
/// A PropertyGrid whose PropertyValueChanged carries the value a property had before the change. Mono's
/// PropertyGrid passes the new value as OldValue; this grid remembers the values of the selected object and
/// passes the remembered one instead.
/// </summary>
public class OldValuePropertyGrid : PropertyGrid
{
    private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    protected override void OnSelectedObjectsChanged(EventArgs e)
    {
        Remember();
        base.OnSelectedObjectsChanged(e);
    }

    protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
    {
        string name = e.ChangedItem?.PropertyDescriptor?.Name;
        if (name != null && Equals(e.OldValue, e.ChangedItem.Value) && _values.TryGetValue(name, out object old))
            e = new PropertyValueChangedEventArgs(e.ChangedItem, old);
        base.OnPropertyValueChanged(e);
        Remember();
    }

    private void Remember()
    {
        _values.Clear();
        if (SelectedObject != null)
            foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(SelectedObject))
                _values[p.Name] = p.GetValue(SelectedObject);
    }
}
