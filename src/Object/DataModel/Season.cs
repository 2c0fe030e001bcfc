using System;

namespace EvviRex.Object.DataModel;

/// <summary>The seasons a ground polygon may have its own textures for, in the order of the .mgp file.</summary>
public enum Season
{
    Spring,
    Summer,
    Fall,
    Winter,
    HardWinter
}

/// <summary>
/// Which seasons an object's seasonal textures are used in and from which day of the year (1 to 365) to which;
/// an end day before the start day runs over the new year.
/// </summary>
public class SeasonSettings
{
    private readonly bool[] _active = { true, true, true, true, false };
    private readonly int[] _startDay = { 60, 152, 244, 335, 1 };
    private readonly int[] _endDay = { 151, 243, 334, 59, 59 };

    public void SetSeason(Season season, bool active, int startDay, int endDay)
    {
        _active[(int)season] = active;
        _startDay[(int)season] = startDay;
        _endDay[(int)season] = endDay;
    }

    public bool IsActive(Season season) => _active[(int)season];

    public int StartDay(Season season) => _startDay[(int)season];

    public int EndDay(Season season) => _endDay[(int)season];

    public SeasonSettings Clone()
    {
        var clone = new SeasonSettings();
        foreach (Season season in Enum.GetValues(typeof(Season)))
            clone.SetSeason(season, IsActive(season), StartDay(season), EndDay(season));
        return clone;
    }
}
