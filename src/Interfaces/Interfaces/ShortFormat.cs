namespace EvviRex.Interfaces.Interfaces;

/// <summary>
/// The format names given on the command line with -format.
/// </summary>
public enum ShortFormat
{
    Unknown,
    X,
    BglFs2004,
    BglFsx,
    BglP3Dv2,
    BglP3Dv4,
    BglP3Dv44
}
