/*
 * Loads the numbered input frames from the path the Android host gives and plays them as a face
 * texture animation in batches while the scene animations run. It also reports progress and the
 * result back to the host. Awake picks the play mode and the face animation, and hooks the
 * capture-error and batch-complete events. Start begins loading one frame at a time through
 * loadTexture, whose success path calls checkLoadTexturesDone either to load the next frame or to
 * hand a batch to faceAnim. When a batch finishes, time and capture pause until the next batch has
 * loaded, and start() on the first batch schedules onComplete, which ends in quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Control2 : MonoBehaviour {

	 private   WELTARIX.PlayMode       mPlayMode   ;
	 /// <summary>
	 /// Set by the first quit call, so any later call returns at once.
	 /// </summary>
	 private    bool       mIsFinish     ;

	public  RendererFrameAnimation  faceAnim;
	public  RendererFrameAnimation  faceAnimBB;
	public  RendererFrameAnimation  faceAnimAdult;
	public  RendererFrameAnimation  faceAnimJewel;
	public  RendererFrameAnimation  faceAnimSquare;
	public GameObject camear;
	public Animation character;
	public Animation camearAnimation;
	ScreenCapture sc;
	string inputFramesPath;
	int inputFramesCount;
	/// <summary>
	/// Starts at 1 and stays one past the number of frames loaded, so it is also the number of the
	/// next frame file to load; freeing a batch does not reset it.
	/// </summary>
	int loadedTextureCount;
	int i;
	int numberClips;
	int currNumberClips;
	List<Texture2D> textures = new List<Texture2D>();
	/// <summary>
	/// The first full batch calls start(); later batches call resumePlay().
	/// </summary>
	bool isOnePlay  = true;

	
	string getInputFrameURL(int i)
	{
		// Frame files are numbered from 1 with six digits, e.g. i = 7 gives img000007.jpg under
		// inputFramesPath.
		return string.Format("file://{0}/img{1}.jpg", inputFramesPath, i.ToString("D6"));
	}
	
	string getTextesURL(int i)
	{
	return inputFramesPath = "file://" + UnityEngine.Application.streamingAssetsPath + "/test/"+i.ToString()+".png";
	}
	
	void loadTextesFromAndroidInput()
	{
		//select input frames path
		inputFramesPath = ZALVILIOUtility.getInputFramesPath();
		Debug.Log("input path: " + inputFramesPath);

		//select input frames count
		inputFramesCount = ZALVILIOUtility.getInputFramesCount();
		Debug.Log("input count: " + inputFramesCount);

		textures.Clear();

		//init load variables
		loadedTextureCount = 1;
		
		// With no frames nothing can play, so the host is asked to quit before any load starts.
		if (inputFramesCount == 0)
		{
			Debug.LogError("inputFramesCount == 0");
			ZALVILIOUtility.quitUnity();
			return;
		}

		//start load the first input frame
		var url = getInputFrameURL(loadedTextureCount);
		StartCoroutine(loadTexture(url));

		//init progress
		StartCoroutine("setInitializeProgress");
		
		Debug.Log("load from input");
	}
	
	private IEnumerator loadTexture(string url)
	{
		using (var www = new WWW(url))
		{
			yield return www;
			if (www.error != null)
			{
				Debug.LogError(www.error + ", url: " + url);
				// A missing or unreadable frame ends the run as a failure.
				quit(false);
			}
			else
			{
				// LoadImageIntoTexture replaces the 64x64 starting size with the image's own size.
				var tex = new Texture2D(64, 64, TextureFormat.ETC_RGB4, false);
				www.LoadImageIntoTexture(tex);
				textures.Add(tex);

				// A failed load quits above; a good one goes on to the next.
				checkLoadTexturesDone();
			}
		}
	}
	
	private void segment()
	{
		numberClips = inputFramesCount / 50;
	}
	
	/// <summary>
	/// Counts the frame just loaded and picks the next step. Because the count starts at 1, it
	/// first reaches a multiple of 50 after frames 1 to 49, so the first batch holds 49 frames.
	/// Loading then resumes at frame 50, and the next batch, at count 100, holds frames 50 to 99.
	/// </summary>
	private void checkLoadTexturesDone()
	{ loadedTextureCount = loadedTextureCount + 1;
		// Under 50 frames, playback starts once every frame has loaded.
		if (inputFramesCount < 50 && loadedTextureCount - 1 == inputFramesCount)
		{
				faceAnim.textures = textures.ToArray();
				start();
				UnityEngine.Debug.Log("总张数不足50");
		}
		else
		{
			// The last frame is checked before the batch size, e.g. with 120 frames, frames 100 to
			// 120 play as the final batch when the count reaches 121.
			if (loadedTextureCount - 1 == inputFramesCount)
			{ // 已经加载了最后一张图片 开始放最后一段动画
				faceAnim.textures = textures.ToArray();
				resumePlay();
			}
			else if (loadedTextureCount % 50 == 0)
			{// 加载整50张
				faceAnim.textures = textures.ToArray();
				if (isOnePlay)
				{
					start();
					UnityEngine.Debug.Log("第一次50张");
					isOnePlay = false;
				}
				else
				{
					resumePlay();
				}
			}
			else
			{
				// 依次加载图片
				StartCoroutine(loadTexture(getInputFrameURL(loadedTextureCount)));
			}
		}
		
	}
	
	/// <summary>
	/// Once the last frame has loaded, the count is past inputFramesCount, so the final batch
	/// ending loads nothing; under 50 frames everything was already one batch.
	/// </summary>
	private void currentAnimClip_completeEvent(FrameAnimation sender)
	{
		// After a batch ends, time and capture pause, the batch is freed and loading continues
		// from frame loadedTextureCount.
		if (loadedTextureCount <= inputFramesCount&&inputFramesCount>=50)
		{
			// Stopping time also freezes every WaitForSeconds in this class, so the exit timer and
			// progress reports advance only while frames play.
			paused();
			UnloadUnusedAssets();
			StartCoroutine(loadTexture(getInputFrameURL(loadedTextureCount)));
		}
	}
	
	private void resumePlay()
	{
		Time.timeScale = 1f;
		sc.resume();
		faceAnim.play();
	}
	
	private void paused()
	{
		 Time.timeScale = 0f;
		sc.pause();
	}
	
	private void UnloadUnusedAssets()
	{
		// Clears both lists and the selected face's, whichever it is.
		faceAnimBB.textures = null;
		faceAnimAdult.textures = null;
		faceAnim.textures = null;
		
		textures.Clear();
		Resources.UnloadUnusedAssets();
	}
	
	private void start()
	{
		if(IsRecordeMode ()){
			sc.start();
		}
		UnityEngine.Debug.Log("screen capture start");
		faceAnim.play();
		character.Play();
		camear.SetActive(false);
		if (camearAnimation != null)
		{
			camearAnimation.Play();
		}
		UnityEngine.Debug.Log("play");
		// StopCoroutine by name only stops coroutines started by that same name, which is why the
		// progress loops are started with strings.
		StopCoroutine("setInitializeProgress");
		ZALVILIOUtility.setInitializeProgress(1f);
		ZALVILIOUtility.onUnityEvent(ZALVILIOUtility.UnityEvent.InitializeDone);
		
		ZALVILIOUtility.onUnityEvent(ZALVILIOUtility.UnityEvent.RenderingStart);
		StartCoroutine("setRenderingProgress");

		// After eight seconds of scaled time, onComplete stops capture and quits with success.
		StartCoroutine(WaitAndExit(8));
	}
	
	
	private IEnumerator setInitializeProgress()
	{
	while (true)
	{
		// After 10 of 100 frames the count is 11, so 0.11 is sent.
		ZALVILIOUtility.setInitializeProgress((float)loadedTextureCount / (float)inputFramesCount);
		yield return new WaitForSeconds(1);
	}
	}

	private IEnumerator setRenderingProgress()
	{
	while (true)
	{
		// Progress is the captured frame count over a fixed 200, e.g. 50 captured gives 0.25.
		ZALVILIOUtility.setRenderingProgress((float)sc.capturedCount / 200f);
		yield return new WaitForSeconds(1);
	}
	}

	IEnumerator WaitAndExit(float waitTime)
	{
			yield return new WaitForSeconds (waitTime);
			onComplete ();
	}
	
	void onComplete()
	{
		if(IsRecordeMode ())
		{
			sc.stop();
		}
		quit(true);
	}
	
	IEnumerator waitTime(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		ZALVILIOUtility.quitUnity();
	}
	
	private void quit(bool success)
	{
		if(mIsFinish)
		{
				return;
		}
		// Only the first call gets past here, whether it comes from a load error, a capture
		// exception or onComplete.
		mIsFinish = ! mIsFinish;
		StopCoroutine("setRenderingProgress");
		ZALVILIOUtility.setRenderingProgress(1f);
		if (success)
		{
			// On success the host is given the video folder path with outputVideo.mp4 appended.
			ZALVILIOUtility.setOutputVideoPath(ZALVILIOUtility.getVideoPath()+"/outputVideo.mp4");
			Debug.Log("output path: " + ZALVILIOUtility.getVideoPath()+"/outputVideo.mp4");
		}
		else
		{
			// On failure the output path is cleared and an error state set before the same done
			// event and quit.
			ZALVILIOUtility.setOutputVideoPath(null);
			ZALVILIOUtility.setErrorState(ZALVILIOUtility.ErrorState.VideoFailed);
		}
		ZALVILIOUtility.onUnityEvent(ZALVILIOUtility.UnityEvent.RenderingDone);
		ZALVILIOUtility.quitUnity();
		Debug.Log("quit unity");
	}
	
	/// <summary>
	/// Hides all four face objects and shows the one for the host's face type; a value that matches
	/// no case keeps the faceAnim already assigned.
	/// </summary>
	private void faceType()
	{
		FaceType mFaceType = ZALVILIOUtility.getSelectedFaceType();
		faceAnimBB.gameObject.SetActive(false);
		faceAnimAdult.gameObject.SetActive(false);
		faceAnimJewel.gameObject.SetActive(false);
		faceAnimSquare.gameObject.SetActive(false);
		switch(mFaceType){
		case FaceType.BB_Boy:
		case FaceType.BB_Girl:
			faceAnim = faceAnimBB;
			Debug.Log("BB_Face");
			break;
		case FaceType.Adult_Boy:
		case FaceType.Adult_Girl:
			faceAnim = faceAnimAdult;
			Debug.Log("Adult_Face");
			break;
		case FaceType.Jewel_Boy:
		case FaceType.Jewel_Girl:
			faceAnim = faceAnimJewel;
			Debug.Log("Jewel_Face");
			break;
		case FaceType.Square_Boy:
		case FaceType.Square_Girl:
			faceAnim = faceAnimSquare;
			Debug.Log("Square_Face");
			break;
		}
		faceAnim.gameObject.SetActive(true);
	}
 
	private void  InitPlayMode(){
	  
		int playMode = (int)ZALVILIOUtility.getPlayMode();
		
		// Any value other than Preview means record.
		if(playMode == (int)WELTARIX.PlayMode.Preview){
			mPlayMode = WELTARIX.PlayMode.Preview;
		}else{
			mPlayMode = WELTARIX.PlayMode.Record;
		}
		
	}
		  private bool        IsRecordeMode()
		{
				return mPlayMode == WELTARIX.PlayMode.Record;
		}
	
	  void Awake(){
		InitPlayMode();
		UnityEngine.Debug.Log("Awake");
		// Fixes a 540x960 portrait window before anything renders.
		Screen.SetResolution(540, 960, false);
		sc = GetComponent<ScreenCapture>();
		// A capture exception ends the run as a failure.
		sc.exceptionEvent += () => {
			quit(false);
		};
		
		faceType();
	
		// Subscribing after faceType attaches the handler to the chosen face animation, not the
		// one assigned before it.
		faceAnim.completeEvent += currentAnimClip_completeEvent;
		
	}
	
	private IEnumerator startInNextFrame()
	{
		yield return null;
		start();
	}
	
	// Use this for initialization
	void Start () {
		// Loading starts here, after Awake has chosen faceAnim and hooked its complete event.
		loadTextesFromAndroidInput();

		UnityEngine.Debug.Log("Start");
	}

}
