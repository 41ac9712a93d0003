/*
 * Turns clicks on four buttons into four events. Each event passes this panel's GameObject rather
 * than the clicked button.
 */
using UnityEngine;

public class InquiryPanel : MonoBehaviour {

	public UnityEngine.GameObject playbackButton;//回放
	public UnityEngine.GameObject makeButton;//开始制作
	public UnityEngine.GameObject rerecordingButton;//重新录制
	public UnityEngine.GameObject reselectExpressionButton;//重新选择表情
	public event System.Action <GameObject> playbackEvent;
	public event System.Action <GameObject> makeEvent;
	public event System.Action <GameObject> rerecordingEvent;
	public event System.Action <GameObject> reselectExpressionEvent;

	public  void playback(GameObject go){
		playbackEvent (gameObject);
	}
	
	public void make(GameObject go){
		makeEvent (gameObject);
	}
	
	public void rerecording(GameObject go){
		rerecordingEvent (gameObject);
	}
	
	public void reselectExpression(GameObject go){
		reselectExpressionEvent(gameObject);
	}

	void Start () {
		// Assigning onClick replaces any handler the listener already had for that button.
		UIEventListener.Get (playbackButton).onClick = playback;//播放按钮包事件
		UIEventListener.Get (makeButton).onClick = make;//制作按钮包事件
		UIEventListener.Get (rerecordingButton).onClick = rerecording;//录制按钮包事件
		UIEventListener.Get (reselectExpressionButton).onClick = reselectExpression;//重新选择表情按钮包事件
	}
}
