using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>
/// Bakes animations into the model: each node whose animations are on in the renderer state gets their
/// value at AnimationFrame as its transformation and loses them.
/// </summary>
public class AnimationFixer
{
    private readonly IRendererState _rendererState;

    public AnimationFixer(IRendererState rendererState)
    {
        _rendererState = rendererState;
    }

    public double AnimationFrame { get; set; }

    public void Perform(ObjectModel objectModel)
    {
        foreach (var node in objectModel.NodeList)
        {
            var animations = node.Animations.Where(_rendererState.GetAnimationState).ToList();
            if (animations.Count == 0) continue;
            node.Transformation = node.GetAnimatedTransformation(animations, AnimationFrame);
            node.Animations.RemoveAll(animations.Contains);
        }
    }
}
