using EvviRex.Texture.Object;
using EvviRex.Texture.Writer;

namespace EvviRex.Interfaces.Interfaces;

public interface ITextureWriter
{
    /// <summary>Writes image to filename in format, rows top row first.</summary>
    void Write(ITextureImage image, string filename, TextureFormatWrite format);
}
