/*
 * Runs a one-way render job. Awake wires events and starts initialization, which reads play mode,
 * face type and sex from ZALVILIOUtility, picks the matching face animation and character, and
 * loads the input frames as textures. When loading finishes, the frames go to the face animation
 * and rendering starts. A subclass then ends, pauses or resumes rendering and hooks
 * onRenderingStart and onRenderingDone. State moves from levelLoaded through initializing and
 * rendering, with renderingPaused in between, to quitted, and each step logs and returns when
 * called from the wrong state.
 */
using System.Collections;
using System.Collections.Generic;
using WELTARIX;
using UnityEngine;

[RequireComponent (typeof(ScreenCapture))]
public abstract class ZALVILIOController : MonoBehaviour
{
	public enum State
	{
		levelLoaded = 0,
		initializing,
		rendering,
		renderingPaused,
		quitted
	}
	
	public Sex selectedSex;
	public ScreenCapture screenCapture { get; private set; }
	public State state { get; private set; }
	
	public int screenWidth { get; private set; }
	public int screenHeight { get; private set; }
	public WELTARIX.PlayMode playMode{ get; private set; }
	public FaceType faceType { get; private set; }
	public bool isRecordMode { get { return (playMode == WELTARIX.PlayMode.Record); } }
	public ScreenOrientation screenOrientation = ScreenOrientation.Portrait;
	
	public TextureFrameAnimation bbFaceAnimation;
	public TextureFrameAnimation adultFaceAnimation;
	public TextureFrameAnimation girlBbFaceAnimation;
	public TextureFrameAnimation girlAdultFaceAnimation;
	
	public TextureFrameAnimation faceAnimation { get; private set; }

	public Animation boyOrUnknownCharacter;
	public Animation girlCharacter;
	
	public Animation character { get; private set; }
	
	/// <summary>
	/// Input frames loaded by initializeStart; its loadDoneEvent leads to initializeDone.
	/// </summary>
	Textures faceTextures = new Textures ();

	void initializeStart ()
	{
		if (state != State.levelLoaded) {
			Debug.LogError ("state != State.levelLoaded, can not initializeStart()");
			return;
		}

		state = State.initializing;
		ZALVILIOUtility.onUnityEvent (ZALVILIOUtility.UnityEvent.InitializeStart);
		
		// Started by name so initializeDone can stop it by name.
		StartCoroutine ("doSetInitializeProgress");
	
		// These defaults apply only until the values read from ZALVILIOUtility below replace the play
		// mode and face type.
		screenWidth = 540;
		screenHeight = 960;
		playMode = WELTARIX.PlayMode.Record;
		faceType = FaceType.BB_Boy;
		
		playMode = ZALVILIOUtility.getPlayMode ();
		faceType = ZALVILIOUtility.getSelectedFaceType ();
    	selectedSex = LoadLevel.selectedSex;
		
		Screen.SetResolution (screenWidth, screenHeight, false);
		Screen.orientation = screenOrientation;
		
		// Unknown sex uses the boy set. The face type picks the baby or adult face within the set,
		// and the other set's two faces are deactivated.
		if (selectedSex == Sex.Unknown || selectedSex == Sex.Boy) {
			if (faceType == FaceType.BB_Boy) {
				faceAnimation = bbFaceAnimation;
				bbFaceAnimation.gameObject.SetActive (true);
				adultFaceAnimation.gameObject.SetActive (false);
			} else if (faceType == FaceType.Adult_Boy) {
				faceAnimation = adultFaceAnimation;
				bbFaceAnimation.gameObject.SetActive (false);
				adultFaceAnimation.gameObject.SetActive (true);
			}
			girlBbFaceAnimation.gameObject.SetActive (false);
			girlAdultFaceAnimation.gameObject.SetActive (false);
			character = boyOrUnknownCharacter;
		} else {
			if (faceType == FaceType.BB_Boy) {
				faceAnimation = girlBbFaceAnimation;
				girlBbFaceAnimation.gameObject.SetActive (true);
				girlAdultFaceAnimation.gameObject.SetActive (false);
			} else if (faceType == FaceType.Adult_Boy) {
				faceAnimation = girlAdultFaceAnimation;
				girlBbFaceAnimation.gameObject.SetActive (false);
				girlAdultFaceAnimation.gameObject.SetActive (true);
			}
			bbFaceAnimation.gameObject.SetActive (false);
			adultFaceAnimation.gameObject.SetActive (false);
			character = girlCharacter;
		}
		
		faceAnimation.completeEvent += onFaceAnimationComplete;
		
		string imagesPath = ZALVILIOUtility.getInputFramesPath ();
		int imagesCount = ZALVILIOUtility.getInputFramesCount ();
		// {0:D6} pads the frame index to six digits, so index 12 reads img000012.jpg. A load error
		// logs and quits with failure, which quitUnity accepts while the state is still
		// initializing.
		faceTextures.load ("file://" + imagesPath + "/img{0:D6}.jpg", imagesCount, delegate(string error) {
			Debug.LogError (error);
			quitUnity (false);
			return;
		});
	}

