/*
 * Wraps an animation component with play, cross-fade and state queries, routing each play overload
 * to play by clip name with a layer mode. Update polls each frame and, once playback ends, marks
 * the state stopped and raises completeEvent.
 */
using UnityEngine;
using System;

public abstract partial class AnimationBase : MonoBehaviour
{
    public Action<AnimationBase, AnimationState> playEvent;
    public Action<AnimationBase, AnimationState> completeEvent;
    public Action<AnimationBase, AnimationState, AnimationState> animationStateChangeEvent;

    public bool isStopped { get { return state == AnimationPlayState.stopped; } }
    public bool isPlaying { get { return state == AnimationPlayState.playing; } }
    public bool isPaused { get { return state == AnimationPlayState.paused; } }

    public WrapMode wrapMode
    {
        get { return animation.wrapMode; }
        set { animation.wrapMode = value; }
    }

    public virtual void play(string name)
    {
        play(name, PlayMode.StopSameLayer);
    }

    public virtual void play(AnimationClip clip, PlayMode mode)
    {
        // A clip is registered under its own name only when no state has that name, so a different
        // clip sharing the name is not added.
        if (animation[clip.name] == null)
            animation.AddClip(clip, clip.name);
        play(clip.name, mode);
    }

    public virtual void play(AnimationClip clip)
    {
        play(clip, PlayMode.StopSameLayer);
    }

    public virtual void crossFade(string name)
    {
        // Default fade lasts 0.3 seconds.
        crossFade(name, 0.3f, PlayMode.StopSameLayer);
    }

    public virtual void Update()
    {
        if (currentAnimationState != null && !animation.isPlaying)
        {
            state = AnimationPlayState.stopped;
            AnimationState temp = currentAnimationState;
            // Cleared before the callback, so the next Update skips this block and completion
            // fires once per finished state.
            currentAnimationState = null;
            if (completeEvent != null)
                completeEvent(this, temp);
        }
    }
}
