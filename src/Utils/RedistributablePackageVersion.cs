namespace EvviRex.Utils;

public enum RedistributablePackageVersion
{
    VCRedist2022
}