	void initializeDone ()
	{
		if (state != State.initializing) {
			Debug.LogError ("state != State.initializing, can not call initializeDone()");
			return;
		}
		
		StopCoroutine ("doSetInitializeProgress");
		// The loaded frames become the face animation's frames before rendering plays it.
		Texture2D[] frames = new Texture2D[faceTextures.count];
		for (int i = 0; i < frames.Length; ++i) frames[i] = faceTextures[i];
		faceAnimation.textures = frames;
		ZALVILIOUtility.setInitializeProgress (1);
		ZALVILIOUtility.onUnityEvent (ZALVILIOUtility.UnityEvent.InitializeDone);
		
		renderingStart ();
	}

	void renderingStart ()
	{
		if (state != State.initializing) {
			Debug.LogError ("state != State.initializing, can not call renderingStart()");
			return;
		}

		state = State.rendering;
		
		// Outside record mode, no rendering events or progress are reported and ScreenCapture is
		// not touched.
		if (isRecordMode) {
			ZALVILIOUtility.onUnityEvent (ZALVILIOUtility.UnityEvent.RenderingStart);
			
			StartCoroutine ("doSetRenderingProgress");
		}
		
		faceAnimation.play ();
		character.Play ();
		onRenderingStart ();
	}

	protected void renderingDone ()
	{
		if (state != State.rendering) {
			Debug.LogError ("state != State.rendering, can not call renderingDone");
			return;
		}
		
		if (isRecordMode) {
			StopCoroutine ("doSetRenderingProgress");
			ZALVILIOUtility.setRenderingProgress (1);
			ZALVILIOUtility.onUnityEvent (ZALVILIOUtility.UnityEvent.RenderingDone);
			
			screenCapture.stop ();
		}
		
		onRenderingDone ();
		
		// Runs while the state is still rendering, which the guard in quitUnity requires.
		quitUnity (true);
		return;
	}
	
	protected void renderingPause ()
	{
		if (state != State.rendering) {
			Debug.LogError ("state != State.rendering, can not call renderingPause()");
			return;
		}
		
		state = State.renderingPaused;
		// Freezes scaled time. The progress coroutines wait with WaitForSeconds, which uses scaled
		// time, so progress reports stop until renderingResume.
		Time.timeScale = 0f;
		
		if (isRecordMode) {
			screenCapture.pause ();
		}
	}

	protected void renderingResume ()
	{
		if (state != State.renderingPaused) {
			Debug.LogError ("state != State.renderingPaused, can not call renderingResume()");
			return;
		}
		
		state = State.rendering;
		Time.timeScale = 1f;
		
		if (isRecordMode) {
			screenCapture.resume ();
		}
	}

	protected void quitUnity (bool success = true)
	{
		// Only initializing or rendering pass, so a second quit, or a quit while paused, is
		// ignored.
		if (state != State.initializing && state != State.rendering) {
			Debug.LogError ("state != State.initializing || state != State.rendering, can not call quitUnity()");
			return;
		}
		state = State.quitted;
		
		if (success) {
			ZALVILIOUtility.setOutputVideoPath (ZALVILIOUtility.getVideoPath () + "/outputVideo.mp4");
		} else {
			ZALVILIOUtility.setOutputVideoPath (null);
			ZALVILIOUtility.setErrorState (ZALVILIOUtility.ErrorState.VideoFailed);
		}
		ZALVILIOUtility.quitUnity ();
	}

	protected virtual void onRenderingStart ()
	{
	}

	protected virtual void onRenderingDone ()
	{
	}

	protected const float progressUpdateTime = 1;
	
	/// <summary>
	/// Reports loaded / willLoad once a second, clamped to 0 to 1, or 0 while not loading; 30 of
	/// 120 gives 0.25.
	/// </summary>
	IEnumerator doSetInitializeProgress ()
	{
		while (true) {
			float progress = 0;
			if (faceTextures.isLoading) {
				progress = (float)faceTextures.loadedCount / (float)faceTextures.willLoadCount;
				progress = Mathf.Clamp01 (progress);
			}

			ZALVILIOUtility.setInitializeProgress (progress);
			yield return new WaitForSeconds (progressUpdateTime);
		}
	}
	
	/// <summary>
	/// Capture total that rendering progress is measured against; subclasses override it.
	/// </summary>
	protected virtual int renderFrameCount {
		get {
			return 200;
		}
	}
	
	/// <summary>
	/// With the default 200, 50 captures report 0.25, and anything past 200 reports 1.
	/// </summary>
	IEnumerator doSetRenderingProgress ()
	{
		while (true) {
			float progress = (float)screenCapture.capturedCount / (float)renderFrameCount;
			progress = Mathf.Clamp01 (progress);
			
			ZALVILIOUtility.setRenderingProgress (progress);
			yield return new WaitForSeconds (progressUpdateTime);
		}
	}

	/// <summary>
	/// Ignored outside initializing, so a completion after a failed load has quit does not start
	/// rendering.
	/// </summary>
	void onTexturesLoadDone ()
	{
		if (state == State.initializing) {
			initializeDone ();
		}
	}
	
	void onScreenCaptureException ()
	{
		quitUnity (false);
	}

	void onFaceAnimationComplete (FrameAnimation sender)
	{
	}
	
	/// <summary>
	/// Handlers are attached before initializeStart begins loading, so the load-done and
	/// capture-error events already have listeners.
	/// </summary>
	void Awake ()
	{
		state = State.levelLoaded;
		screenCapture = GetComponent<ScreenCapture> ();
		screenCapture.exceptionEvent += onScreenCaptureException;
		
		faceTextures.loadDoneEvent += onTexturesLoadDone;
		initializeStart ();
	}
}
