using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace EvviRex.Texture.Object;

/// <summary>A texture in a 32-bit ARGB bitmap of its own.</summary>
public class TextureImage : ITextureImage
{
    private readonly Bitmap _bitmap;

    /// <summary>A swatch of one colour.</summary>
    public TextureImage(int width, int height, Color color)
        : this(string.Empty, TextureFormat.Unknown, new Bitmap(width, height, PixelFormat.Format32bppArgb))
    {
        using (Graphics g = Graphics.FromImage(this._bitmap))
        {
            g.Clear(color);
        }
    }

    /// <summary>A copy of bitmap, read from path in format.</summary>
    public TextureImage(Bitmap bitmap, string path, TextureFormat format)
        : this(path, format, new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb))
    {
        using (Graphics g = Graphics.FromImage(this._bitmap))
        {
            g.CompositingMode = CompositingMode.SourceCopy;
            g.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
        }
    }

    /// <summary>Takes bitmap, a 32-bit ARGB bitmap, as its own.</summary>
    private TextureImage(string path, TextureFormat format, Bitmap bitmap)
    {
        this._bitmap = bitmap;
        this.Path = path;
        this.SourceFormat = format;
    }

    public Image Image => this._bitmap;

    public string Path { get; }

    public TextureFormat SourceFormat { get; }

    public int Width => this._bitmap.Width;

    public int Height => this._bitmap.Height;

    /// <summary>The placeholder of a texture that cannot be loaded: magenta and black squares.</summary>
    public static ITextureImage CreateCheckerBoard(string texture)
    {
        var pixels = new byte[64 * 64 * 4];
        for (int i = 0; i < 64 * 64; i++)
        {
            byte v = (byte)((i % 64 / 8 + i / 64 / 8) % 2 == 0 ? 255 : 0);
            pixels[i * 4] = v;
            pixels[i * 4 + 2] = v;
            pixels[i * 4 + 3] = 255;
        }

        return FromPixels(64, 64, pixels, texture, TextureFormat.Unknown);
    }

    public ITextureImage Resize(int width, int height, int mode)
    {
        var bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        using (Graphics g = Graphics.FromImage(bitmap))
        using (var attributes = new ImageAttributes())
        {
            // Mirrored edges keep the border pixels from blending with the transparent outside.
            attributes.SetWrapMode(WrapMode.TileFlipXY);
            g.CompositingMode = CompositingMode.SourceCopy;
            g.InterpolationMode = mode == 0 ? InterpolationMode.HighQualityBicubic : InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.DrawImage(this._bitmap, new Rectangle(0, 0, width, height), 0, 0, this.Width, this.Height, GraphicsUnit.Pixel, attributes);
        }

        return new TextureImage(this.Path, this.SourceFormat, bitmap);
    }

    public ITextureImage VerticalFlip()
    {
        byte[] pixels = this.GetPixels();
        var flipped = new byte[pixels.Length];
        int row = this.Width * 4;
        for (int y = 0; y < this.Height; y++)
        {
            System.Array.Copy(pixels, y * row, flipped, (this.Height - 1 - y) * row, row);
        }

        return FromPixels(this.Width, this.Height, flipped, this.Path, this.SourceFormat);
    }

    public void SetChannel(TextureChannel channel, byte value)
    {
        byte[] pixels = this.GetPixels();
        // The bytes of a pixel are in the order blue, green, red, alpha.
        int offset = channel == TextureChannel.B ? 0 : channel == TextureChannel.G ? 1 : channel == TextureChannel.R ? 2 : 3;
        for (int i = offset; i < pixels.Length; i += 4)
        {
            pixels[i] = value;
        }

        this.CopyPixels(pixels, ImageLockMode.WriteOnly);
    }

    /// <summary>The image itself when it is a TextureImage, else a copy of its bitmap.</summary>
    internal static TextureImage From(ITextureImage image) =>
        image as TextureImage ?? new TextureImage((Bitmap)image.Image, image.Path, image.SourceFormat);

    /// <summary>An image from pixels in rows from the top, each pixel blue, green, red, alpha.</summary>
    internal static TextureImage FromPixels(int width, int height, byte[] pixels, string path, TextureFormat format)
    {
        var image = new TextureImage(path, format, new Bitmap(width, height, PixelFormat.Format32bppArgb));
        image.CopyPixels(pixels, ImageLockMode.WriteOnly);
        return image;
    }

    /// <summary>The pixels in rows from the top, each pixel blue, green, red, alpha.</summary>
    internal byte[] GetPixels()
    {
        var pixels = new byte[this.Width * this.Height * 4];
        this.CopyPixels(pixels, ImageLockMode.ReadOnly);
        return pixels;
    }

    private void CopyPixels(byte[] pixels, ImageLockMode mode)
    {
        BitmapData data = this._bitmap.LockBits(new Rectangle(0, 0, this.Width, this.Height), mode, PixelFormat.Format32bppArgb);
        int row = this.Width * 4;
        for (int y = 0; y < this.Height; y++)
        {
            if (mode == ImageLockMode.ReadOnly)
            {
                Marshal.Copy(data.Scan0 + y * data.Stride, pixels, y * row, row);
            }
            else
            {
                Marshal.Copy(pixels, y * row, data.Scan0 + y * data.Stride, row);
            }
        }

        this._bitmap.UnlockBits(data);
    }
}
