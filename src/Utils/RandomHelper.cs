using System;

namespace EvviRex.Utils;

public static class RandomHelper
{
    public static Random Instance { get; } = new Random();
}
