using EvviRex.Texture.Object;

namespace EvviRex.Interfaces.Interfaces;

/// <summary>
/// The texture images of the program, kept by full file path. An image put into the cache (an edit not yet
/// written) is found under its path even when no such file exists.
/// </summary>
public interface ITextureCache
{
    /// <summary>The image of the file at path, loaded on first use; null when it cannot be loaded.</summary>
    ITextureImage GetTexture(string path);

    /// <summary>Keeps image under path in place of the file's own image.</summary>
    void SetTexture(string path, ITextureImage image);

    /// <summary>Remembers which images the cache holds now.</summary>
    void SaveState();

    /// <summary>Goes back to the images remembered by SaveState, dropping what was added or replaced since.</summary>
    void RestoreState();
}
