using BCnEncoder.Encoder;
using BCnEncoder.Shared;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Texture.Object;
using System.IO;
using System.Text;

namespace EvviRex.Texture.Writer;

/// <summary>
/// Writes textures as 24-bit BMP or as DDS with a full chain of mipmaps, block compressed by BCnEncoder.Net.
/// </summary>
public class AllTextureWriter : ITextureWriter
{
    /// <summary>The file extension of a format, with its dot.</summary>
    public static string GetExtension(TextureFormatWrite format) => format == TextureFormatWrite.BMP ? ".bmp" : ".dds";

    public void Write(ITextureImage image, string filename, TextureFormatWrite format)
    {
        TextureImage source = TextureImage.From(image);
        byte[] pixels = source.GetPixels();
        using (var writer = new BinaryWriter(File.Create(filename)))
        {
            if (format == TextureFormatWrite.BMP)
            {
                WriteBmp(writer, source.Width, source.Height, pixels);
            }
            else
            {
                WriteDds(writer, source.Width, source.Height, pixels, format);
            }
        }
    }

    private static void WriteBmp(BinaryWriter writer, int width, int height, byte[] pixels)
    {
        int stride = (width * 3 + 3) & ~3;
        writer.Write(Encoding.ASCII.GetBytes("BM"));
        writer.Write(54 + stride * height);
        writer.Write(0);
        writer.Write(54);
        writer.Write(40);
        writer.Write(width);
        writer.Write(height);
        writer.Write((short)1);
        writer.Write((short)24);
        writer.Write(0);
        writer.Write(stride * height);
        writer.Write(2835);
        writer.Write(2835);
        writer.Write(0);
        writer.Write(0);
        // Rows from the bottom, each pixel blue, green, red.
        var row = new byte[stride];
        for (int y = height - 1; y >= 0; y--)
        {
            for (int x = 0; x < width; x++)
            {
                System.Array.Copy(pixels, (y * width + x) * 4, row, x * 3, 3);
            }

            writer.Write(row);
        }
    }

    private static void WriteDds(BinaryWriter writer, int width, int height, byte[] pixels, TextureFormatWrite format)
    {
        var rgba = new byte[pixels.Length];
        bool transparent = false;
        for (int i = 0; i < pixels.Length; i += 4)
        {
            rgba[i] = pixels[i + 2];
            rgba[i + 1] = pixels[i + 1];
            rgba[i + 2] = pixels[i];
            rgba[i + 3] = format == TextureFormatWrite.BC3NOALPHA ? byte.MaxValue : pixels[i + 3];
            transparent |= rgba[i + 3] < 128;
        }

        // BC1 keeps pixels under half alpha as transparent black when the image has any.
        CompressionFormat compression = format == TextureFormatWrite.DDS_DXT1 ? (transparent ? CompressionFormat.Bc1WithAlpha : CompressionFormat.Bc1)
            : format == TextureFormatWrite.DAA ? CompressionFormat.Bgra : CompressionFormat.Bc3;
        var encoder = new BcEncoder(compression);
        encoder.OutputOptions.GenerateMipMaps = true;
        // Fast keeps a 2048x2048 texture to about a second; the better modes take many times as long.
        encoder.OutputOptions.Quality = CompressionQuality.Fast;
        byte[][] levels = encoder.EncodeToRawBytes(rgba, width, height, PixelFormat.Rgba32);
        bool compressed = compression != CompressionFormat.Bgra;

        // DDS_HEADER: flags CAPS | HEIGHT | WIDTH | PIXELFORMAT | MIPMAPCOUNT and LINEARSIZE (compressed) or PITCH;
        // then the size of the top level (compressed) or of one row.
        writer.Write(Encoding.ASCII.GetBytes("DDS "));
        writer.Write(124);
        writer.Write(0x1 | 0x2 | 0x4 | 0x1000 | 0x20000 | (compressed ? 0x80000 : 0x8));
        writer.Write(height);
        writer.Write(width);
        writer.Write(compressed ? levels[0].Length : width * 4);
        writer.Write(0);
        writer.Write(levels.Length);
        writer.Write(new byte[11 * 4]);

        // DDS_PIXELFORMAT: FOURCC DXT1/DXT5, or RGB | ALPHAPIXELS with 32 bits in the order blue, green, red, alpha.
        writer.Write(32);
        writer.Write(compressed ? 0x4 : 0x1 | 0x40);
        writer.Write(Encoding.ASCII.GetBytes(!compressed ? "\0\0\0\0" : compression == CompressionFormat.Bc3 ? "DXT5" : "DXT1"));
        writer.Write(compressed ? 0 : 32);
        writer.Write(compressed ? 0 : 0x00FF0000);
        writer.Write(compressed ? 0 : 0x0000FF00);
        writer.Write(compressed ? 0 : 0x000000FF);
        writer.Write(compressed ? 0 : unchecked((int)0xFF000000));

        // Caps: TEXTURE, with COMPLEX | MIPMAP when there is more than one level; caps2 to caps4 and reserved.
        writer.Write(0x1000 | (levels.Length > 1 ? 0x8 | 0x400000 : 0));
        writer.Write(new byte[4 * 4]);
        foreach (byte[] level in levels)
        {
            writer.Write(level);
        }
    }
}
