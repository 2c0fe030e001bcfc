/*
 * Describes how a model part looks and gives the material editor what it needs to filter, compare,
 * copy and convert that look. Each property carries SupportedViewMode and, when it is shown in the
 * MSFS modes, MsfsMaterialType; their Supports methods decide where the property belongs. Texture
 * slots are found by reflection, so a new writable string property ending in Texture joins
 * GetTextures and ReplaceTexture without further code. MaterialColor values turn into text through
 * MaterialColorConverter, both in the property grid and in DetailedCompare, and Clone copies each
 * writable colour property.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using static EvviRex.Object.DataModel.MaterialViewMode;

namespace EvviRex.Object.DataModel;

/// <summary>
/// The look of a model part. Every string property whose name ends in "Texture" is a texture
/// slot holding a file name, empty when unused.
/// </summary>
public partial class Material
{
    // The view modes each property is shown in (Normal shows all) and, for the MSFS modes, the material
    // types it applies to (none listed: all types).

    [Category("General")]
    [SupportedViewMode(Basic, Advanced, Aerofly, FlightSimulator2004, FlightSimulatorX, XPlane, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024, IvaoFm)]
    [MsfsMaterialType]
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// This property is hidden and read-only, so DetailedCompare skips it; ToString returns it.
    /// </summary>
    [Browsable(false)]
    public string DisplayName => Name;

    /// <summary>
    /// Of the properties shown in the MSFS modes, only Name, MaterialType, DoubleSided and NoShadow
    /// list no types. They are therefore the only ones whose Supports returns true for Invisible.
    /// </summary>
    [Category("General")]
    [Description("The MSFS material type, which tells the simulator how to draw the material")]
    [SupportedViewMode(Advanced, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType]
    public MaterialType MaterialType { get; set; }

    /// <summary>
    /// DiffuseColor is one of the three properties shown in Basic mode, with Name and
    /// DiffuseTexture; it defaults to opaque white.
    /// </summary>
    [Category("Colors")]
    [SupportedViewMode(Basic, Advanced, Aerofly, FlightSimulator2004, FlightSimulatorX, XPlane, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024, IvaoFm)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal, MaterialType.Glass, MaterialType.Windshield)]
    public MaterialColor DiffuseColor { get; set; } = new MaterialColor(1, 1, 1, 1);

    /// <summary>
    /// Defaults to black with full alpha and is not shown in either MSFS mode.
    /// </summary>
    [Category("Colors")]
    [SupportedViewMode(Advanced, Aerofly, FlightSimulator2004, FlightSimulatorX, XPlane, IvaoFm)]
    public MaterialColor SpecularColor { get; set; } = new MaterialColor(0, 0, 0, 1);

    [Category("Colors")]
    [SupportedViewMode(Advanced, Aerofly, FlightSimulator2004, FlightSimulatorX, XPlane, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal)]
    public MaterialColor EmissiveColor { get; set; } = new MaterialColor(0, 0, 0, 1);

    [Category("Colors")]
    [Description("The sharpness of the highlight; AeroFly materials hold it as a gloss from 0 to 1")]
    [SupportedViewMode(Advanced, Aerofly, FlightSimulator2004, FlightSimulatorX, XPlane, IvaoFm)]
    public double SpecularPower { get; set; }

    [Category("PBR")]
    [SupportedViewMode(Advanced, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal)]
    public double MetallicFactor { get; set; }

    /// <summary>
    /// The defaults describe a fully rough, non-metallic surface: roughness 1, metalness 0.
    /// </summary>
    [Category("PBR")]
    [SupportedViewMode(Advanced, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal, MaterialType.Glass, MaterialType.Windshield)]
    public double RoughnessFactor { get; set; } = 1;

    [Category("PBR")]
    [Description("How strongly glass and windshields reflect, from 0 to 1")]
    [SupportedViewMode(Advanced, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType(MaterialType.Glass, MaterialType.Windshield)]
    public double GlassReflectionFactor { get; set; } = 1;

    /// <summary>
    /// Every texture slot defaults to the empty string rather than null, and GetTextures treats
    /// that as unused.
    /// </summary>
    [Category("Textures")]
    [SupportedViewMode(Basic, Advanced, Aerofly, FlightSimulator2004, FlightSimulatorX, XPlane, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024, IvaoFm)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal, MaterialType.Glass, MaterialType.Windshield)]
    public string DiffuseTexture { get; set; } = string.Empty;

    [Category("Textures")]
    [SupportedViewMode(Advanced, FlightSimulatorX, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal)]
    public string DetailTexture { get; set; } = string.Empty;

    [Category("Textures")]
    [Description("How often the detail texture repeats across the diffuse texture")]
    [SupportedViewMode(Advanced, FlightSimulatorX, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal)]
    public double DetailScale { get; set; } = 1;

    [Category("Textures")]
    [Description("The normal map: in the flight simulator layout for FS, in the usual layout for the other simulators")]
    [SupportedViewMode(Advanced, Aerofly, FlightSimulatorX, XPlane, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024, IvaoFm)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal, MaterialType.Glass, MaterialType.Windshield)]
    public string BumpTexture { get; set; } = string.Empty;

    [Category("Textures")]
    [Description("Specular colour, with the gloss in the alpha channel")]
    [SupportedViewMode(Advanced, Aerofly, FlightSimulatorX)]
    public string SpecularTexture { get; set; } = string.Empty;

    [Category("Textures")]
    [Description("Occlusion in red, roughness in green and metalness in blue")]
    [SupportedViewMode(Advanced, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal)]
    public string MetallicTexture { get; set; } = string.Empty;

    [Category("Textures")]
    [Description("The night or emissive texture; empty for none")]
    [SupportedViewMode(Advanced, Aerofly, FlightSimulator2004, FlightSimulatorX, XPlane, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType(MaterialType.Standard, MaterialType.GeoDecal)]
    public string EmissiveTexture { get; set; } = string.Empty;

    /// <summary>
    /// This is a bool whose name ends in Textures, so TextureProperties does not count it as a
    /// slot.
    /// </summary>
    [Category("Textures")]
    [Description("The textures have a version per season in the seasonal texture folders")]
    [SupportedViewMode(Advanced, FlightSimulator2004, FlightSimulatorX)]
    public bool HasSeasonalTextures { get; set; }

    [Category("Rendering")]
    [SupportedViewMode(Advanced, Aerofly, XPlane, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024, IvaoFm)]
    [MsfsMaterialType]
    public bool DoubleSided { get; set; }

    [Category("Rendering")]
    [Description("The material does not write to the depth buffer")]
    [SupportedViewMode(Advanced, FlightSimulator2004, FlightSimulatorX)]
    public bool NoZWrite { get; set; }

    [Category("Rendering")]
    [SupportedViewMode(Advanced, FlightSimulatorX, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType]
    public bool NoShadow { get; set; }

    [Category("Rendering")]
    [Description("Depth offset that draws the material over coplanar surfaces, e.g. markings on a ground polygon")]
    [SupportedViewMode(Advanced, FlightSimulator2004, FlightSimulatorX, MicrosoftFlightSimulator2020, MicrosoftFlightSimulator2024)]
    [MsfsMaterialType(MaterialType.GeoDecal)]
    public double ZBias { get; set; }

    [Category("Rendering")]
    [Description("The distance in metres up to which the material is drawn; 0 for always")]
    [SupportedViewMode(Advanced, FlightSimulatorX, XPlane, IvaoFm)]
    public int VisibilityRange { get; set; }

    /// <summary>
    /// The runtime type is used, so texture properties added by a derived type also count.
    /// </summary>
    private IEnumerable<PropertyInfo> TextureProperties() => GetType().GetProperties()
        .Where(p => p.PropertyType == typeof(string) && p.Name.EndsWith("Texture") && p.CanWrite);

    /// <summary>The file names of the used texture slots, in the order of the properties.</summary>
    public List<string> GetTextures() => TextureProperties().Select(p => (string)p.GetValue(this))
        .Where(t => !string.IsNullOrEmpty(t)).ToList();

    /// <summary>
    /// True when at least one slot holds a non-empty name.
    /// </summary>
    public bool HasTextures() => GetTextures().Count > 0;

    /// <summary>Points every slot that uses the old texture at the new one.</summary>
    public void ReplaceTexture(string oldTexture, string newTexture)
    {
        // Matching ignores case and every slot is checked, so a file used in two slots is replaced
        // in both. An empty oldTexture matches every unused slot.
        foreach (var p in TextureProperties())
            if (string.Equals((string)p.GetValue(this), oldTexture, System.StringComparison.OrdinalIgnoreCase))
                p.SetValue(this, newTexture);
    }

    /// <summary>The look properties (all but the name) whose values differ from those of other.</summary>
    public List<Varience> DetailedCompare(Material other)
    {
        var differences = new List<Varience>();
        // TypeDescriptor is used rather than reflection, so Browsable and ReadOnly attributes and
        // each property's type converter are honoured.
        foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(this))
        {
            // Values are compared as invariant text from each property's converter. Colours
            // therefore go through MaterialColorConverter and count as equal when they agree to
            // three decimals, e.g. R 0.5 and 0.5004 both give "0.5".
            if (p.IsBrowsable && !p.IsReadOnly && p.Name != nameof(Name)
                && p.Converter.ConvertToInvariantString(p.GetValue(this)) != p.Converter.ConvertToInvariantString(p.GetValue(other)))
                differences.Add(new Varience { Prop = p.Name, valA = p.GetValue(this), valB = p.GetValue(other) });
        }
        // The list is empty when every compared property matches. valA and valB hold the raw
        // values, not their text.
        return differences;
    }

    /// <summary>
    /// ModelPart.Clone calls this through its dictionary, so parts that share one material also
    /// share one clone.
    /// </summary>
    public Material Clone()
    {
        // MemberwiseClone copies references, so without the loop below an edit to the clone's
        // colour would also change this material.
        var clone = (Material)MemberwiseClone();
        // Each writable MaterialColor property gets a fresh copy, and a null colour stays null.
        // Strings need no copy because they are immutable.
        foreach (var p in GetType().GetProperties().Where(p => p.PropertyType == typeof(MaterialColor) && p.CanWrite))
            p.SetValue(clone, ((MaterialColor)p.GetValue(this))?.Clone());
        return clone;
    }

    public override string ToString() => DisplayName;
}

/// <summary>A colour with red, green, blue and alpha from 0 to 1.</summary>
[TypeConverter(typeof(MaterialColorConverter))]
public class MaterialColor
{
    /// <summary>
    /// Components are stored as given, without clamping; only DrawingColor limits them to 0 to 1.
    /// </summary>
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

    /// <summary>
    /// Alpha comes first because Color.FromArgb takes it in that position.
    /// </summary>
    [Browsable(false)]
    public System.Drawing.Color DrawingColor => System.Drawing.Color.FromArgb(ToByte(A), ToByte(R), ToByte(G), ToByte(B));

    /// <summary>
    /// The value is clamped to 0..1, scaled to 0..255 and rounded to even at the midpoint: 1.2
    /// gives 255, -0.1 gives 0, and 0.5 gives 127.5, which rounds to 128.
    /// </summary>
    private static int ToByte(double v) => (int)System.Math.Round(System.Math.Max(0, System.Math.Min(1, v)) * 255);

    /// <summary>
    /// Returns a new instance, which Material.Clone relies on so that copies don't share colours.
    /// </summary>
    public MaterialColor Clone() => new MaterialColor(R, G, B, A);

    /// <summary>
    /// The current culture sets the decimal separator, e.g. "1; 0,5; 0; 1" where decimals are
    /// written with commas.
    /// </summary>
    public override string ToString() => ToString(CultureInfo.CurrentCulture);

    /// <summary>
    /// At most three decimals are kept, so 0.12345 shows as 0.123, and that loss carries through a
    /// round trip via the converter. The "; " separator can't clash with a decimal comma.
    /// </summary>
    public string ToString(CultureInfo culture) => string.Join("; ", new[] { R, G, B, A }.Select(v => v.ToString("0.###", culture)));
}

/// <summary>Shows a MaterialColor expandable and as text "r; g; b; a", and reads it back from that text.</summary>
public class MaterialColorConverter : ExpandableObjectConverter
{
    /// <summary>
    /// Text is accepted in addition to whatever the base converter takes.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType) =>
        sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        // Anything that isn't text goes to the base converter.
        if (!(value is string text))
            return base.ConvertFrom(context, culture, value);
        // Splitting is on ';' only, and double.Parse accepts the leading space left by "; ". A
        // null culture falls back to the current culture, as in ConvertTo, so text read and
        // written in one culture matches.
        var v = text.Split(';').Select(t => double.Parse(t, culture ?? CultureInfo.CurrentCulture)).ToArray();
        // Three numbers give an opaque colour with alpha 1. Numbers after the fourth are ignored,
        // and text with fewer than three numbers can't be read.
        return new MaterialColor(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1);
    }

    /// <summary>
    /// The property grid uses this to show the colour, and Material.DetailedCompare calls it with
    /// the invariant culture.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType) =>
        destinationType == typeof(string) && value is MaterialColor color
            ? color.ToString(culture ?? CultureInfo.CurrentCulture)
            : base.ConvertTo(context, culture, value, destinationType);
}
