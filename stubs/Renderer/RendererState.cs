// Stand-in for the preview renderer's state: the 3D preview is not rebuilt. It keeps each animation's
// on/off state (on by default; a clone of an animation shares its state) and the current animation time,
// which it receives from the AnimationState event. The main window creates it.
using EvviRex.Geometry;
using EvviRex.Interfaces.Events;
using EvviRex.Interfaces.Interfaces;
using System;
using System.Collections.Generic;

namespace EvviRex.ModelConverterX;

public class RendererState : IRendererState, IReceiveAnimationState
{
    private readonly HashSet<Guid> _disabled = new HashSet<Guid>();

    public double AnimationTime { get; private set; }

    public bool GetAnimationState(Animation animation) => !_disabled.Contains(animation.Guid);

    public void SetAnimationState(Animation animation, bool state)
    {
        if (state)
            _disabled.Remove(animation.Guid);
        else
            _disabled.Add(animation.Guid);
    }

    public void OnAnimationStateChanged(bool running, double time)
    {
        AnimationTime = time;
    }
}
