using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EvviRex.Utils;

/// <summary>
/// Shows an object in a PropertyGrid with only some of the properties of its type: made for a type, the
/// properties not wanted are removed, then FromComponent binds a copy of the list to each object shown.
/// </summary>
public class DynamicTypeDescriptor : CustomTypeDescriptor
{
    private readonly Type _type;
    private readonly List<PropertyDescriptor> _properties;

    public DynamicTypeDescriptor(Type type) : this(type, TypeDescriptor.GetProperties(type).Cast<PropertyDescriptor>(), null)
    {
    }

    private DynamicTypeDescriptor(Type type, IEnumerable<PropertyDescriptor> properties, object component)
        : base(component == null ? TypeDescriptor.GetProvider(type).GetTypeDescriptor(type) : TypeDescriptor.GetProvider(component).GetTypeDescriptor(component))
    {
        _type = type;
        _properties = properties.ToList();
        Component = component;
    }

    /// <summary>The object shown, null for the descriptor of the type.</summary>
    public object Component { get; }

    public void RemoveProperty(string name) => _properties.RemoveAll(p => p.Name == name);

    /// <summary>A descriptor of the component with the properties left here that the component has.</summary>
    public DynamicTypeDescriptor FromComponent(object component)
    {
        var own = TypeDescriptor.GetProperties(component);
        return new DynamicTypeDescriptor(_type, _properties.Where(p => own.Find(p.Name, false) != null).Select(p => new Bound(p)), component);
    }

    public override PropertyDescriptorCollection GetProperties() => new PropertyDescriptorCollection(_properties.ToArray());

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => new PropertyDescriptorCollection(
        _properties.Where(p => attributes == null || attributes.All(a => p.Attributes.Contains(a))).ToArray());

    /// <summary>The descriptor itself: its properties reach the component behind it, and Mono's PropertyGrid
    /// writes the owner into the array of selected objects, which may be typed DynamicTypeDescriptor[].</summary>
    public override object GetPropertyOwner(PropertyDescriptor pd) => this;

    public override string ToString() => Component?.ToString() ?? _type.Name;

    /// <summary>A property that reads and writes the component behind a descriptor as well as the component itself.</summary>
    private class Bound : PropertyDescriptor
    {
        private readonly PropertyDescriptor _inner;

        public Bound(PropertyDescriptor inner) : base(inner) => _inner = inner;

        private static object Owner(object component) => (component as DynamicTypeDescriptor)?.Component ?? component;

        public override Type ComponentType => _inner.ComponentType;
        public override bool IsReadOnly => _inner.IsReadOnly;
        public override Type PropertyType => _inner.PropertyType;
        public override TypeConverter Converter => _inner.Converter;
        public override object GetEditor(Type editorBaseType) => _inner.GetEditor(editorBaseType);
        public override bool CanResetValue(object component) => _inner.CanResetValue(Owner(component));
        public override object GetValue(object component) => _inner.GetValue(Owner(component));
        public override void ResetValue(object component) => _inner.ResetValue(Owner(component));
        public override void SetValue(object component, object value) => _inner.SetValue(Owner(component), value);
        public override bool ShouldSerializeValue(object component) => _inner.ShouldSerializeValue(Owner(component));
    }
}
