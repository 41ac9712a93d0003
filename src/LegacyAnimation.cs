/*
 * Wraps a legacy Animation component behind the AnimationBase interface. It tracks a playing,
 * paused or stopped state and the current AnimationState, and raises change, play and complete
 * events. play, nonTimeScalePlay and crossFade share one sequence: validate the name, resume, end
 * any real-time playback, start the clip, then record the state. A start that throws only logs and
 * leaves the state unchanged. nonTimeScalePlay advances the clip by real time in a coroutine, so
 * it keeps moving while Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(Animation))]
public class LegacyAnimation : AnimationBase
{
	private AnimationPlayState _state;
	public override AnimationPlayState state {
		get { return _state; }
		protected set { _state = value; }
	}

	private AnimationState _currentAnimationState;
	/// <summary>
	/// Raises animationStateChangeEvent with old and new states only on an actual change; clearing
	/// to null, as stop and Update do, is reported too.
	/// </summary>
	public override AnimationState currentAnimationState {
		get { return _currentAnimationState; }
		protected set {
			if (_currentAnimationState == value) return;
			AnimationState oldAnimationState = _currentAnimationState;
			_currentAnimationState = value;
			if (animationStateChangeEvent != null) {
				animationStateChangeEvent (this, oldAnimationState, currentAnimationState);
			}
		}
	}

	void logErrorAnimationNameIsNullOrEmpty ()
	{
		Debug.LogError (gameObject.name + ", animation name is null or empty");
	}
	
	void logErrorAnimationClipNotFound (string name)
	{
		Debug.LogError (gameObject.name + ", animation clip not found : " + name);
	}
	
	/// <summary>
	/// False for a null or empty name or when animation has no state by that name; the one-argument
	/// overload always logs.
	/// </summary>
	bool validAnimationName (string name, bool logError)
	{
		if (string.IsNullOrEmpty (name)) {
			if (logError) logErrorAnimationNameIsNullOrEmpty ();
			return false;
		}
		
		if (animation [name] == null) {
			if (logError) logErrorAnimationClipNotFound (name);
			return false;
		}
		
		return true;
	}
	
	bool validAnimationName (string name)
	{
		return validAnimationName (name, true);
	}

	public override void play (string name, PlayMode mode)
	{
		if (!validAnimationName (name))
			return;
		resume ();
		stopNonTimeScalePlay ();
		try {
			animation.Play (name, mode);
		} catch {
			logErrorAnimationClipNotFound (name);
			return;
		}
		_state = AnimationPlayState.playing;
		currentAnimationState = animation [name];
		if (playEvent != null) {
			playEvent (this, currentAnimationState);
		}
	}
	
	bool _nonTimeScalePlaying;
	public bool nonTimeScalePlaying { get { return _nonTimeScalePlaying; } }
	
	void stopNonTimeScalePlay ()
	{
		if (!_nonTimeScalePlaying) return;
		_nonTimeScalePlaying = false;
		// The coroutine is started by name, which is what lets StopCoroutine end it by that name.
		StopCoroutine ("doNonTimeScalePlay");
	}
	
	/// <summary>
	/// Accumulates real-time deltas while not paused, sets normalizedTime to progress / length and
	/// samples. For a 2 s clip, 0.5 s of progress gives 0.25. A non-looping clip ends when progress
	/// reaches its length. The loop also ends on stop, or logs and breaks if the current state is
	/// cleared.
	/// </summary>
	IEnumerator doNonTimeScalePlay ()
	{
		float progressTime = 0;
		
		float timeAtLastFrame = 0;
		float timeAtCurrentFrame = 0;
		float deltaTime = 0;
		timeAtLastFrame = Time.realtimeSinceStartup;
		
		while (state != AnimationPlayState.stopped && _nonTimeScalePlaying) {
			if (currentAnimationState == null) {
				Debug.LogError (gameObject.name + ", currentAnimationState == null");
				break;
			}
			
			timeAtCurrentFrame = Time.realtimeSinceStartup;
			deltaTime = timeAtCurrentFrame - timeAtLastFrame;
			timeAtLastFrame = timeAtCurrentFrame;
			
			if (state != AnimationPlayState.paused) {
				progressTime += deltaTime;
				currentAnimationState.normalizedTime = progressTime / currentAnimationState.length;
				animation.Sample ();
				
				if (progressTime >= currentAnimationState.length &&
				    currentAnimationState.wrapMode != WrapMode.Loop) {
					stopNonTimeScalePlay ();
				}
			}
			yield return new WaitForEndOfFrame ();
		}
	}
	
	public override void nonTimeScalePlay (string name)
	{
		if (!validAnimationName (name))
			return;
		resume ();
		stopNonTimeScalePlay ();
		try {
			animation.Play (name);
		} catch {
			logErrorAnimationClipNotFound (name);
			return;
		}
		_state = AnimationPlayState.playing;
		currentAnimationState = animation [name];
		_nonTimeScalePlaying = true;
		StartCoroutine ("doNonTimeScalePlay");
	}

	/// <summary>
	/// Like play, but fades in over fadeLength and raises no playEvent.
	/// </summary>
	public override void crossFade (string name, float fadeLength, PlayMode mode)
	{
		if (!validAnimationName (name))
			return;
		resume ();
		stopNonTimeScalePlay ();
		try {
			animation.CrossFade (name, fadeLength, mode);
		} catch {
			logErrorAnimationClipNotFound (name);
			return;
		}
		_state = AnimationPlayState.playing;
		currentAnimationState = animation [name];
	}

	/// <summary>
	/// Resumes first so the paused state's speed is restored before stopping.
	/// </summary>
	public override void stop ()
	{
		if (state == AnimationPlayState.stopped)
			return;
		resume ();
		stopNonTimeScalePlay ();
		animation.Stop ();
		_state = AnimationPlayState.stopped;
		currentAnimationState = null;
	}

	/// <summary>
	/// One slot is enough because pause only acts from playing and resume only from paused.
	/// </summary>
	float originNormalizedSpeed;
	public override void pause ()
	{
		if (state != AnimationPlayState.playing)
			return;
		originNormalizedSpeed = currentAnimationState.normalizedSpeed;
		currentAnimationState.normalizedSpeed = 0;
		_state = AnimationPlayState.paused;
	}

	public override void resume ()
	{
		if (state != AnimationPlayState.paused)
			return;
		currentAnimationState.normalizedSpeed = originNormalizedSpeed;
		_state = AnimationPlayState.playing;
	}

	public override AnimationState getAnimationState (string name)
	{
		return animation [name];
	}

	/// <summary>
	/// Built once on first read; stays null while there are no clips, and clips added later are not
	/// listed.
	/// </summary>
	AnimationState[] _animationStates;
	public override AnimationState[] animationStates {
		get {
			if (_animationStates == null && animation.GetClipCount () > 0) {
                _animationStates = new AnimationState[animation.GetClipCount ()];
                int i = 0;
                foreach (AnimationState animationState in animation) {
                    _animationStates [i] = animationState;
                    i++;
                }
			}
			return _animationStates;
		}
	}

	public override AnimationState defaultAnimationState {
		get {
			if (animation.clip == null)
				return null;
			return getAnimationState (animation.clip.name);
		}
	}

	/// <summary>
	/// Converts normalized time to seconds, so length 3 s at 0.5 gives an event at 1.5 s. An
	/// unknown animationName gives a null state, so the call throws.
	/// </summary>
	public
	void addEvent (string animationName, float normalizedTime, string functionName, SendMessageOptions messageOptions)
	{
		AnimationEvent ae = new AnimationEvent ();
		ae.time = animation [animationName].length * normalizedTime;
		ae.functionName = functionName;
		ae.messageOptions = messageOptions;
		animation [animationName].clip.AddEvent (ae);
	}
	
	public void addEvent (string animationName, float normalizedTime, string functionName)
	{
		addEvent (animationName, normalizedTime, functionName, SendMessageOptions.DontRequireReceiver);
	}
	
	public
	void addEvent (string animationName, float normalizedTime, string functionName, int intParameter, SendMessageOptions messageOptions)
	{
		AnimationEvent ae = new AnimationEvent ();
		ae.time = animation [animationName].length * normalizedTime;
		ae.functionName = functionName;
		ae.intParameter = intParameter;
		ae.messageOptions = messageOptions;
		animation [animationName].clip.AddEvent (ae);
	}
	
	public
	void addEvent (string animationName, float normalizedTime, string functionName, int intParameter)
	{
		addEvent (animationName, normalizedTime, functionName, intParameter, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Awake ()
	{
		if (animation.playAutomatically && defaultAnimationState != null) {
			play (defaultAnimationState.name);
		} else {
			stop ();
		}
	}


	/// <summary>
	/// Detects a clip that ended on its own: a current state remains while animation reports
	/// nothing playing. The finished state is captured before the setter clears it and is passed to
	/// completeEvent.
	/// </summary>
	public override void Update ()
	{
		if (currentAnimationState != null && !animation.isPlaying) {
			stopNonTimeScalePlay ();
			_state = AnimationPlayState.stopped;
			AnimationState animationState = currentAnimationState;
			currentAnimationState = null;
			if (completeEvent != null) {
				completeEvent (this, animationState);
			}
		}
	}
}
