/*
 * Runs the optional start callback, hides this start menu and shows the game UI root cached in
 * Start. Quit logs a line and hands off to the utility.
 */
using System;
using UnityEngine;

public class BeginUIController : MonoBehaviour {

	public Action OnStartGameClick;

	GameObject gameUiRoot;
	
	// Use this for initialization
	void Start ()
	{
		gameUiRoot = VeryFunnyUIController.self.GameUI;
	}
	
	public void OnStartClick()
	{
		if (OnStartGameClick != null) {
			OnStartGameClick();
		}
		
		gameObject.SetActive(false);
		gameUiRoot.SetActive(true);
	}
	
	public void OnQuitClick() {
		Debug.Log("Application is quit.");
		
		ZALVILIOUtility.quitUnityActivity();
	}
}
