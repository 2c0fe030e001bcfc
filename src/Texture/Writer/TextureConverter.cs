using EvviRex.Interfaces.Events;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Texture.Object;
using System;
using System.IO;
using System.Linq;

namespace EvviRex.Texture.Writer;

/// <summary>
/// Writes the textures of a model into a folder in a chosen format and size, and points the model's materials at
/// the written files (their file names, with the format's extension).
/// </summary>
public class TextureConverter
{
    private readonly ITextureCache _textureCache;
    private readonly ITextureWriter _textureWriter;
    private readonly ObjectModel _objectModel;

    public TextureConverter(ITextureCache textureCache, ITextureWriter textureWriter, ObjectModel objectModel)
    {
        _textureCache = textureCache;
        _textureWriter = textureWriter;
        _objectModel = objectModel;
    }

    /// <summary>BottomLeft writes each image flipped vertically; the user's setting unless set.</summary>
    public TextureOrigin TextureOrigin { get; set; } = new TextureSettingsWrapper().TextureOriginWrite;

    /// <summary>
    /// Converts every texture of the model. With prefixTextureNames a name gets "prefix_" in front unless it starts
    /// with that already. The sizes X256x256 to X4096x4096 make each side the nearest power of two, at most that
    /// size. A texture that cannot be loaded is reported in the event log and left as it is.
    /// </summary>
    public void ConvertAllTextures(string folder, bool prefixTextureNames, string prefix, bool overwriteExisting, TextureSizeType sizeType, TextureFormatWrite format, bool writeMsfsXml)
    {
        foreach (string texture in _objectModel.TextureList)
        {
            ITextureImage image = TextureHelper.GetTextureImage(texture, _objectModel, _textureCache);
            if (image == null)
            {
                EventDistributor.Instance.LogMessage("Texture converter", $"Texture {texture} not found, not converted");
                continue;
            }

            string name = FileName(texture);
            if (prefixTextureNames && !name.StartsWith(prefix + "_", StringComparison.OrdinalIgnoreCase))
            {
                name = prefix + "_" + name;
            }

            TextureSize size = new TextureSize(image);
            if (sizeType == TextureSizeType.PowerTwo || sizeType >= TextureSizeType.X256x256)
            {
                size = size.GetPreferedPowerOfTwo();
            }
            else if (sizeType == TextureSizeType.MultipleOfFour)
            {
                size = size.GetPreferedMultipleOfFour();
            }

            int max = sizeType >= TextureSizeType.X256x256 ? 256 << (sizeType - TextureSizeType.X256x256) : int.MaxValue;
            ConvertTexture(image, Math.Min(max, size.Width), Math.Min(max, size.Height), folder, format, texture, overwriteExisting, name, writeMsfsXml);
        }
    }

    /// <summary>
    /// Writes image at width x height as newTextureName (its file name, with the extension of format) into folder,
    /// unless the file exists and overwriteExisting is false, and points the materials that use textureName at it.
    /// writeMsfsXml writes the MSFS 2024 bitmap description "name.ext.xml" beside it.
    /// </summary>
    public void ConvertTexture(ITextureImage image, int width, int height, string folder, TextureFormatWrite format, string textureName, bool overwriteExisting, string newTextureName, bool writeMsfsXml)
    {
        if (width != image.Width || height != image.Height)
        {
            image = image.Resize(width, height, 0);
        }

        string name = Path.ChangeExtension(FileName(newTextureName), AllTextureWriter.GetExtension(format));
        string file = Path.Combine(folder, name);
        if (overwriteExisting || !File.Exists(file))
        {
            _textureWriter.Write(TextureOrigin == TextureOrigin.BottomLeft ? image.VerticalFlip() : image, file, format);
            if (writeMsfsXml)
            {
                // The slot is told by the material property that holds the texture, e.g. NormalTexture.
                string property = _objectModel.MaterialList.SelectMany(m => m.GetType().GetProperties()
                    .Where(p => p.Name.EndsWith("Texture") && string.Equals(p.GetValue(m) as string, textureName, StringComparison.OrdinalIgnoreCase)))
                    .Select(p => p.Name).FirstOrDefault() ?? string.Empty;
                string slot = property.Contains("Normal") || property.Contains("Bump") ? "MTL_BITMAP_NORMAL"
                    : property.Contains("Emissive") ? "MTL_BITMAP_EMISSIVE"
                    : property.Contains("Metal") || property.Contains("Specular") ? "MTL_BITMAP_METAL_ROUGH_AO" : "MTL_BITMAP_DECAL0";
                File.WriteAllText(file + ".xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<BitmapConfiguration>\r\n  <BitmapSlot>" + slot
                    + "</BitmapSlot>\r\n  <ForceNoAlpha>" + (format == TextureFormatWrite.BMP || format == TextureFormatWrite.BC3NOALPHA).ToString().ToLower()
                    + "</ForceNoAlpha>\r\n</BitmapConfiguration>\r\n");
            }
        }

        TextureHelper.ReplaceTexture(_objectModel, textureName, name, image, _textureCache);
    }

    /// <summary>The file name of a texture name, which may hold a folder with either kind of slash.</summary>
    private static string FileName(string texture) => texture.Substring(texture.LastIndexOfAny(new[] { '\\', '/' }) + 1);
}
