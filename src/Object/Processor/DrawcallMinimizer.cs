using EvviRex.Geometry;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Texture.Object;
using EvviRex.Texture.Writer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>
/// Lowers the number of drawcalls of a model by merging the diffuse textures of its parts into atlases, each used by
/// one material, so that the parts sharing it can be drawn together.
/// </summary>
public class DrawcallMinimizer
{
    private readonly ObjectModel _objectModel;
    private readonly ITextureCache _textureCache;
    private readonly ITextureWriter _textureWriter;

    public DrawcallMinimizer(ObjectModel objectModel, ITextureCache textureCache, ITextureWriter textureWriter)
    {
        _objectModel = objectModel;
        _textureCache = textureCache;
        _textureWriter = textureWriter;
    }

    /// <summary>A texture (or a material colour) and the parts whose texture coordinates point into it.</summary>
    private class Item
    {
        public readonly List<ModelPart> Parts = new List<ModelPart>();
        public ITextureImage Image;
        public MaterialColor Color;
        public double MinU = 0.5, MinV = 0.5, MaxU = 0.5, MaxV = 0.5;
        public int U0, V0, TilesU = 1, TilesV = 1, Atlas, X, Y;
    }

    /// <summary>
    /// Puts the diffuse textures of the materials whose only texture is the diffuse one into atlases
    /// "name_atlasN" no bigger than maxSize (each side the smallest power of two that holds its textures), with
    /// border pixels repeating the edge around each texture, and gives the parts one material per atlas (a copy of
    /// the first merged material, white diffuse colour) with texture coordinates rewritten into the atlas.
    /// A texture whose coordinates leave 0..1 is skipped, or with repeatingTextures tiled in the atlas as often as
    /// its coordinates repeat. A texture too big for maxSize is scaled down to fit. skipAlpha skips textures with
    /// any pixel not opaque; skipTextures (names as the materials hold them) are skipped. colorToVertex puts the
    /// colour of each untextured material into the atlas as a small swatch and points all texture coordinates of
    /// its parts at it, so the colour comes with the vertices. The atlases are kept in the texture cache and, with
    /// a texture writer and an output folder, written there in format (writeMsfsXml as TextureConverter does).
    /// </summary>
    public void MinimizeDrawcalls(string outputFolder, string name, bool writeMsfsXml, TextureFormatWrite format, TextureSize maxSize, bool repeatingTextures, int border, bool skipAlpha, List<string> skipTextures, bool colorToVertex)
    {
        var items = new Dictionary<string, Item>(StringComparer.OrdinalIgnoreCase);
        foreach (ModelPart part in _objectModel.PartList.Where(p => p.Material != null))
        {
            Material material = part.Material;
            List<string> textures = material.GetTextures();
            string key = textures.Count == 0 && colorToVertex ? "#" + material.DiffuseColor
                : textures.Count == 1 && textures[0] == material.DiffuseTexture
                  && !(skipTextures?.Contains(textures[0], StringComparer.OrdinalIgnoreCase) ?? false) ? textures[0] : null;
            if (key == null)
            {
                continue;
            }

            if (!items.TryGetValue(key, out Item item))
            {
                items[key] = item = new Item { Color = textures.Count == 0 ? material.DiffuseColor : null };
            }

            item.Parts.Add(part);
            foreach (Vector2D uv in part.TextureCoordinates)
            {
                item.MinU = Math.Min(item.MinU, uv.X);
                item.MaxU = Math.Max(item.MaxU, uv.X);
                item.MinV = Math.Min(item.MinV, uv.Y);
                item.MaxV = Math.Max(item.MaxV, uv.Y);
            }
        }

        int maxWidth = maxSize.Width - 2 * border, maxHeight = maxSize.Height - 2 * border;
        foreach (var pair in items.ToList())
        {
            Item item = pair.Value;
            if (item.Color != null)
            {
                item.Image = new TextureImage(4, 4, item.Color.DrawingColor);
                continue;
            }

            ITextureImage image = TextureHelper.GetTextureImage(pair.Key, _objectModel, _textureCache);
            // The whole tiles the coordinates cover; 1e-4 keeps rounding noise such as 1.00001 from adding a tile.
            item.U0 = (int)Math.Floor(item.MinU + 1e-4);
            item.V0 = (int)Math.Floor(item.MinV + 1e-4);
            item.TilesU = (int)Math.Ceiling(item.MaxU - 1e-4) - item.U0;
            item.TilesV = (int)Math.Ceiling(item.MaxV - 1e-4) - item.V0;
            if (image == null || (skipAlpha && TextureImage.From(image).GetPixels().Where((b, i) => i % 4 == 3).Any(b => b < 255))
                || (!repeatingTextures && (item.TilesU > 1 || item.TilesV > 1 || item.U0 != 0 || item.V0 != 0))
                || maxWidth < item.TilesU || maxHeight < item.TilesV)
            {
                items.Remove(pair.Key);
                continue;
            }

            int width = Math.Min(image.Width, maxWidth / item.TilesU), height = Math.Min(image.Height, maxHeight / item.TilesV);
            item.Image = width == image.Width && height == image.Height ? image : image.Resize(width, height, 0);
        }

        // Shelves of textures, the highest first; an atlas is started when the next shelf does not fit.
        var extents = new List<Size>();
        int x = 0, y = 0, shelf = 0;
        foreach (Item item in items.Values.OrderByDescending(i => i.Image.Height * i.TilesV))
        {
            int width = item.Image.Width * item.TilesU + 2 * border, height = item.Image.Height * item.TilesV + 2 * border;
            if (x + width > maxSize.Width)
            {
                x = 0;
                y += shelf;
                shelf = 0;
            }

            if (extents.Count == 0 || y + height > maxSize.Height)
            {
                extents.Add(Size.Empty);
                x = y = shelf = 0;
            }

            item.Atlas = extents.Count - 1;
            item.X = x;
            item.Y = y;
            x += width;
            shelf = Math.Max(shelf, height);
            extents[item.Atlas] = new Size(Math.Max(extents[item.Atlas].Width, x), Math.Max(extents[item.Atlas].Height, y + height));
        }

        for (int atlas = 0; atlas < extents.Count; atlas++)
        {
            int atlasWidth = Math.Min(maxSize.Width, PowerOfTwo(extents[atlas].Width)), atlasHeight = Math.Min(maxSize.Height, PowerOfTwo(extents[atlas].Height));
            var pixels = new byte[atlasWidth * atlasHeight * 4];
            string atlasName = name + "_atlas" + atlas + AllTextureWriter.GetExtension(format);
            Material atlasMaterial = null;
            foreach (Item item in items.Values.Where(i => i.Atlas == atlas))
            {
                byte[] source = TextureImage.From(item.Image).GetPixels();
                int tileWidth = item.Image.Width, tileHeight = item.Image.Height;
                int width = tileWidth * item.TilesU, height = tileHeight * item.TilesV;
                for (int py = 0; py < height + 2 * border; py++)
                {
                    for (int px = 0; px < width + 2 * border; px++)
                    {
                        // Border pixels repeat the nearest edge pixel.
                        int sx = Math.Max(0, Math.Min(width - 1, px - border)) % tileWidth, sy = Math.Max(0, Math.Min(height - 1, py - border)) % tileHeight;
                        Array.Copy(source, (sy * tileWidth + sx) * 4, pixels, ((item.Y + py) * atlasWidth + item.X + px) * 4, 4);
                    }
                }

                if (atlasMaterial == null)
                {
                    atlasMaterial = item.Parts[0].Material.Clone();
                    atlasMaterial.Name = System.IO.Path.GetFileNameWithoutExtension(atlasName);
                    atlasMaterial.DiffuseTexture = atlasName;
                    atlasMaterial.DiffuseColor = new MaterialColor(1, 1, 1, 1);
                }

                foreach (ModelPart part in item.Parts)
                {
                    part.Material = atlasMaterial;
                    if (item.Color != null)
                    {
                        part.TextureCoordinates.Clear();
                        part.TextureCoordinates.AddRange(part.Positions.Select(p => new Vector2D(0.5, 0.5)));
                    }

                    foreach (Vector2D uv in part.TextureCoordinates)
                    {
                        uv.X = (item.X + border + (uv.X - item.U0) / item.TilesU * width) / atlasWidth;
                        uv.Y = (item.Y + border + (uv.Y - item.V0) / item.TilesV * height) / atlasHeight;
                    }
                }
            }

            ITextureImage atlasImage = TextureImage.FromPixels(atlasWidth, atlasHeight, pixels, atlasName, TextureFormat.Unknown);
            if (_textureWriter != null && !string.IsNullOrEmpty(outputFolder))
            {
                new TextureConverter(_textureCache, _textureWriter, _objectModel).ConvertTexture(atlasImage, atlasWidth, atlasHeight, outputFolder, format, atlasName, true, atlasName, writeMsfsXml);
            }
            else
            {
                TextureHelper.ReplaceTexture(_objectModel, atlasName, atlasName, atlasImage, _textureCache);
            }
        }
    }

    private static int PowerOfTwo(int value)
    {
        int power = 1;
        while (power < value)
        {
            power *= 2;
        }

        return power;
    }
}
