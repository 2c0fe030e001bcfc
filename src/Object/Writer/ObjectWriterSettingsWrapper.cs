using EvviRex.Interfaces.Interfaces;
using System.ComponentModel;

namespace EvviRex.Object.Writer;

/// <summary>The settings of the object writers, read and written through ObjectWriterSettings.Default; they are saved when the program ends.</summary>
public class ObjectWriterSettingsWrapper : ISettingsWrapper
{
    [Description("Write the parts that share a material, LOD and place as one mesh")]
    [Category("Object writer")]
    public bool DrawcallBatching
    {
        get => ObjectWriterSettings.Default.DrawcallBatching;
        set => ObjectWriterSettings.Default.DrawcallBatching = value;
    }
}
