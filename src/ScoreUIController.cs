/*
 * Shows a score as up to three digit sprites inside scoreGrid and moves the grid according to how
 * many digits the score has. The confirm button hides this panel and the game UI and shows the
 * begin UI. The share button captures the screen and hands the image file to the host once it is
 * written. Awake reads both UI roots from VeryFunnyUIController.self, which must already be set.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ScoreUIController : MonoBehaviour {
	public UIGrid scoreGrid;

	public Action OnEnsureClick;

	private GameObject m_gameUiRoot;
	private GameObject m_beginUiRoot;

	private Vector3 HUNDRED_COORD = new Vector3(-160, 202, 0);
	private Vector3 TEN_COORD = new Vector3(-187, 202, 0);
	private Vector3 SINGLE_COORD = new Vector3(-220, 202, 0);

	private void Awake() {
		m_gameUiRoot = VeryFunnyUIController.self.GameUI;
		m_beginUiRoot = VeryFunnyUIController.self.BeginUI;
	}

	public void SetScore(int score) {
		RelocatePos(score);
		var list = scoreGrid.GetChildList();
		// All digit slots are hidden first, so a shorter score does not leave digits from an
		// earlier score visible.
		for (int i = 0; i < list.Count; i++) {
			 list[i].gameObject.SetActive(false);
		}
		SetScoreImage(score);
	}

	private void RelocatePos(int score) {
		Vector3 pos = Vector3.zero;
		if (score >= 100) {
			pos = HUNDRED_COORD;
		} else if (score >= 10) {
			pos = TEN_COORD;
		} else {
			pos = SINGLE_COORD;
		}
		scoreGrid.transform.localPosition = pos;
	}

	private void SetScoreImage(int score) {
		bool hasHundred = false;
		// Slot 0 holds hundreds, slot 1 tens and slot 2 units. For 105, the hundreds digit is 1
		// and the remainder is 5; hasHundred still shows a tens digit of 0, giving 1, 0, 5. For 42
		// only slots 1 and 2 are shown, and for 7 only slot 2.
		if (score >= 100) {
			int hundred = score / 100;
			score -= hundred * 100;
			SetDigits(0, hundred);
			hasHundred = true;
		}

		if (score >= 10 || hasHundred) {
			int ten = score / 10;
			SetDigits(1, ten);
		}

		int single = score % 10;
		SetDigits(2, single);
	}

	private void SetDigits(int pos, int num) {
		if (scoreGrid) {
			// The grid needs children at indices 0 to 2. The sprite name is built from the digit,
			// for example 5 gives "E5_C".
			GameObject go = scoreGrid.GetChild(pos).gameObject;
			go.GetComponent<UISprite>().spriteName = "E"+num+"_C";
			go.SetActive (true);
		} else {
			Debug.LogWarning("The score grid is null!");
		}
	}

	//分享相关事件
	public void OnSharedClick()  {
		Debug.Log("Now it is share to other people.");
		// The capture is written at the end of the frame, so the old file goes first and the host
		// gets the path once the new one is there.
		String filePath = Application.persistentDataPath +"/captureShot.png";
		File.Delete (filePath);
		Application.CaptureScreenshot ("captureShot.png");
		StartCoroutine (ShareImageWhenWritten (filePath));
	}

	private IEnumerator ShareImageWhenWritten (String filePath) {
		// Polls once per frame with no time limit until the screenshot file exists.
		while (!File.Exists (filePath)) {
			yield return null;
		}
		ZALVILIOUtility.ShareImage (filePath);
	}

	public void OnConfirmClick() {
		// The callback runs before the panels switch, so it still sees the game UI active.
		if (OnEnsureClick != null) {
			OnEnsureClick ();
		}

		this.gameObject.SetActive (false);
		m_gameUiRoot.SetActive (false);
		m_beginUiRoot.SetActive (true);
	}
}
