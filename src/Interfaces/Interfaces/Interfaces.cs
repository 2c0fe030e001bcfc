using EvviRex.Object.DataModel;
using System.Collections.Generic;

namespace EvviRex.Interfaces.Interfaces;

/// <summary>
/// Names, formats and file extensions of a reader or writer. The lists are fresh copies in one
/// order, so the same index is the same format in each.
/// </summary>
public interface IReaderWriterInfo
{
    string GetFilterString();
    int GetIndexOf(string description);
    List<string> GetDescriptions();
    List<ShortFormat> GetShortFormats();
    List<string> GetExtensions();
}

public interface IAllObjectReader
{
    /// <summary>Reads a file into a new Scenery, or returns null when it cannot be read.</summary>
    object ReadObject(string filename);
    void CleanUp();
}

public interface IAllObjectWriter
{
    List<ShortFormat> GetShortFormats();

    /// <summary>Writes the object to the file in the format; showDialogs is false for the callers that run unattended.</summary>
    void Write(ObjectModel objectModel, string filename, ShortFormat format, bool showDialogs);
}

/// <summary>Marker of the classes whose properties are settings of the program.</summary>
public interface ISettingsWrapper
{
}

public interface IAllSceneryWriter
{
    List<ShortFormat> GetShortFormats();

    /// <summary>Writes the scenery to the file in the format; showDialogs is false for the callers that run unattended.</summary>
    void Write(Scenery scenery, string filename, ShortFormat format, bool showDialogs);
}
