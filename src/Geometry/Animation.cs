using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Geometry;

public enum AnimationType
{
    Any,
    Rotation,
    Translation,
    Scale
}

/// <summary>
/// A named animation of one scene graph node: keys of rotation, translation and scale, each at
/// its time in frames.
/// </summary>
public partial class Animation
{
    /// <summary>Kept by clones, so a clone stands for the same animation, e.g. in the renderer state.</summary>
    public Guid Guid { get; private set; } = Guid.NewGuid();

    public string Name { get; set; } = string.Empty;

    public List<AnimationKey> Keys { get; } = new List<AnimationKey>();

    /// <summary>The declared length in frames.</summary>
    public double Length { get; set; }

    /// <summary>The time of the last key.</summary>
    public double GetLength() => Keys.Count == 0 ? 0 : Keys.Max(k => k.Time);

    public bool HasType(AnimationType type) => type switch
    {
        AnimationType.Rotation => Keys.OfType<AnimationKeyRotation>().Any(),
        AnimationType.Translation => Keys.OfType<AnimationKeyTranslation>().Any(),
        AnimationType.Scale => Keys.OfType<AnimationKeyScale>().Any(),
        _ => Keys.Count > 0,
    };

    public void AddKey(AnimationKey key, bool sort)
    {
        Keys.Add(key);
        if (sort)
            SortKeys();
        if (GetLength() > Length)
            Length = GetLength();
    }

    public void RemoveKeyAt(int index)
    {
        Keys.RemoveAt(index);
    }

    public void SortKeys()
    {
        var sorted = Keys.OrderBy(k => k.Time).ToList();
        Keys.Clear();
        Keys.AddRange(sorted);
    }

    public object Clone()
    {
        var clone = new Animation { Guid = Guid, Name = Name, Length = Length };
        clone.Keys.AddRange(Keys.Select(k => k.Clone()));
        return clone;
    }
}

public abstract class AnimationKey
{
    protected AnimationKey(double time)
    {
        Time = time;
    }

    public double Time { get; protected set; }

    /// <summary>Sets the time and the values; w is used by rotation keys only.</summary>
    public abstract void UpdateValues(double time, double x, double y, double z, double w);

    public AnimationKey Clone() => (AnimationKey)MemberwiseClone();
}

/// <summary>A key of three values, a translation or a scale.</summary>
public abstract class AnimationKeyVector : AnimationKey
{
    protected AnimationKeyVector(double time, double x, double y, double z) : base(time)
    {
        UpdateValues(time, x, y, z, 0);
    }

    public double X { get; private set; }
    public double Y { get; private set; }
    public double Z { get; private set; }

    public override void UpdateValues(double time, double x, double y, double z, double w)
    {
        Time = time;
        X = x;
        Y = y;
        Z = z;
    }
}

public class AnimationKeyTranslation : AnimationKeyVector
{
    public AnimationKeyTranslation(double time, double x, double y, double z) : base(time, x, y, z)
    {
    }
}

public class AnimationKeyScale : AnimationKeyVector
{
    public AnimationKeyScale(double time, double x, double y, double z) : base(time, x, y, z)
    {
    }
}

/// <summary>A rotation as the quaternion (Q0, Q1, Q2, Q3) = (x, y, z, w).</summary>
public class AnimationKeyRotation : AnimationKey
{
    public AnimationKeyRotation(double time, double q0, double q1, double q2, double q3) : base(time)
    {
        UpdateValues(time, q0, q1, q2, q3);
    }

    public double Q0 { get; private set; }
    public double Q1 { get; private set; }
    public double Q2 { get; private set; }
    public double Q3 { get; private set; }

    public override void UpdateValues(double time, double x, double y, double z, double w)
    {
        Time = time;
        Q0 = x;
        Q1 = y;
        Q2 = z;
        Q3 = w;
    }
}
