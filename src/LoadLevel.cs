/*
 * Reads the host's selected scene name and reports LoadLevelStart. It records the character's sex
 * in static fields that survive the scene change, then loads that scene asynchronously while
 * moving a progress bar.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadLevel : MonoBehaviour
{

	/// <summary>
	/// Read in the loaded scene by Control4.inspectionSex. It is set only for the two birthday
	/// scene names.
	/// </summary>
	public static string sex = String.Empty;

    /// <summary>
    /// 预选人物字符串
    /// </summary>
    string selectedSceneName = string.Empty;
	public static Sex selectedSex
	{
		get;
        private set;
	}

	float m_speed = 1;

	private LoadUIController m_loadController;

	void Awake()
	{
		// LoadSceneUIController.self must already be set when this Awake runs.
		m_loadController = LoadSceneUIController.self.LoadProgressUI.GetComponent<LoadUIController>();
	}


	void Start()
	{
        selectedSceneName = ZALVILIOUtility.getSelectedSceneName ();
        ZALVILIOUtility.onUnityEvent(ZALVILIOUtility.UnityEvent.LoadLevelStart);
		Debug.Log(selectedSceneName);
	    switch (selectedSceneName)
	    {
	        case "Birthday_Boy":
                LoadLevel.sex = "Boy";
                LoadLevel.selectedSex = Sex.Boy;
	            break;
            case "Birthday_Girl":
                LoadLevel.sex = "Girl";
                LoadLevel.selectedSex = Sex.Girl;
                break;
            default:
                LoadLevel.selectedSex = Sex.Unknown;
                break;
        }
		StartCoroutine (LoadSceneAsync (selectedSceneName));
	}

	/// <param name="sceneName">场景的名称</param>
	IEnumerator LoadSceneAsync(string sceneName)
	{
		float currentProgress = 0f;
		AsyncOperation async = Application.LoadLevelAsync(sceneName);
		while (!async.isDone) {
			// The bar climbs at m_speed (1 per second), and only while it is behind
			// async.progress, so it trails the real load. At 50 fps each step adds 0.02.
			if (currentProgress < async.progress) {
				currentProgress += m_speed * Time.deltaTime;
				m_loadController.SetProgress(currentProgress);
			}
			yield return null;
		}
    }
}
