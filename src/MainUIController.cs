/*
 * Handles the main panel's buttons. Resume raises OnResumeClick, which GameController handles with
 * Play, then hides this panel; quit returns to the begin panel.
 */
using UnityEngine;
using System;

public class MainUIController : MonoBehaviour {

    //继续游戏
    public Action OnResumeClick;

    private GameObject m_beginUiRoot;
    private GameObject m_gameUiRoot;

    private void Awake() {
        m_beginUiRoot = VeryFunnyUIController.self.BeginUI;
        m_gameUiRoot = VeryFunnyUIController.self.GameUI;
    }

    public void OnKeepOnClick() {
        //继续游戏
        if (OnResumeClick != null) {
            OnResumeClick();
        }

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Quits to the begin panel first, then runs the begin panel's start handler as if it had been
    /// clicked.
    /// </summary>
    public void OnRestartClick() {
        OnQuitClick();
        m_beginUiRoot.GetComponent<BeginUIController>().OnStartClick();
    }

  

    public void OnQuitClick() {
        gameObject.SetActive(false);
        m_gameUiRoot.SetActive(false);
        m_beginUiRoot.SetActive(true);
    }
}
