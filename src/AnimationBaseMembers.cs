using UnityEngine;

/// <summary>
/// The playback members that AnimationBase's own methods call and that each animation player overrides.
/// </summary>
public abstract partial class AnimationBase
{
    public abstract AnimationPlayState state { get; protected set; }
    public abstract AnimationState currentAnimationState { get; protected set; }
    public abstract AnimationState[] animationStates { get; }
    public abstract AnimationState defaultAnimationState { get; }

    public abstract void play(string name, PlayMode mode);
    public abstract void crossFade(string name, float fadeLength, PlayMode mode);
    public abstract void nonTimeScalePlay(string name);
    public abstract void stop();
    public abstract void pause();
    public abstract void resume();
    public abstract AnimationState getAnimationState(string name);
}
