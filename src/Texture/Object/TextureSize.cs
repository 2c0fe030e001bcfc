using System;

namespace EvviRex.Texture.Object;

/// <summary>The width and height of a texture, with the rounding rules that fit it to what the simulators load.</summary>
public class TextureSize
{
    public TextureSize(int width, int height)
    {
        this.Width = width;
        this.Height = height;
    }

    public TextureSize(ITextureImage image)
        : this(image.Width, image.Height)
    {
    }

    public int Width { get; }

    public int Height { get; }

    /// <summary>Each side becomes the biggest power of two below it (at least 1).</summary>
    public TextureSize GetSmallerPowerOfTwo() => new TextureSize(Smaller(this.Width), Smaller(this.Height));

    /// <summary>Each side becomes the smallest power of two above it.</summary>
    public TextureSize GetBiggerPowerOfTwo() => new TextureSize(Bigger(this.Width), Bigger(this.Height));

    public bool IsPowerOfTwo() => IsPower(this.Width) && IsPower(this.Height);

    /// <summary>Each side becomes the nearest power of two; halfway between two goes up.</summary>
    public TextureSize GetPreferedPowerOfTwo() => new TextureSize(Nearest(this.Width), Nearest(this.Height));

    public bool IsMultipleOfFour() => this.Width % 4 == 0 && this.Height % 4 == 0;

    /// <summary>Each side becomes the nearest multiple of four (at least 4); halfway between two goes up.</summary>
    public TextureSize GetPreferedMultipleOfFour() => new TextureSize(Math.Max(4, (this.Width + 2) / 4 * 4), Math.Max(4, (this.Height + 2) / 4 * 4));

    /// <summary>"<width>x<height>", e.g. "512x256".</summary>
    public override string ToString() => $"{this.Width}x{this.Height}";

    private static bool IsPower(int value) => value > 0 && (value & (value - 1)) == 0;

    private static int Bigger(int value)
    {
        int power = 1;
        while (power <= value)
        {
            power *= 2;
        }

        return power;
    }

    private static int Smaller(int value) => Math.Max(1, Bigger(value - 1) / 2);

    private static int Nearest(int value)
    {
        int upper = Bigger(value - 1);
        int lower = upper / 2;
        return IsPower(value) ? value : value - lower < upper - value ? lower : upper;
    }
}
