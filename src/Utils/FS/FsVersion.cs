/*
 * Lists the simulators a model can target. Undefined comes first, so it is the value of a default
 * FsVersion.
 */
namespace EvviRex.Utils.FS;

/// <summary>The flight simulators the program writes for.</summary>
public enum FsVersion
{
    Undefined,
    MicrosoftFlightSimulator2004,
    MicrosoftFlightSimulatorX,
    LockheedMartinPrepar3DV1,
    LockheedMartinPrepar3DV2,
    LockheedMartinPrepar3DV3,
    LockheedMartinPrepar3DV4,
    LockheedMartinPrepar3DV44,
    LockheedMartinPrepar3DV5,
    LockheedMartinPrepar3DV6,
    Msfs2020,
    Msfs2024
}
