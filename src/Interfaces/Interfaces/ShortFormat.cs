namespace EvviRex.Interfaces.Interfaces;

/// <summary>
/// The format names given on the command line with -format.
/// </summary>
public enum ShortFormat
{
    Unknown,
    X
}
