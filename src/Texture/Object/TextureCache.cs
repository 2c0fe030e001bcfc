using BCnEncoder.Decoder;
using BCnEncoder.Shared;
using BCnEncoder.Shared.ImageFiles;
using EvviRex.Interfaces.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace EvviRex.Texture.Object;

/// <summary>
/// Loads BMP, PNG and JPG files through System.Drawing and DDS files (BC1 to BC7 and uncompressed) through
/// BCnEncoder.Net, each once, and keeps them by full path (case ignored).
/// </summary>
public class TextureCache : ITextureCache
{
    private Dictionary<string, ITextureImage> _images = new Dictionary<string, ITextureImage>(StringComparer.OrdinalIgnoreCase);
    private Dictionary<string, ITextureImage> _savedImages;

    public ITextureImage GetTexture(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        path = System.IO.Path.GetFullPath(path);
        if (!this._images.TryGetValue(path, out ITextureImage image))
        {
            // A file that cannot be loaded is not remembered, so it is tried again once it is written.
            image = Load(path);
            if (image != null)
            {
                this._images[path] = image;
            }
        }

        return image;
    }

    public void SetTexture(string path, ITextureImage image)
    {
        this._images[System.IO.Path.GetFullPath(path)] = image;
    }

    public void SaveState()
    {
        this._savedImages = new Dictionary<string, ITextureImage>(this._images, StringComparer.OrdinalIgnoreCase);
    }

    public void RestoreState()
    {
        if (this._savedImages != null)
        {
            this._images = this._savedImages;
            this._savedImages = null;
        }
    }

    private static ITextureImage Load(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }

        try
        {
            // The format is told by the file's first bytes, not its extension.
            byte[] bytes = File.ReadAllBytes(path);
            using (var stream = new MemoryStream(bytes))
            {
                if (bytes.Length > 4 && bytes[0] == 'D' && bytes[1] == 'D' && bytes[2] == 'S' && bytes[3] == ' ')
                {
                    DdsFile dds = DdsFile.Load(stream);
                    ColorRgba32[] colors = new BcDecoder().Decode(dds);
                    var pixels = new byte[colors.Length * 4];
                    for (int i = 0; i < colors.Length; i++)
                    {
                        pixels[i * 4] = colors[i].b;
                        pixels[i * 4 + 1] = colors[i].g;
                        pixels[i * 4 + 2] = colors[i].r;
                        pixels[i * 4 + 3] = colors[i].a;
                    }

                    return TextureImage.FromPixels((int)dds.header.dwWidth, (int)dds.header.dwHeight, pixels, path, TextureFormat.DDS);
                }

                using (var bitmap = new Bitmap(stream))
                {
                    TextureFormat format = bitmap.RawFormat.Equals(ImageFormat.Bmp) ? TextureFormat.BMP
                        : bitmap.RawFormat.Equals(ImageFormat.Png) ? TextureFormat.PNG
                        : bitmap.RawFormat.Equals(ImageFormat.Jpeg) ? TextureFormat.JPG : TextureFormat.Unknown;
                    return new TextureImage(bitmap, path, format);
                }
            }
        }
        catch (Exception)
        {
            // Whatever the reason (a damaged file, a format neither reader knows), the texture is not available.
            return null;
        }
    }
}
