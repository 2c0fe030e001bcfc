using System;
using System.Collections.Specialized;
using System.Linq;

namespace EvviRex.Utils;

/// <summary>The list of recently used files, most recent first.</summary>
public static class LastOpenedFiles
{
    public const int MaxFiles = 10;

    /// <summary>The list with filename put first, once (names compared without case), and at most MaxFiles long.</summary>
    public static StringCollection SetRecentlyUsedFile(string filename, StringCollection recentlyUsedFiles)
    {
        var files = new StringCollection { filename };
        foreach (var file in (recentlyUsedFiles ?? new StringCollection()).Cast<string>()
            .Where(f => !string.Equals(f, filename, StringComparison.OrdinalIgnoreCase)).Take(MaxFiles - 1))
            files.Add(file);
        return files;
    }
}
