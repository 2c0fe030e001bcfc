/*
 * An export request: target file, exporter index and the scenery to write.
 */
using EvviRex.Object.DataModel;

namespace EvviRex.Interfaces.Events;

public class ExporterParametersScenery
{
    public string FileName { get; set; }
    public int ExporterIndex { get; set; }
    public Scenery Scenery { get; set; }
}
