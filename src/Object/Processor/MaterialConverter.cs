using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Texture.Object;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>
/// Converts the materials of a model between the simulators' conventions. The FS simulators take normal maps
/// (BumpTexture) in the flight simulator layout of NormalMapCreator, the others in the usual layout; the converted
/// images go into the texture cache under their names, to be written with the other textures.
/// </summary>
public class MaterialConverter
{
    /// <summary>The FS specular power that stands for a full gloss.</summary>
    private const double FullGlossPower = 128;

    private readonly ITextureCache _textureCache;
    private readonly ObjectModel _objectModel;

    public MaterialConverter(ITextureCache textureCache, ObjectModel objectModel)
    {
        _textureCache = textureCache;
        _objectModel = objectModel;
    }

    /// <summary>AeroFly holds the specular power as a gloss from 0 to 1.</summary>
    public void Fs2AeroFly() => Convert(m => m.SpecularPower = Gloss(m), null);

    public void AeroFly2Fs() => Convert(m => m.SpecularPower *= FullGlossPower, null);

    /// <summary>
    /// X-Plane holds the specular power as a ratio from 0 to 1, reads the shininess from the normal map's alpha and
    /// has no detail or specular textures.
    /// </summary>
    public void Fs2XPlane() => Convert(m =>
    {
        m.SpecularPower = Gloss(m);
        m.DetailTexture = m.SpecularTexture = string.Empty;
    }, (users, image) => image.SetChannel(TextureChannel.A, (byte)(Gloss(users[0]) * 255)));

    public void XPlane2Fs() => Convert(m => m.SpecularPower *= FullGlossPower, (users, image) =>
    {
        byte[] pixels = TextureImage.From(image).GetPixels();
        double ratio = Enumerable.Range(0, pixels.Length / 4).Average(i => pixels[i * 4 + 3]) / 255;
        users.ForEach(m => m.SpecularPower = ratio);
        image.SetChannel(TextureChannel.A, byte.MaxValue);
    }, true);

    /// <summary>MSFS materials are PBR: the gloss becomes the roughness, and they are not metallic.</summary>
    public void Fs2Msfs() => Convert(m =>
    {
        m.RoughnessFactor = 1 - Gloss(m);
        m.MetallicFactor = 0;
        m.MaterialType = MaterialType.Standard;
    }, null);

    public void Msfs2Fs() => Convert(m => m.SpecularPower = (1 - m.RoughnessFactor) * FullGlossPower, null);

    private static double Gloss(Material material) => Math.Max(0, Math.Min(1, material.SpecularPower / FullGlossPower));

    /// <summary>
    /// Converts each normal map once between the layouts, calling normalMap with the materials using it and the image
    /// in the usual layout (before the conversion when toFs), then calls material on every material.
    /// </summary>
    private void Convert(Action<Material> material, Action<List<Material>, ITextureImage> normalMap, bool toFs = false)
    {
        var materials = _objectModel.MaterialList;
        foreach (var texture in materials.Select(m => m.BumpTexture).Where(t => t.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToList())
        {
            ITextureImage image = TextureHelper.GetTextureImage(texture, _objectModel, _textureCache);
            if (image == null)
                continue;
            var users = materials.Where(m => string.Equals(m.BumpTexture, texture, StringComparison.OrdinalIgnoreCase)).ToList();
            image = toFs ? image : NormalMapCreator.ConvertTextureImageBack(image);
            normalMap?.Invoke(users, image);
            image = toFs ? NormalMapCreator.ConvertTextureImage(image) : image;
            TextureHelper.ReplaceTexture(_objectModel, texture, texture, image, _textureCache);
        }
        foreach (var m in materials)
            material?.Invoke(m);
    }
}
