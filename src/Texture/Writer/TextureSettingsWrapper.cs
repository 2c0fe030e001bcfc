using EvviRex.Interfaces.Interfaces;
using EvviRex.Texture.Object;
using System.ComponentModel;

namespace EvviRex.Texture.Writer;

/// <summary>The texture settings, read from and written to TextureSettings.Default; they are saved when the program ends.</summary>
public class TextureSettingsWrapper : ISettingsWrapper
{
    [Description("Which row a written texture starts with: TopLeft the top row, BottomLeft the bottom row (the image flipped vertically)")]
    [Category("Textures")]
    public TextureOrigin TextureOriginWrite
    {
        get => TextureSettings.Default.TextureOriginWrite;
        set => TextureSettings.Default.TextureOriginWrite = value;
    }
}
