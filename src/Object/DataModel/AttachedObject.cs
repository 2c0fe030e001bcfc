using EvviRex.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace EvviRex.Object.DataModel;

/// <summary>
/// An attach point: a named place in the scene graph where the simulator shows something that is not part
/// of the model's mesh. A plain AttachedObject is an empty attach point; the kinds below add what is shown.
/// </summary>
public class AttachedObject : SceneGraphNodeContent
{
    [Category("General"), DisplayName("AttachPointName")]
    public new string Name
    {
        get => base.Name;
        set => base.Name = value;
    }

    [Category("Position")]
    public double X { get => Transformation[3, 0]; set => Transformation[3, 0] = value; }

    [Category("Position")]
    public double Y { get => Transformation[3, 1]; set => Transformation[3, 1] = value; }

    [Category("Position")]
    public double Z { get => Transformation[3, 2]; set => Transformation[3, 2] = value; }

    public object Clone() => Clone(new Dictionary<Material, Material>());

    /// <summary>The kind, then "name=value" for each property the kind adds, as files keep an attach point.</summary>
    public List<string> GetValues()
    {
        var values = new List<string> { GetType().Name };
        foreach (var p in GetType().GetProperties().Where(p => p.DeclaringType != typeof(AttachedObject) && p.CanWrite
            && typeof(AttachedObject).IsAssignableFrom(p.DeclaringType)))
            values.Add(p.Name + "=" + PropertyValues.Get(this, p.Name));
        return values;
    }

    /// <summary>The attach point that GetValues described.</summary>
    public static AttachedObject FromValues(List<string> values)
    {
        AttachedObject ao = values.FirstOrDefault() switch
        {
            nameof(AttachedEffect) => new AttachedEffect(),
            nameof(AttachedLight) => new AttachedLight(LightType.Point, LightCategory.StencilShadowCasting),
            nameof(AttachedLibraryObject) => new AttachedLibraryObject(),
            nameof(AttachedPlatform) => new AttachedPlatform(true),
            _ => new AttachedObject(),
        };
        PropertyValues.Set(ao, values.Skip(1));
        return ao;
    }
}

/// <summary>A simulator effect shown at the attach point.</summary>
public class AttachedEffect : AttachedObject
{
    [Category("Effect")]
    public string EffectName { get; set; } = string.Empty;

    [Category("Effect")]
    public string EffectParameters { get; set; } = string.Empty;
}

/// <summary>A library object of the simulator, placed at the attach point.</summary>
public class AttachedLibraryObject : AttachedObject
{
    [Category("Library object")]
    public Guid LibraryObjectGuid { get; set; }

    [Category("Library object")]
    public double Scale { get; set; } = 1;
}

public enum LightType
{
    Point,
    Spot,
    Directional,
}

public enum LightCategory
{
    StencilShadowCasting,
    NonShadowCasting,
}

/// <summary>Marks a light property that only some light types have.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class LightTypeFilter : Attribute
{
    private readonly LightType[] _types;

    public LightTypeFilter(params LightType[] types) => _types = types;

    public bool Supports(LightType type) => _types.Contains(type);
}

/// <summary>A light shining from the attach point; a spot light shines along the attach point's X axis.</summary>
public class AttachedLight : AttachedObject
{
    public AttachedLight(LightType type, LightCategory category)
    {
        Type = type;
        LightCategory = category;
    }

    [Category("Light")]
    public LightType Type { get; set; }

    [Category("Light")]
    public LightCategory LightCategory { get; set; }

    [Category("Light")]
    public Color Color { get; set; } = Color.White;

    [Category("Light")]
    public double Intensity { get; set; } = 1;

    [Category("Light"), Description("The distance in metres the light reaches."), LightTypeFilter(LightType.Point, LightType.Spot)]
    public double Range { get; set; } = 10;

    [Category("Light"), Description("The angle in degrees of the fully lit cone."), LightTypeFilter(LightType.Spot)]
    public double InnerConeAngle { get; set; } = 30;

    [Category("Light"), Description("The angle in degrees beyond which nothing is lit."), LightTypeFilter(LightType.Spot)]
    public double OuterConeAngle { get; set; } = 45;
}

public enum PlatformSurface
{
    Concrete,
    Asphalt,
    Grass,
    Dirt,
    Gravel,
    Planks,
    SteelMats,
    Snow,
    Ice,
    Water,
}

/// <summary>
/// A surface aircraft and vehicles can stand on: a flat polygon in the attach point's space.
/// </summary>
public class AttachedPlatform : AttachedObject
{
    /// <param name="empty">False starts the outline as a square of 1 m around the attach point.</param>
    public AttachedPlatform(bool empty)
    {
        if (!empty)
            Outline.AddRange(new[] { new Vector3D(-0.5, -0.5, 0), new Vector3D(0.5, -0.5, 0), new Vector3D(0.5, 0.5, 0), new Vector3D(-0.5, 0.5, 0) });
    }

    [Category("Platform")]
    public PlatformSurface SurfaceType { get; set; }

    [Category("Platform"), Description("The corners in order, each as \"x y z\", separated by \";\"."), TypeConverter(typeof(OutlineConverter))]
    public List<Vector3D> Outline { get; set; } = new List<Vector3D>();

    public override SceneGraphNode Clone(Dictionary<Material, Material> materials)
    {
        var clone = (AttachedPlatform)base.Clone(materials);
        clone.Outline = Outline.Select(v => v.Clone()).ToList();
        return clone;
    }

    /// <summary>Between the outline and its text "x y z; x y z; ...".</summary>
    private class OutlineConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            ((string)value).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(corner =>
            {
                var v = corner.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                return new Vector3D(v[0], v[1], v[2]);
            }).ToList();

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) =>
            destinationType == typeof(string) && value is List<Vector3D> outline
                ? string.Join("; ", outline.Select(v => string.Join(" ", new[] { v.X, v.Y, v.Z }.Select(n => n.ToString("R", CultureInfo.InvariantCulture)))))
                : base.ConvertTo(context, culture, value, destinationType);
    }
}
