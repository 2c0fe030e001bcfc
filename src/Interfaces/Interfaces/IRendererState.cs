using EvviRex.Geometry;

namespace EvviRex.Interfaces.Interfaces;

/// <summary>What the preview shows: which animations are on.</summary>
public interface IRendererState
{
    bool GetAnimationState(Animation animation);

    void SetAnimationState(Animation animation, bool state);
}
