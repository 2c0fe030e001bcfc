using System.Drawing;

namespace EvviRex.Texture.Object;

/// <summary>A texture held as a 32-bit ARGB bitmap.</summary>
public interface ITextureImage
{
    Image Image { get; }

    /// <summary>The file the image was read from (the texture name for generated images).</summary>
    string Path { get; }

    TextureFormat SourceFormat { get; }

    int Width { get; }

    int Height { get; }

    /// <summary>A new image of the given size; mode 0 filters bicubically, any other mode takes the nearest pixel.</summary>
    ITextureImage Resize(int width, int height, int mode);

    /// <summary>A new image with the rows in reverse order.</summary>
    ITextureImage VerticalFlip();

    /// <summary>Sets one channel of every pixel to value, in place.</summary>
    void SetChannel(TextureChannel channel, byte value);
}

/// <summary>The file format an image was read from; Unknown for generated images.</summary>
public enum TextureFormat
{
    Unknown,
    BMP,
    PNG,
    JPG,
    DDS
}

public enum TextureChannel
{
    R,
    G,
    B,
    A
}

/// <summary>Which row of the image a written texture file starts with: TopLeft writes the top row first,
/// BottomLeft writes the image flipped vertically so the bottom row comes first.</summary>
public enum TextureOrigin
{
    TopLeft,
    BottomLeft
}
