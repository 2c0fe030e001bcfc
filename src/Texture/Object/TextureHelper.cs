using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace EvviRex.Texture.Object;

/// <summary>Finds the images of a model's textures and puts edited images in their place.</summary>
public static class TextureHelper
{
    /// <summary>The image of texture, a file name as the model's materials hold it; null when it cannot be loaded.</summary>
    public static ITextureImage GetTextureImage(string texture, ObjectModel objectModel, ITextureCache textureCache)
    {
        return GetPaths(texture, objectModel).Select(textureCache.GetTexture).FirstOrDefault(image => image != null);
    }

    /// <summary>
    /// Points the materials that use oldTexture at newTexture. A given image is put into the cache as the image of
    /// newTexture, in the folder of the image it replaces where newTexture can be found there, so GetTextureImage
    /// returns it until the texture is written.
    /// </summary>
    public static void ReplaceTexture(ObjectModel objectModel, string oldTexture, string newTexture, ITextureImage image, ITextureCache textureCache)
    {
        foreach (Material material in objectModel.MaterialList)
        {
            material.ReplaceTexture(oldTexture, newTexture);
        }

        if (image != null)
        {
            List<string> paths = GetPaths(newTexture, objectModel);
            string folder = Path.IsPathRooted(image.Path) ? Path.GetDirectoryName(image.Path) : null;
            string path = paths.FirstOrDefault(p => string.Equals(Path.GetDirectoryName(p), folder, StringComparison.OrdinalIgnoreCase)) ?? paths.FirstOrDefault();
            if (path != null)
            {
                textureCache.SetTexture(path, image);
            }
        }
    }

    /// <summary>
    /// The files a texture name may stand for, in the order they are tried: a rooted name as it is, else the name
    /// next to the model file, in a "texture" folder beside it and in the "texture" folder beside the model's
    /// folder (a scenery folder's sibling). Each is the file whose name differs only in case where that exists.
    /// </summary>
    private static List<string> GetPaths(string texture, ObjectModel objectModel)
    {
        var paths = new List<string>();
        if (string.IsNullOrEmpty(texture))
        {
            return paths;
        }

        texture = texture.Replace('\\', Path.DirectorySeparatorChar);
        if (Path.IsPathRooted(texture))
        {
            paths.Add(FindFile(texture));
            return paths;
        }

        string modelFolder = string.IsNullOrEmpty(objectModel.FilePath) ? Directory.GetCurrentDirectory() : Path.GetDirectoryName(Path.GetFullPath(objectModel.FilePath));
        string parentFolder = Path.GetDirectoryName(modelFolder);
        paths.Add(FindFile(Path.Combine(modelFolder, texture)));
        paths.Add(FindFile(Path.Combine(modelFolder, "texture", texture)));
        if (parentFolder != null)
        {
            paths.Add(FindFile(Path.Combine(parentFolder, "texture", texture)));
        }

        return paths;
    }

    private static string FindFile(string path)
    {
        string folder = Path.GetDirectoryName(path);
        if (File.Exists(path) || !Directory.Exists(folder))
        {
            return path;
        }

        string name = Path.GetFileName(path);
        return Directory.EnumerateFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase)) ?? path;
    }
}
