/*
 * Checks texture size rounding, writes a two-colour bitmap in each output format and reads it back
 * through TextureCache, and runs a normal map conversion forward and back. It also finds a texture
 * in a folder beside the model and shows that TextureCache.RestoreState drops edits made after
 * SaveState.
 */
using EvviRex.Object.DataModel;
using EvviRex.Texture.Object;
using EvviRex.Texture.Writer;
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class TextureTests : TempFolder
{
    /// <summary>
    /// For 600x300, 600 is 88 from 512 and 424 from 1024, so it rounds to 512. 768 lies halfway
    /// between 512 and 1024 and goes up, as 6 goes up to 8. Bigger is always strictly larger, so
    /// 512 gives 1024 and 1 gives 2. For multiples of four, 1 rounds to 4, 5 to 4 and 6 to 8.
    /// </summary>
    [Theory]
    // width, height, smaller, bigger, nearest power of two, is power of two, nearest multiple of four, is multiple of four
    [InlineData(600, 300, "512x256", "1024x512", "512x256", false, "600x300", true)]
    [InlineData(768, 6, "512x4", "1024x8", "1024x8", false, "768x8", false)]
    [InlineData(512, 1, "256x1", "1024x2", "512x1", true, "512x4", false)]
    [InlineData(1, 5, "1x4", "2x8", "1x4", false, "4x4", false)]
    public void TextureSizeRounding(int width, int height, string smaller, string bigger, string nearestPower, bool isPower, string nearestFour, bool isFour)
    {
        var size = new TextureSize(width, height);
        Assert.Equal(smaller, size.GetSmallerPowerOfTwo().ToString());
        Assert.Equal(bigger, size.GetBiggerPowerOfTwo().ToString());
        Assert.Equal(nearestPower, size.GetPreferedPowerOfTwo().ToString());
        Assert.Equal(isPower, size.IsPowerOfTwo());
        Assert.Equal(nearestFour, size.GetPreferedMultipleOfFour().ToString());
        Assert.Equal(isFour, size.IsMultipleOfFour());
    }

    [Theory]
    // The right half is blue at alpha 64: BC1 makes it transparent, BMP and BC3NOALPHA opaque.
    [InlineData(TextureFormatWrite.BMP, 255, 0)]
    [InlineData(TextureFormatWrite.DDS_DXT1, 0, 5 * 3 * 8)]
    [InlineData(TextureFormatWrite.DTX5, 64, 5 * 3 * 16)]
    [InlineData(TextureFormatWrite.DAA, 64, 20 * 4)]
    [InlineData(TextureFormatWrite.BC3NOALPHA, 255, 5 * 3 * 16)]
    public void WrittenTextureReadsBack(TextureFormatWrite format, int rightAlpha, int pitchOrLinearSize)
    {
        var bitmap = new Bitmap(20, 10);
        for (int x = 0; x < 20; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                // The left half is opaque red. The right half is blue at alpha 64.
                bitmap.SetPixel(x, y, x < 10 ? Color.FromArgb(255, 200, 30, 30) : Color.FromArgb(64, 30, 30, 200));
            }
        }

        string file = Path.Combine(this._folder, "tex" + AllTextureWriter.GetExtension(format));
        new AllTextureWriter().Write(new TextureImage(bitmap, "in.png", TextureFormat.PNG), file, format);
        ITextureImage read = new TextureCache().GetTexture(file);

        Assert.Equal(format == TextureFormatWrite.BMP ? TextureFormat.BMP : TextureFormat.DDS, read.SourceFormat);
        Assert.Equal("20x10", new TextureSize(read).ToString());
        var pixels = (Bitmap)read.Image;
        AssertNear(Color.FromArgb(255, 200, 30, 30), pixels.GetPixel(2, 3));
        // A pixel that BC1 makes transparent reads back as all zeros.
        AssertNear(rightAlpha == 0 ? Color.FromArgb(0, 0, 0, 0) : Color.FromArgb(rightAlpha, 30, 30, 200), pixels.GetPixel(17, 8));
        if (pitchOrLinearSize > 0)
        {
            // In a DDS file, the header's pitch-or-linear-size field sits at byte 20, after the
            // 4-byte magic. DXT1 stores 5 × 3 blocks of 8 bytes, giving 120. DXT5 and BC3 use
            // 16-byte blocks, giving 240. DAA gives a row pitch of 20 × 4. BMP passes 0, which
            // skips this check.
            Assert.Equal(pitchOrLinearSize, BitConverter.ToInt32(File.ReadAllBytes(file), 20));
        }
    }

    [Fact]
    public void NormalMapConvertsAndBack()
    {
        var bitmap = new Bitmap(2, 1);
        bitmap.SetPixel(0, 0, Color.FromArgb(255, 128, 100, 250));
        bitmap.SetPixel(1, 0, Color.FromArgb(200, 10, 20, 30));
        var image = new TextureImage(bitmap, "n.png", TextureFormat.PNG);

        ITextureImage fs = NormalMapCreator.ConvertTextureImage(image);
        // The old red 128 becomes alpha, the old alpha becomes red, green 100 becomes 155 and blue
        // stays. The reverse conversion restores both pixels, including the one with alpha 200.
        Assert.Equal(Color.FromArgb(128, 255, 155, 250), ((Bitmap)fs.Image).GetPixel(0, 0));
        ITextureImage back = NormalMapCreator.ConvertTextureImageBack(fs);
        Assert.Equal(bitmap.GetPixel(0, 0), ((Bitmap)back.Image).GetPixel(0, 0));
        Assert.Equal(bitmap.GetPixel(1, 0), ((Bitmap)back.Image).GetPixel(1, 0));
    }

    [Fact]
    public void TexturesAreFoundBesideTheModelAndEditsLiveInTheCacheUntilRestored()
    {
        // The texture is stored as ROOF.bmp in a texture folder, while the model sits in a scenery
        // folder that is never created. Looking up roof.bmp still finds it.
        Directory.CreateDirectory(Path.Combine(this._folder, "texture"));
        new AllTextureWriter().Write(new TextureImage(4, 4, Color.Red), Path.Combine(this._folder, "texture", "ROOF.bmp"), TextureFormatWrite.BMP);
        var material = new Material { DiffuseTexture = "roof.bmp" };
        var model = new ObjectModel { FilePath = Path.Combine(this._folder, "scenery", "hangar.x") };
        model.RootNode.AddChild(new ModelPart { Material = material });
        var cache = new TextureCache();

        ITextureImage roof = TextureHelper.GetTextureImage("roof.bmp", model, cache);
        Assert.Equal(Color.Red.ToArgb(), ((Bitmap)roof.Image).GetPixel(0, 0).ToArgb());
        Assert.Null(TextureHelper.GetTextureImage("missing.bmp", model, cache));

        // Edits made after this snapshot are dropped by RestoreState.
        cache.SaveState();
        ITextureImage edited = roof.Resize(8, 2, 0);
        // ReplaceTexture renames the material's reference and makes the resized image the cache
        // entry for the new name.
        TextureHelper.ReplaceTexture(model, "roof.bmp", "hangar_roof.bmp", edited, cache);
        Assert.Equal("hangar_roof.bmp", material.DiffuseTexture);
        Assert.Same(edited, TextureHelper.GetTextureImage("hangar_roof.bmp", model, cache));

        cache.RestoreState();
        Assert.Null(TextureHelper.GetTextureImage("hangar_roof.bmp", model, cache));
        // After the restore, the new name is unknown again, and the old name returns the very same
        // image instance.
        Assert.Same(roof, TextureHelper.GetTextureImage("roof.bmp", model, cache));
    }

    /// <summary>
    /// Each channel may differ by up to 12, which leaves room for the loss from block compression.
    /// </summary>
    private static void AssertNear(Color expected, Color actual)
    {
        foreach (var (e, a) in new[] { (expected.A, actual.A), (expected.R, actual.R), (expected.G, actual.G), (expected.B, actual.B) })
        {
            Assert.True(Math.Abs(e - a) <= 12, $"expected {expected}, got {actual}");
        }
    }
}
