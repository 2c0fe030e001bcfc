using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Texture.Object;

namespace EvviRex.Object.Processor;

public enum RenameTextureMode
{
    /// <summary>Every occurrence of FindText in a texture name is replaced with ReplaceWithText.</summary>
    FindAndReplace
}

/// <summary>Renames the textures of an object; a renamed texture keeps its image until it is written under the new name.</summary>
public class RenameTextures : IBatchOperator
{
    private readonly ITextureCache _textureCache;

    public RenameTextures(ITextureCache textureCache)
    {
        _textureCache = textureCache;
    }

    public RenameTextureMode RenameMode { get; set; }

    public string FindText { get; set; } = string.Empty;

    public string ReplaceWithText { get; set; } = string.Empty;

    public void Perform(ObjectModel objectModel, Scenery scenery)
    {
        if (string.IsNullOrEmpty(FindText))
            return;
        foreach (var texture in objectModel.TextureList)
        {
            var newTexture = texture.Replace(FindText, ReplaceWithText ?? string.Empty);
            if (newTexture != texture)
                TextureHelper.ReplaceTexture(objectModel, texture, newTexture, TextureHelper.GetTextureImage(texture, objectModel, _textureCache), _textureCache);
        }
    }
}
