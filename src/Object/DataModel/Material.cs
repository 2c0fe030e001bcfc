using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace EvviRex.Object.DataModel;

/// <summary>
/// The look of a model part. Every string property whose name ends in "Texture" is a texture
/// slot holding a file name, empty when unused.
/// </summary>
public partial class Material
{
    [Category("General")]
    public string Name { get; set; } = string.Empty;

    [Browsable(false)]
    public string DisplayName => Name;

    [Category("Colors")]
    public MaterialColor DiffuseColor { get; set; } = new MaterialColor(1, 1, 1, 1);

    [Category("Colors")]
    public MaterialColor SpecularColor { get; set; } = new MaterialColor(0, 0, 0, 1);

    [Category("Colors")]
    public MaterialColor EmissiveColor { get; set; } = new MaterialColor(0, 0, 0, 1);

    [Category("Colors")]
    public double SpecularPower { get; set; }

    [Category("Textures")]
    public string DiffuseTexture { get; set; } = string.Empty;

    private IEnumerable<PropertyInfo> TextureProperties() => GetType().GetProperties()
        .Where(p => p.PropertyType == typeof(string) && p.Name.EndsWith("Texture") && p.CanWrite);

    /// <summary>The file names of the used texture slots, in the order of the properties.</summary>
    public List<string> GetTextures() => TextureProperties().Select(p => (string)p.GetValue(this))
        .Where(t => !string.IsNullOrEmpty(t)).ToList();

    public bool HasTextures() => GetTextures().Count > 0;

    /// <summary>Points every slot that uses the old texture at the new one.</summary>
    public void ReplaceTexture(string oldTexture, string newTexture)
    {
        foreach (var p in TextureProperties())
            if (string.Equals((string)p.GetValue(this), oldTexture, System.StringComparison.OrdinalIgnoreCase))
                p.SetValue(this, newTexture);
    }

    public Material Clone()
    {
        var clone = (Material)MemberwiseClone();
        foreach (var p in GetType().GetProperties().Where(p => p.PropertyType == typeof(MaterialColor) && p.CanWrite))
            p.SetValue(clone, ((MaterialColor)p.GetValue(this))?.Clone());
        return clone;
    }

    public override string ToString() => DisplayName;
}

/// <summary>A colour with red, green, blue and alpha from 0 to 1.</summary>
[TypeConverter(typeof(ExpandableObjectConverter))]
public class MaterialColor
{
    public MaterialColor(double r, double g, double b, double a)
    {
        R = r;
        G = g;
        B = b;
        A = a;
    }

    public double R { get; set; }
    public double G { get; set; }
    public double B { get; set; }
    public double A { get; set; }

    [Browsable(false)]
    public System.Drawing.Color DrawingColor => System.Drawing.Color.FromArgb(ToByte(A), ToByte(R), ToByte(G), ToByte(B));

    private static int ToByte(double v) => (int)System.Math.Round(System.Math.Max(0, System.Math.Min(1, v)) * 255);

    public MaterialColor Clone() => new MaterialColor(R, G, B, A);

    public override string ToString() => $"{R:0.###}; {G:0.###}; {B:0.###}; {A:0.###}";
}
