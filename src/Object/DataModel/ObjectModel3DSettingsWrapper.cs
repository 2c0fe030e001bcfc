/*
 * Presents the placement default as one editable setting whose getter and setter pass straight
 * through to the shared ObjectModel3DSettings instance.
 */
using EvviRex.Interfaces.Interfaces;
using System.ComponentModel;

namespace EvviRex.Object.DataModel;

/// <summary>The settings of new object placements, read and written through ObjectModel3DSettings.Default.</summary>
public class ObjectModel3DSettingsWrapper : ISettingsWrapper
{
    /// <summary>
    /// Description and Category are what a property grid shows and groups by.
    /// </summary>
    [Description("The image complexity a new placement gets: the scenery density the simulator must be set to for the object to show")]
    [Category("Placement")]
    public ImageComplexity DefaultImageComplexity { get => ObjectModel3DSettings.Default.DefaultImageComplexity; set => ObjectModel3DSettings.Default.DefaultImageComplexity = value; }
}
