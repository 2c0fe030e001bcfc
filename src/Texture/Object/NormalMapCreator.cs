namespace EvviRex.Texture.Object;

/// <summary>
/// Turns a tangent-space normal map (X in red, Y in green, Z in blue) into the layout of a flight simulator normal
/// map and back. The rule: X moves to the alpha channel, which block compression keeps best, and red takes the
/// former alpha; Y stays in green but inverted, since the simulator's Y axis points the other way; blue (Z) stays.
/// The rule is its own inverse, so ConvertTextureImageBack undoes ConvertTextureImage exactly.
/// </summary>
public static class NormalMapCreator
{
    public static ITextureImage ConvertTextureImage(ITextureImage image) => Swizzle(image);

    public static ITextureImage ConvertTextureImageBack(ITextureImage image) => Swizzle(image);

    private static ITextureImage Swizzle(ITextureImage image)
    {
        TextureImage source = TextureImage.From(image);
        byte[] pixels = source.GetPixels();
        for (int i = 0; i < pixels.Length; i += 4)
        {
            // Bytes: blue, green, red, alpha.
            byte red = pixels[i + 2];
            pixels[i + 1] = (byte)(255 - pixels[i + 1]);
            pixels[i + 2] = pixels[i + 3];
            pixels[i + 3] = red;
        }

        return TextureImage.FromPixels(source.Width, source.Height, pixels, source.Path, source.SourceFormat);
    }
}
