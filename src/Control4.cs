/*
 * Drives one scene render. Start loads numbered JPG frames from the host's input folder in batches
 * of about fifty, and start() then plays the character, camera and background animations. After
 * 20.2 s the selected face animation plays, with screen capture running in record mode. Each time
 * the face animation finishes a batch, time is paused while the next batch loads, and the last
 * batch resumes play. After the loop phase the end clips play; once the character and camera stop,
 * onComplete stops capture and quit reports the result to the host.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control4 : MonoBehaviour {

		/// <summary>
		/// Clip names played on character and camearAnimation: the loop clip during the loop phase,
		/// and the end clips once it is over.
		/// </summary>
		public string loopChaAniName = string.Empty;
		public string endChaAniName = string.Empty;
		public string endCamAniName = string.Empty;

		public RendererFrameAnimation faceAnimBoy_BB;
		public RendererFrameAnimation faceAnimBoy_Adult;
		public RendererFrameAnimation faceAnimBoy_Jewel;
		public RendererFrameAnimation faceAnimBoy_Square;
		public RendererFrameAnimation faceAnimGirl_BB;
		public RendererFrameAnimation faceAnimGirl_Adult;
		public RendererFrameAnimation faceAnimGirl_Jewel;
		public RendererFrameAnimation faceAnimGirl_Square;
		public RendererFrameAnimation faceAnim;
		public RendererFrameAnimation bGAnim;
		public GameObject camear;
		public GameObject bg;
	    public GameObject fx;
		public Animation characterBoy;
		public Animation characterGirl;
		public Animation character;
		public Animation camearAnimation;
		public Animation lipao;

		/// <summary>
		/// Screen capture component on this object. It is started, paused, resumed and stopped only
		/// in record mode.
		/// </summary>
		ScreenCapture sc;
		string inputFramesPath;
		/// <summary>
		/// inputFramesCount is the total number of input frames. loadedTextureCount is the 1-based
		/// index of the next frame to request, so after n loads it is n + 1.
		/// </summary>
		int inputFramesCount;
		int loadedTextureCount;

		/// <summary>
		/// isAccess marks the loop phase that loopAnimation measures. isOnePlay lets only the first
		/// completed batch call start(); later batches call resumePlay().
		/// </summary>
		bool isAccess = false;
		bool isOnePlay =true;
		/// <summary>
		/// time adds up scaled frame time during the loop phase and stops counting while a batch
		/// loads, because timeScale is 0 then. loopTime is its limit.
		/// </summary>
		float time = 0f;
		float loopTime = 0f;

		WELTARIX.PlayMode mPlayMode;
		/// <summary>
		/// Set by the first quit call, so later calls return at once.
		/// </summary>
		bool mIsFinish;

	    public GameObject peiJueBoy;
	    public GameObject peiJueGirl;
	    public GameObject peiJue;

	    public Texture2D t2d;
		public Texture2D t;

		/// <summary>
		/// Set when the end clips start; Update waits for it before completing the render.
		/// </summary>
		bool isPlayEnd = false;
		int numberClips;
		int currNumberClips = 0;
		bool switchAccelerate = false;
		/// <summary>
		/// Textures of the batch being loaded. They are copied into faceAnim.textures when a batch
		/// is done and cleared between batches.
		/// </summary>
		List<Texture2D> textures = new List<Texture2D>();

		public  ZALVILIO_TVS_Birthday_Template_Special pss;

		private string getInputFrameURL(int i) {
			return string.Format("file://{0}/img{1}.jpg", inputFramesPath, i.ToString("D6"));
		}
	    /// <summary>
	    /// 从input文件夹加载图片
	    /// </summary>
		private void loadTextesFromAndroidInput() {

			inputFramesPath = ZALVILIOUtility.getInputFramesPath();
			Debug.Log("input path: " + inputFramesPath);
			inputFramesCount = ZALVILIOUtility.getInputFramesCount();
			Debug.Log("input count: " + inputFramesCount);
			textures.Clear();
			loadedTextureCount = 1;
			// With no input frames there is nothing to play, so the error is logged and Unity is
			// closed.
			if (inputFramesCount == 0) {
				Debug.LogError("inputFramesCount == 0");
				ZALVILIOUtility.quitUnity();
				return;
			}
			segment ();      
			string url = getInputFrameURL(loadedTextureCount);
			// Loads the first frame only. Each finished load requests the next one from
			// checkLoadTexturesDone, so frames load one at a time in order.
			StartCoroutine(loadTexture(url));
			// Started by name so that start() can end it with StopCoroutine using the same name.
			StartCoroutine("setInitializeProgress");
			Debug.Log("load from input");
		}

	    private IEnumerator loadTexture(string url)
	    {
		    // On a load error no texture is added and the render quits as failed.
		    using (WWW www = new WWW(url)) {
			    yield return www;
			    if (www.error != null)
			    {
				    Debug.LogError(www.error + ", url: " + url);
				    quit(false);
			    }
			    else
			    {
				    Texture2D tex = new Texture2D(64, 64, TextureFormat.ETC_RGB4, false);
				    www.LoadImageIntoTexture(tex);          
					textures.Add(tex);
				    checkLoadTexturesDone();
			    }
            }
        }

		private void segment()
		{
			// Integer division by 50: 120 frames give 2.
			numberClips = inputFramesCount / 50;
		}
	    /// <summary>
	    /// 图片分段载入
	    /// </summary>
		private void checkLoadTexturesDone() {
			loadedTextureCount++;
			// With fewer than 50 frames every frame is loaded first, then start() plays them.
			if (inputFramesCount < 50 && loadedTextureCount-1 == inputFramesCount){
				faceAnim.textures = textures.ToArray();
				start();
				Debug.Log("总张数不足50");
			} 
			else if (loadedTextureCount-1 == inputFramesCount) {
				faceAnim.textures = textures.ToArray();
				resumePlay();
			}
			else if (loadedTextureCount%50==0) {
				faceAnim.textures = textures.ToArray();
				if (isOnePlay){
					start();
					Debug.Log("第一次50张");
					isOnePlay = false;
				}
				else{
					resumePlay();
				}
			}else{
				// The batch is not full yet, so the next frame is requested.
				string url = getInputFrameURL(loadedTextureCount);
				StartCoroutine(loadTexture(url));
			}
		}
		//录制时会判断是否为录制视频模式，所以这里协程时为了完整录制一次视频所用，主要是录制视频是最后一张后有多加了一帧所以把开始位置录制后延迟0秒后录制为了去掉第一帧，
	    private IEnumerator recover(float waitTime)
	    {
		    yield return new WaitForSeconds(waitTime);
		    if (IsRecordeMode())
		    {
			    sc.start();
		    }
		    Debug.Log("screen capture start");
		}

	    /// <summary>
	    /// 播放动画
	    /// </summary>
		private void start()
		 {
            pss.play();
            // A wait of 0 still defers the capture start by a frame.
            StartCoroutine(recover(0));
			character.Play();
			camear.SetActive(false);
			bGAnim.play();
			lipao.Play();
			fx.SetActive(true);
			if (camearAnimation!=null)
				camearAnimation.Play();

		    getloopTime();
            Debug.Log("play");
            //进度条显示
            StopCoroutine("setInitializeProgress");
		    ZALVILIOUtility.setInitializeProgress(1.0f);
		    ZALVILIOUtility.onUnityEvent(ZALVILIOUtility.UnityEvent.InitializeDone);
		    ZALVILIOUtility.onUnityEvent(ZALVILIOUtility.UnityEvent.RenderingStart);
		    StartCoroutine("setRenderingProgress");

			// The first face texture appears at 14 s and the loop phase begins at 20.2 s. Both are
			// scaled time, so pauses for loading delay them.
			StartCoroutine(StartFaceAnimPlay());
			StartCoroutine(LoopFace());
		}

		private IEnumerator setInitializeProgress()
		{
			while (true)
			{
				// For example, loadedTextureCount 30 of 120 frames reports 0.25.
				ZALVILIOUtility.setInitializeProgress((float)loadedTextureCount / (float)inputFramesCount);
				yield return new WaitForSeconds(1.0f);
			}
		}

		private IEnumerator setRenderingProgress()
		{
			while (true)
		    {
			    // Reports captured frames over 200, so 100 captured frames give 0.5. quit stops
			    // this coroutine.
			    ZALVILIOUtility.setRenderingProgress(sc.capturedCount/200f);
			    yield return new WaitForSeconds(1.0f);
		    }
        }

		private IEnumerator StartFaceAnimPlay()
		{
			yield return new WaitForSeconds(14.0f);
			// Puts the first texture on the SkinnedMeshRenderer's own material before the face
			// animation starts.
			faceAnim.GetComponent<SkinnedMeshRenderer> ().material.mainTexture = faceAnim.textures[0];
		}
		
		private IEnumerator LoopFace()
		{
			yield return new WaitForSeconds(20.2f);
			// Opens the loop phase measured by loopAnimation and plays the current batch from its
			// starting frame.
			isAccess = true;
			faceAnim.play();
			Debug.Log("开始Loop部分");
		}

	    /// <summary>
	    /// 获取Loop部分的时长
	    /// </summary>
		private void getloopTime()
		{
			// 60 frames at 25 fps give 2.4 s.
			float temptime = inputFramesCount / 25f;
			// Zero frames give a loop time of 0, so the ending starts as soon as the character
			// stops.
			if(temptime <= 0){
				loopTime = 0;
			}else{
				loopTime = temptime;
			}
		}

		private void loopAnimation()
		{
			// Runs every Update. Until loopTime seconds have passed, the loop clip is requested
			// each frame. After that the code waits for the character's clip to stop, then starts
			// the end clips once, because isAccess is cleared.
			if(isAccess){
				time += Time.deltaTime;
				if(time < loopTime){
					character.Play(loopChaAniName);
				}else{
					if (!character.isPlaying)
					{
						isAccess = false;
						Debug.Log("Loop结束");
						StartCoroutine(playPeiJueAnimation());
						camearAnimation.Play(endCamAniName);
						character.Play(endChaAniName);
						isPlayEnd = true;
					}
				}
			}
		}

	    IEnumerator playPeiJueAnimation()
	    {
	        // The accompanying object appears 0.8 s after the end clips start.
	        yield return new WaitForSeconds(0.8f);
	        peiJue.SetActive(true);
	        peiJue.GetComponent<Animation>().Play();
	    }

	    private IEnumerator WaitAndExit(float waitTime)
		{
            // Completes the render after waitTime seconds.
            yield return new WaitForSeconds(waitTime);

			onComplete ();
		}

		private void onComplete() {
		    if (IsRecordeMode()) //录制模式
		    {
		        // Capture stops before quit reports the output path.
		        sc.stop();
		    }
		    quit(true);
        }

		void quit (bool success){
			// quit is reached from onComplete, from a failed texture load and from the capture
			// exceptionEvent; only the first call reports to the host.
			if (mIsFinish) {
				return;
			}
			mIsFinish = !mIsFinish;
			StopCoroutine("setRenderingProgress");
			ZALVILIOUtility.setRenderingProgress(1.0f);
			// On success, the output path is the host video folder plus /outputVideo.mp4. On
			// failure, the path is cleared and VideoFailed is set.
			if (success) {
				ZALVILIOUtility.setOutputVideoPath(ZALVILIOUtility.getVideoPath() + "/outputVideo.mp4");
				Debug.Log("output path: " + ZALVILIOUtility.getVideoPath()+"/outputVideo.mp4");
			} else {
				ZALVILIOUtility.setOutputVideoPath(null);
				ZALVILIOUtility.setErrorState(ZALVILIOUtility.ErrorState.VideoFailed);
			}
			ZALVILIOUtility.onUnityEvent(ZALVILIOUtility.UnityEvent.RenderingDone);
			ZALVILIOUtility.quitUnity();
			Debug.Log("quit unity");
		}

		private IEnumerator setActive(float waitTime, GameObject go)
		{
		    yield return new WaitForSeconds(waitTime);
		    go.SetActive(false);
        }

		private void bGAnim_completeEvent(FrameAnimation sender){
			// The background object is hidden 10 s after its frame animation completes.
			StartCoroutine(setActive(10, bg));
		}

		/// <summary>
		/// When a batch has finished playing and frames remain, time is frozen and recording paused
		/// while the textures are freed and the next batch loads, from frame loadedTextureCount on.
		/// </summary>
		private void currentAnimClip_completeEvent(FrameAnimation sender){
			// With 120 frames, loadedTextureCount is 50 after the first batch, so img000050 is
			// requested. After the last batch it is 121 and nothing more loads. Sequences of fewer
			// than 50 frames are fully loaded up front and skip this branch.
			if(loadedTextureCount <= inputFramesCount && inputFramesCount >= 50){
				UnloadUnusedAssets ();
				paused ();
				StartCoroutine(loadTexture(getInputFrameURL(loadedTextureCount)));
			}
		}

		private void resumePlay(){
			// timeScale 1 restarts the timers and loop timing that paused() froze.
			Time.timeScale = 1;
		    if (IsRecordeMode())
		    {
                sc.resume();
			}
            // Restarts the face animation from the starting frame of the new batch.
            faceAnim.play ();
		}

		private void paused(){
			// With timeScale 0, scaled deltaTime is 0, so frame animations and WaitForSeconds
			// timers hold still while the next batch loads.
			Time.timeScale = 0;
		    if (IsRecordeMode())
		    {
                sc.pause();
			}
		}

		private void UnloadUnusedAssets (){
			// The selected face lets go of the old batch, as do the two boy face animations; the
			// shared textures list is emptied for the next batch.
			faceAnimBoy_BB.textures = null;
			faceAnimBoy_Adult.textures = null;
			faceAnim.textures = null;
			textures.Clear();
			// Only assets with no remaining references are freed, which is why the references
			// above are dropped first.
			Resources.UnloadUnusedAssets ();
		}

	    private void inspectionSex(string sex)
	    {
			// "Boy" or "Girl" selects the face, character and accompanying object and shows that
			// character. Any other value, or null, logs an error and leaves the Inspector
			// references as they are.
			if (sex != null)
			{
			    if (sex == "Boy")
			    {
			        faceType();
			        character = characterBoy;
			        peiJue = peiJueBoy;
			        characterBoy.GetComponent<Transform>().gameObject.SetActive(true);
			    }
			    else if (sex == "Girl")
			    {
                    faceType();
                    character = characterGirl;
                    peiJue = peiJueGirl;
                    characterGirl.GetComponent<Transform>().gameObject.SetActive(true);
                }
			    else
			    {
			        Debug.LogError("sex is wrong");
			        return;
                }
            }
			else
			{
				Debug.LogError("sex is Null");
				return;
            }
	    }

	    /// <summary>
	    ///预选人脸赋值
	    /// </summary>
	    private void faceType()
	    {
	        // All eight face objects are hidden, and only the one matching the host's face type is
	        // shown. An unmatched type keeps the faceAnim set in the Inspector.
	        FaceType facetype = ZALVILIOUtility.getSelectedFaceType();
		    faceAnimBoy_BB.gameObject.SetActive(false);
		    faceAnimBoy_Adult.gameObject.SetActive(false);
		    faceAnimBoy_Jewel.gameObject.SetActive(false);
		    faceAnimBoy_Square.gameObject.SetActive(false);

		    faceAnimGirl_BB.gameObject.SetActive(false);
		    faceAnimGirl_Adult.gameObject.SetActive(false);
		    faceAnimGirl_Jewel.gameObject.SetActive(false);
		    faceAnimGirl_Square.gameObject.SetActive(false);

		    switch (facetype)
		    {
		        case FaceType.BB_Boy:
					faceAnim = faceAnimBoy_BB;
		            Debug.Log("BB_Face");
		            break;
		        case FaceType.Adult_Boy:
					faceAnim = faceAnimBoy_Adult;
					Debug.Log("Adult_Face");
		            break;
		        case FaceType.Jewel_Boy:
					faceAnim = faceAnimBoy_Jewel;
					Debug.Log("Jewel_Face");
		            break;
		        case FaceType.Square_Boy:
					faceAnim = faceAnimBoy_Square;
					Debug.Log("Square_Face");
		            break;
			     case FaceType.BB_Girl:
					faceAnim = faceAnimGirl_BB;
					Debug.Log("BB_Face");
		            break;
				 case FaceType.Adult_Girl:
					faceAnim = faceAnimGirl_Adult;
					Debug.Log("Adult_Face");
		            break;
				 case FaceType.Jewel_Girl:
					faceAnim = faceAnimGirl_Jewel;
					Debug.Log("Jewel_Face");
		            break;
				 case FaceType.Square_Girl:
					faceAnim = faceAnimGirl_Square;
					Debug.Log("Square_Face");
		            break;
            }
		    faceAnim.gameObject.SetActive(true);
        }

		private void Awake()
		{
 			// Play mode is read first because the capture frame rate below depends on it.
 			InitPlayMode();
			Screen.SetResolution(960, 540, false);
            if (IsRecordeMode()) //录制模式
		    {
		        // Game time then advances 1/25 s per rendered frame, so the recording runs at 25
		        // fps whatever the rendering speed.
		        Time.captureFramerate = 25;
		    }

			// Must run before the completeEvent subscription, because faceType replaces faceAnim
			// and the handler has to be attached to the chosen face.
			inspectionSex(LoadLevel.sex);
			
			sc = GetComponent<ScreenCapture>();
			// A capture failure ends the render as failed.
			sc.exceptionEvent += delegate () {				
				quit(false);
			};
			bGAnim.completeEvent +=bGAnim_completeEvent;
			faceAnim.completeEvent+=currentAnimClip_completeEvent;
		}

		IEnumerator startInNextFrame()
		{
			// Waits one frame before start().
			yield return null;
			start();
		}
		
		private void Start()
		{
			loadTextesFromAndroidInput();
		}
		
		private void Update()
		{
			loopAnimation();
			// Fires once after the end clips, because isPlayEnd is cleared before onComplete.
			if(!character.isPlaying && !camearAnimation.isPlaying && isPlayEnd)
				{
					isPlayEnd = false;
					onComplete();
				}
		}
		//初始化模式，判断当前是录制模式还是预览模式
	    void InitPlayMode()
	    {
	        int playModeNum = (int) ZALVILIOUtility.getPlayMode();
		    // Any host value other than Preview is treated as record mode.
		    if (playModeNum == (int)WELTARIX.PlayMode.Preview)
		    {
		        mPlayMode = WELTARIX.PlayMode.Preview;
		    }
		    else
		    {
                mPlayMode = WELTARIX.PlayMode.Record;
		    }
        }
		//判断是否录制模式
	    bool IsRecordeMode()
	    {
	        return mPlayMode == WELTARIX.PlayMode.Record;
	    }
	}
