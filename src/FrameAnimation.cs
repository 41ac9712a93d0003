/*
 * Abstract frame-by-frame player. Subclasses supply frameCount and onFrameUpdate, which shows
 * currentFrame. While playing, Update moves currentTime forward or backward by the frame delta;
 * its setter wraps or clamps the time by wrapMode, derives currentFrame and calls onFrameUpdate.
 * In Once or Default mode, reaching the last frame (the first when playing backward) stops play
 * and raises completeEvent; other modes keep playing.
 */
using System;
using UnityEngine;

public abstract class FrameAnimation : MonoBehaviour {
	
	public abstract int frameCount { get; }
	[Range(0.1f, 1000.0f)]public float fps = 25f;
	
	public WrapMode wrapMode = WrapMode.Once;
	public PlayOrder playOrder;
	public bool onStartPlay;
	
	private int _currentFrame;
	private float _currentTime;
	
	protected abstract void onFrameUpdate();
	
	public int currentFrame {
		get { return _currentFrame; }
		set {
			if (frameCount == 0) return;
			_currentFrame = Mathf.Clamp(value, 0, frameCount - 1);
			// Frame 10 at 25 fps gives 0.4 s.
			_currentTime = Mathf.Clamp(_currentFrame / fps, 0, time);
			onFrameUpdate();
		}
	}
	
	public float currentTime {
		get { return _currentTime; }
		set {

			if (frameCount == 0) return;

					switch (wrapMode) {
					case WrapMode.Default:
					case WrapMode.Once:
						_currentTime = Mathf.Clamp(value, 0, time);
						break;
					default:
				        if (value > time)//正序播放循环播放
				        {
				            if (playOrder == PlayOrder.forward)
				            {
				                // A forward loop wraps: with time 2 s, 2.1 becomes 0.1.
				                _currentTime = value % time;					                
				            }
					            else//倒序播放循环播放
					            {
					                _currentTime = time;
					            }
					        }
				        else if (value < 0) //倒序播放
				        {
				            if (playOrder == PlayOrder.forward)
				            {
				                _currentTime = 0;
				            }
				            else
				            {
				                // A backward loop wraps from the end: -0.1 becomes -0.1 % 2 + 2 =
				                // 1.9.
				                _currentTime = value % time + time;
				            }
				        }
				        else //播放正常区间
				        {
				            _currentTime = value;
				        }
				        break;
				}
                // At 2 s with 50 frames at 25 fps, floor(2 * 25) = 50 is clamped to frame 49.
                _currentFrame = Mathf.Clamp(Mathf.FloorToInt(_currentTime * fps), 0, frameCount - 1);
				onFrameUpdate();
			
		}
	}
	
	public bool isPlaying { get; private set; }
	
	public float time {
		get {
			if (frameCount == 0) return 0f;
			// 50 frames at 25 fps last 2 s.
			return frameCount * frameTime;
		}
	}
	
	public float frameTime { get { return 1f / fps; } }
	
	public event Action<FrameAnimation> completeEvent;
	
	public void play() {
		if (frameCount == 0) {
                Debug.LogWarning(name + ", frameCount == 0");
			return;

		}
		if (playOrder == PlayOrder.forward)
		{
			currentFrame = 0;
		}
		else
		{
			currentFrame = frameCount - 1;
		}
		
		onFrameUpdate();
		isPlaying = true;
	}
	
	public void stop() {
		isPlaying = false;
	}
	
	
	protected virtual void Start() {

		if (onStartPlay) {
            play();
		}

	}
	
	
	protected virtual void Update() {
		if (isPlaying) {
			if (playOrder == PlayOrder.forward) {//正序播放开始
				currentTime += Time.deltaTime;
				switch (wrapMode) {
				    case WrapMode.Default:
				    case WrapMode.Once:
                        // The clamped frame reaches the last one before currentTime reaches time.
                        // For 50 frames at 25 fps this happens at 1.96 s, so completion fires
                        // then.
                        if (currentFrame == frameCount - 1) {
							isPlaying = false;
							if (completeEvent != null) {
								completeEvent(this);
							}
						}					
						break;
				}
			}//关闭正序播放结束
			else if (playOrder == PlayOrder.backward) { // 倒序播放开始
				currentTime -= Time.deltaTime;
				switch (wrapMode) {
				    case WrapMode.Default:
				    case WrapMode.Once:
				        if (currentFrame == 0) {
				            isPlaying = false;
				            if (completeEvent != null) {
				                completeEvent(this);
				            }
				        }
				        break;
				}
			}//关闭倒序播放结束
        }
	}
	
	
}
