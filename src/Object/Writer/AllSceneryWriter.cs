using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.Writer;

/// <summary>The scenery writers of the program: BglXWriter's sub-writers, in their order.</summary>
public class AllSceneryWriter : IAllSceneryWriter, IReaderWriterInfo
{
    /// <summary>
    /// The position in this array is the BglXWriter sub-writer index.
    /// </summary>
    private static readonly ShortFormat[] Formats = { ShortFormat.BglFs2004, ShortFormat.BglFsx, ShortFormat.BglP3Dv2, ShortFormat.BglP3Dv4, ShortFormat.BglP3Dv44 };

    private readonly BglXWriter _writer;

    public AllSceneryWriter(ITextureCache textureCache)
    {
        _writer = new BglXWriter(textureCache);
    }

    public string GetFilterString() => string.Join("|", _writer.Descriptions.Select(d => $"{d} (*.bgl)|*.bgl"));

    public int GetIndexOf(string description) => _writer.Descriptions.IndexOf(description);

    public List<string> GetDescriptions() => new List<string>(_writer.Descriptions);

    public List<ShortFormat> GetShortFormats() => Formats.ToList();

    /// <summary>
    /// There is one ".bgl" per format, so this list lines up with the descriptions.
    /// </summary>
    public List<string> GetExtensions() => Formats.Select(f => ".bgl").ToList();

    public void Write(Scenery scenery, string filename, ShortFormat format, bool showDialogs)
    {
        // A format missing from Formats, or settings that fail the check, means nothing is
        // written.
        int subWriter = System.Array.IndexOf(Formats, format);
        if (subWriter >= 0 && _writer.CheckSettingsCorrectForUsage(showDialogs, subWriter))
            _writer.Write(filename, scenery, subWriter);
    }
}
