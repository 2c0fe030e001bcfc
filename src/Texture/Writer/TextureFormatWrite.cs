namespace EvviRex.Texture.Writer;

/// <summary>The formats textures are written in. The names are shown to the user and parsed back.</summary>
public enum TextureFormatWrite
{
    /// <summary>24-bit BMP, no alpha.</summary>
    BMP,

    /// <summary>DDS, BC1 (DXT1): 1-bit alpha.</summary>
    DDS_DXT1,

    /// <summary>DDS, BC3 (DXT5): full alpha.</summary>
    DTX5,

    /// <summary>DDS, uncompressed 32-bit with alpha.</summary>
    DAA,

    /// <summary>DDS, BC3 (DXT5) with the alpha made opaque.</summary>
    BC3NOALPHA
}

/// <summary>The size textures are converted to.</summary>
public enum TextureSizeType
{
    Unchanged,
    PowerTwo,
    MultipleOfFour,
    X256x256,
    X512x512,
    X1024x1024,
    X2048x2048,
    X4096x4096
}
