using System;

namespace EvviRex.Coordinates;

/// <summary>Latitude and longitude near a point, on a sphere of the WGS 84 equator radius.</summary>
public static class WorldCoordinates
{
    public const double MetresPerDegree = 6378137 * Math.PI / 180;

    /// <summary>The point east and north metres away from latitude, longitude (degrees).</summary>
    public static (double Latitude, double Longitude) Offset(double latitude, double longitude, double east, double north) =>
        (latitude + north / MetresPerDegree, longitude + east / (MetresPerDegree * Math.Cos(latitude * Math.PI / 180)));
}
