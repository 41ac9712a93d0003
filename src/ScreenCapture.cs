/*
 * Records the scene texture to outputVideo.mp4 through a native plugin. start fixes
 * Time.captureFramerate and opens the capture; Update then queues one coroutine per frame that
 * adds the frame after rendering, and stop closes the capture. Every error code other than 1 and
 * every exception from the plugin is logged and raises exceptionEvent; failures in start or
 * addFrame also stop the capture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenCapture : MonoBehaviour {
	private const int ZALVILIO_TRUE = 1;
	
	private int _capturedCount;
	
	public Material sceneMat;
	private Texture m_sceneTex;
	
	private int startFrameCount;
	
	public int frameRate = 25;
	
	
	public bool isCapturing { get; private set; }
	
	public bool isPaused { get; private set; }
	
	public int capturedCount { 
		get { return _capturedCount; }
		private set { _capturedCount = value; }
	}
	
	public Action exceptionEvent;
	
	public void start() {
		if (isCapturing) {
			return;
		}
		
		// Set before beginCapture so that stop(), if called on failure, gets past its guard and
		// still calls endCapture.
		isCapturing = true;
		
		/* ------------------------------ set frame rate ------------------------------ */
		Time.captureFramerate = frameRate;
		// Baseline frame for capturedCount, which keeps counting frames since start even while
		// paused.
		startFrameCount = Time.frameCount;
		capturedCount = 0;
		
		string fullpath = "outputVideo.mp4";
		fullpath = ZALVILIOUtility.getVideoPath() + "/" + fullpath;
		
		Debug.Log("video filename:" + fullpath + ":textureId:" + m_sceneTex.GetNativeTextureID() + ":width:" + m_sceneTex.width + ":height:" + m_sceneTex.height);
		
		try {
			// 开始录制屏幕
			int errorcode = ZALVILIONativePlugin.beginCapture(fullpath, m_sceneTex.GetNativeTextureID(), m_sceneTex.width, m_sceneTex.height);
			if (errorcode != ZALVILIO_TRUE) {
				Debug.LogError("ZALVILIONativePlugin.beginCapture ErrorCode: " + errorcode);
				stop();
				
				if (exceptionEvent != null) {
					exceptionEvent();
				}
			}
		}
		catch (Exception e) {
			Debug.LogError("ZALVILIONativePlugin.beginCapture Exception: " + e);
			stop();
			
			if (exceptionEvent != null) {
				exceptionEvent();
			}
		}
	}
	
	public void pause () {
		isPaused = true;
	}
	
	public void resume ()
	{
		isPaused = false;
	}
	
	public void stop() {
		if (!isCapturing) {
			return;
		}
		
		// Cleared before endCapture, so any waitToCapture coroutines still waiting for end of
		// frame skip addFrame.
		isCapturing = false;
		
		try {
			/* the result of calling the function endCapture */
			int errorcode = ZALVILIONativePlugin.endCapture();
			Debug.Log("The stop record is implement.");
			if (errorcode != ZALVILIO_TRUE) {
				Debug.LogError("ZALVILIONativePlugin.endCapture ErrorCode: " + errorcode);
				
				if (exceptionEvent != null) {
					exceptionEvent();
				}
			}
		}
		catch (Exception e) {
			Debug.LogError("Call ZALVILIONativePlugin.endCapture Exception: " + e);
			
			if (exceptionEvent != null) {
				exceptionEvent();
			}
		}		
	}
	
	void Awake () {
		/* The initialization operation of ZALVILIONativePlugin */
		ZALVILIONativePlugin.initialize();			// ZALVILIONativePlugin.initialize()
		
		// sceneMat must be assigned; its main texture supplies the native id and the size that
		// start passes to the plugin.
		m_sceneTex = sceneMat.mainTexture;
		
		isCapturing = false;
		isPaused = false;
	}
	
	void Update () {
		capture();
	}
	
	void OnDestroy () {
		stop();
	}
	
	private void capture() {
		if (isCapturing) {
			capturedCount = Time.frameCount - startFrameCount;
			StartCoroutine(waitToCapture());
		}
	}
	
	IEnumerator waitToCapture()
	{
		// Waiting for end of frame lets the frame finish rendering before it is added.
		yield return new WaitForEndOfFrame();
		
		// pause only stops frames from being added; the native capture stays open.
		if (isCapturing && !isPaused) {
			try {
				int errorcode = ZALVILIONativePlugin.addFrame();
				if (errorcode != ZALVILIO_TRUE) {
					Debug.LogError("ZALVILIONativePlugin.addFrame ErrorCode: " + errorcode);
					stop();
					
					if (exceptionEvent != null) {
						exceptionEvent();
					}
				}
            } catch (Exception e) {
				Debug.LogError("ZALVILIONativePlugin.addFrame Exception: " + e);
				stop();
				
				if (exceptionEvent != null) {
					exceptionEvent();
				}
			}
		}
	}
	
	
}
