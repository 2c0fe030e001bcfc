using System;
using System.Linq;

namespace EvviRex.Object.DataModel;

/// <summary>The sets of material properties the material editor shows: Normal shows all, each other mode those
/// whose SupportedViewMode attribute names it.</summary>
public enum MaterialViewMode
{
    Normal,
    Advanced,
    Aerofly,
    FlightSimulator2004,
    FlightSimulatorX,
    XPlane,
    MicrosoftFlightSimulator2020,
    MicrosoftFlightSimulator2024,
    IvaoFm,
    Basic
}

/// <summary>The MSFS material types.</summary>
public enum MaterialType
{
    Standard,
    GeoDecal,
    Glass,
    Windshield,
    Invisible
}

/// <summary>How the textures of a model are laid out: Default as the FS simulators take them, Msfs with the
/// normal maps in the usual layout and the PBR textures MSFS takes.</summary>
public enum TextureLayoutStyle
{
    Default,
    Msfs
}

/// <summary>The view modes a material property is shown in.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class SupportedViewMode : Attribute
{
    private readonly MaterialViewMode[] _modes;

    public SupportedViewMode(params MaterialViewMode[] modes) => _modes = modes;

    public bool Supports(MaterialViewMode mode) => mode == MaterialViewMode.Normal || _modes.Contains(mode);
}

/// <summary>The MSFS material types a material property applies to; none listed means all.</summary>
[AttributeUsage(AttributeTargets.Property)]
public class MsfsMaterialType : Attribute
{
    private readonly MaterialType[] _types;

    public MsfsMaterialType(params MaterialType[] types) => _types = types;

    public bool Supports(MaterialType type) => _types.Length == 0 || _types.Contains(type);
}

/// <summary>A property whose value differs between two materials, with the value of each.</summary>
public class Varience
{
    public string Prop;
    public object valA;
    public object valB;
}
