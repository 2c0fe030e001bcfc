using EvviRex.Utils.FS;
using System;

namespace EvviRex.Object.DataModel;

/// <summary>How dense the scenery must be set for an object to show.</summary>
public enum ImageComplexity
{
    VerySparse,
    Sparse,
    Normal,
    Dense,
    VeryDense
}

/// <summary>Where and how something is placed in the world.</summary>
public class GenericPlacement
{
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    /// <summary>Metres, above sea level or, with AltIsAgl, above the ground.</summary>
    public double Altitude { get; set; }
    public bool AltIsAgl { get; set; } = true;
    /// <summary>Degrees from true north.</summary>
    public double Heading { get; set; }
    public double Scale { get; set; } = 1;
    public ImageComplexity ImageComplexity { get; set; } = ImageComplexity.Normal;
    public bool NoCrash { get; set; }
    public bool NoAutogenSuppresion { get; set; }
    /// <summary>The simulator the placement is written for; Undefined leaves it to the writer.</summary>
    public FsVersion FSVersion { get; set; }
}

/// <summary>The placement of the object model with the same Guid.</summary>
public class ObjectPlacement : GenericPlacement
{
    public ObjectPlacement(double latitude, double longitude, Guid guid, ImageComplexity imageComplexity = ImageComplexity.Normal)
    {
        Latitude = latitude;
        Longitude = longitude;
        Guid = guid;
        ImageComplexity = imageComplexity;
    }

    public Guid Guid { get; set; }
}
