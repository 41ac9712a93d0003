/*
 * Clicking the record button sets isRecording and raises startRecordingEvent. Each Update then
 * sets the slider from recording(8) until 8 s have passed, when endRecordingEvent is raised and
 * the timer resets.
 */
using System;
using UnityEngine;

public class RecordingPanel : MonoBehaviour
{
	public GameObject RecordingSlider;
	public GameObject RecordingButton;
	public UISlider RecordingUISlider;
	public bool isRecording = false;
	//点击录制按钮后触发
	public event Action<GameObject> startRecordingEvent;
	//当录制时间结束后触发
	public event Action<GameObject> endRecordingEvent;
	float time = 0;

	void Start()
	{
		RecordingUISlider = RecordingSlider.GetComponent<UISlider> ();
		UIEventListener.Get(RecordingButton).onClick = recordingButtonEvent;
	}

	void Update()
	{
		if(isRecording)
			RecordingUISlider.value = recording (8);
	}

	//数字替换公式
	public static float lerp(float x, float x0, float x1, float y0, float y1) {
		// Maps x linearly from x0..x1 onto y0..y1: lerp(4, 0, 8, 0, 1) is 0.5.
		return y0+(x-x0) *(y1-y0)/(x1-x0);
	}
	//重载替换公式 
	public static float lerp(float x, float x0, float x1) {
		return lerp (x, x0, x1, 0, 1);
	}

	public float timer(float targetTime) {
		time += Time.deltaTime;
		return time;
	}
	//响应录制按钮的单击事件
	public void recordingButtonEvent(GameObject go) {
		isRecording = true;
		startRecordingEvent (gameObject);
	}
	//录制函数
	public float recording(float targetTime) {
		time += Time.deltaTime;
		if (time >= targetTime) {
			endRecordingEvent(gameObject);
			isRecording = false;
			time = 0;
		}
		// On the frame the 8 s pass, time is reset first, so the slider returns to 0.
		return lerp (time, 0, 8);
	}
}
