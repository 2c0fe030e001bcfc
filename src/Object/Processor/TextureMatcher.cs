/*
 * Points each texture of the object at the file of the same name, case ignored, directly in
 * TextureFolder, handing its full path and no image to TextureHelper.
 */
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Texture.Object;
using System;
using System.IO;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>Points each texture of an object at the file of the same name (case ignored) in TextureFolder, where there is one.</summary>
public class TextureMatcher : IBatchOperator
{
    private readonly ITextureCache _textureCache;

    public TextureMatcher(ITextureCache textureCache)
    {
        _textureCache = textureCache;
    }

    public string TextureFolder { get; set; } = string.Empty;

    public void Perform(ObjectModel objectModel, Scenery scenery)
    {
        if (!Directory.Exists(TextureFolder))
            return;
        var files = Directory.GetFiles(TextureFolder);
        foreach (var texture in objectModel.TextureList)
        {
            // Backslashes become the platform separator first, so GetFileName also strips
            // Windows-style folders on other systems: tex\wall.png gives wall.png.
            var name = Path.GetFileName(texture.Replace('\\', Path.DirectorySeparatorChar));
            var file = files.FirstOrDefault(f => string.Equals(Path.GetFileName(f), name, StringComparison.OrdinalIgnoreCase));
            // Skips a texture that already names that exact path.
            if (file != null && file != texture)
                TextureHelper.ReplaceTexture(objectModel, texture, Path.GetFullPath(file), null, _textureCache);
        }
    }
}
