/*
 * Drives a record-and-replay flow for a lip-synced character: the player picks an expression,
 * records microphone audio to testAudio.wav, then plays it back, re-records or makes a video.
 * Start wires the panel events, and each handler chooses the visible panel through showUI. Making
 * plays the clip twice: first an 8-second preprocessing pass in which SalsaConvertFruit logs mouth
 * offsets, then an 8-second captured pass in which Update replays those offsets frame by frame
 * while ScreenCapture writes video. The shared flags isMake, endPreprocessing and
 * salsaConvertFruit.ispreprocessing pick the branch of play(), and endRepresent clears them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CrazyMinnow.SALSA;

public class RepresentControl : MonoBehaviour
{
    #region  Public Variables
    public Animation characterAnimation;
    public GameObject mouthgGameObject;
    public SalsaConvertFruit salsaConvertFruit;
    #endregion

    #region  Private Variables
    private Salsa2D salsa;
    private AudioClip rec; // The stored variable audioclip.
    private string url; // Store filename.
    private CM_MicInput_Salsa2D micInput2D;
    private ScreenCapture sc;
    private float time;
    private float recordingFrame;
    #endregion

    #region  SelectExpressionPanel
    public GameObject selectExpressionPanelgGameObject;
    private SelectExpressionPanel selectExpressionPanel;
    #endregion

    #region  RecordingPanel
    public GameObject recordingPanelGameObject;
    private RecordingPanel recordingPanel;
    #endregion

    #region  InquiryPanel
    public GameObject inquiryPanelGameObject;
    private InquiryPanel inquiryPanel;
    #endregion
    #region PreprocessPanel
    public PreprocessPanel preprocessPanel;
    #endregion
    public UIState uiState;
    public List<float> screenshotFPS = new List<float>();
    public bool isMake;
    
    public bool endPreprocessing;
    public enum UIState
    {inquiry,recording,selectExpression,shutAll}


    public void initialize()
    {
        // All four references are needed; if any is missing, no component is fetched and only a
        // log line is written.
        if(mouthgGameObject != null && selectExpressionPanelgGameObject !=null && recordingPanelGameObject != null && inquiryPanelGameObject != null)
        {
            salsa = mouthgGameObject.GetComponent<Salsa2D>();
            micInput2D = mouthgGameObject.GetComponent<CM_MicInput_Salsa2D>();
            selectExpressionPanel = selectExpressionPanelgGameObject.GetComponent<SelectExpressionPanel>();
            recordingPanel = recordingPanelGameObject.GetComponent<RecordingPanel>();
            inquiryPanel = inquiryPanelGameObject.GetComponent<InquiryPanel>();
            salsaConvertFruit = mouthgGameObject.GetComponent<SalsaConvertFruit>();
            sc = GetComponent<ScreenCapture>();
        }else
        {
            Debug.Log("initialize error The lack of necessary reference !!!");
        }
    }


    /// <summary>
    /// Shows at most one panel: each state turns on its own panel and hides the other two, and
    /// shutAll hides all three.
    /// </summary>
    public void showUI(UIState ui)
    {
        if (ui == UIState.inquiry)
        {
            inquiryPanelGameObject.SetActive(true);
            selectExpressionPanelgGameObject.SetActive(false);
            recordingPanelGameObject.SetActive(false);
        }
        else if (ui == UIState.recording)
        {
            recordingPanelGameObject.SetActive(true);
            selectExpressionPanelgGameObject.SetActive(false);
            inquiryPanelGameObject.SetActive(false);
        }
        else if (ui == UIState.selectExpression)
        {
            selectExpressionPanelgGameObject.SetActive(true);
            recordingPanelGameObject.SetActive(false);
            inquiryPanelGameObject.SetActive(false);
        }else if(ui == UIState.shutAll){
            selectExpressionPanelgGameObject.SetActive(false);
            recordingPanelGameObject.SetActive(false);
            inquiryPanelGameObject.SetActive(false);
        }
    }

    // 确定选表情
    public void confirmSelectExpressionEvent(GameObject go)
    {
        // go is the sender; SelectExpressionPanel passes its own gameObject, so this hides the
        // picker.
        go.SetActive(false);
        recordingPanelGameObject.SetActive(true);
    }

    public void startRecordingEvent(GameObject go)
    {
        // Clearing the cached clip makes the next playback load the new file instead of replaying
        // the previous recording.
        rec = null;
        salsaConvertFruit.setVoiceInput(true);
        recordingPanel.RecordingButton.SetActive(false);
        // Plays the animation of the expression last picked in SelectExpressionPanel, so lastSlot
        // must already be set.
        characterAnimation.Play(selectExpressionPanel.lastSlot.sprite.spriteName);
        SavWav.Record("testAudio");
    }

    public void endRecordingEvent(GameObject go)
    {
        // Stops the microphone and saves testAudio.wav under the video path, the same file
        // playbackEvent loads.
        SavWav.StopRecord();
        recordingPanel.RecordingButton.SetActive(true);
        salsaConvertFruit.setVoiceInput(false);
        characterAnimation.Stop();
        showUI(UIState.inquiry);
    }

    public void playbackEvent(GameObject go)
    {
        salsa.Stop();
        salsaConvertFruit.setVoiceInput(true);

        // Must match the name passed to SavWav.Record plus the .wav suffix that SavWav.Save
        // appends.
        url = "file://" + ZALVILIOUtility.getVideoPath() + "/testAudio.wav";
        Debug.Log(url);
        StartCoroutine(LoadAudioClip(url));
    }

    public void makeEvent(GameObject go)
    {
        // Setting this flag before loading makes play() take the preprocessing branch instead of
        // plain playback.
        salsaConvertFruit.ispreprocessing = true;
        salsaConvertFruit.setVoiceInput(true);
        playbackEvent(gameObject);
    }

    public void rerecordingEvent(GameObject go)
    {
        salsaConvertFruit.setVoiceInput(true);
        showUI(UIState.recording);
    }

    public void reselectExpressionEvenet(GameObject go)
    {
        showUI(UIState.selectExpression);
    }

    /// <summary>
    /// rec works as a cache: a clip is fetched from the file URL only when none is loaded. On a
    /// load error it logs and nothing plays.
    /// </summary>
    public IEnumerator LoadAudioClip(string url)
    {
        if (rec == null)
        {
            using (WWW www = new WWW(url))
            {
                yield return www;

                if (www.error != null)
                {
                    Debug.LogError(www.error + ", url: " + url);
                }
                else
                {
                    rec = www.audioClip;
                    play();
                }
            }
        }
        else
        {
            play();
        }
    }

    IEnumerator endPlayback(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        showUI(UIState.inquiry);
        characterAnimation.Stop();
        salsaConvertFruit.setVoiceInput(false);
        micInput2D.audioSrc.mute = true;
    }
    
    /// <summary>
    /// Ends the captured pass and resets all make state. Setting captureFramerate to 0 restores
    /// real-time frame steps; the cached clip and the stored offsets are cleared and recordingFrame
    /// returns to 0, so the next make starts fresh.
    /// </summary>
    IEnumerator endRepresent(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        sc.stop();
        Time.captureFramerate = 0;
        characterAnimation.Stop();
        isMake = false;
        showUI(UIState.selectExpression);
        rec = null;
        endPreprocessing = false;
        salsaConvertFruit.ispreprocessing = false;
        salsaConvertFruit.materialOffseto.Clear();
        salsaConvertFruit.setVoiceInput(false);
        recordingFrame = 0;
    }
    /// <summary>
    /// Plays rec with the chosen expression and hides every panel. The flags choose the branch:
    /// isMake records video, ispreprocessing runs the offset-logging pass, and otherwise it is
    /// audible playback. A coroutine ends each branch after 8 seconds.
    /// </summary>
    public void play()
    {
        salsa.SetAudioClip(rec);
        characterAnimation.Play(selectExpressionPanel.lastSlot.sprite.spriteName);
        showUI(UIState.shutAll);

        if (isMake)
        {
            Debug.Log("录制开始");
            micInput2D.audioSrc.mute = true;
            sc.start();
            StartCoroutine(endRepresent(8));
        }
        else if (salsaConvertFruit.ispreprocessing)
        {
            Debug.Log("预处理开始");
            preprocessPanel.MainCamera.SetActive(false);
            preprocessPanel.gameObject.SetActive(true);
            salsa.Play();
            micInput2D.audioSrc.mute = true;
            StartCoroutine(endPreprocessingToRepresent(8));
        }else
        {
            Debug.Log("回放开始");
            micInput2D.audioSrc.mute = false;
            salsa.Play();
            StartCoroutine(endPlayback(8)); 
        }
    }


    /// <summary>
    /// Replays a logged mouth offset for the current captured frame. With ScreenCapture's default
    /// frameRate of 25, the 8-second captured pass lasts 200 frames, which matches the bound of 200
    /// passed to lerp. The truncated result indexes materialOffseto, whose Count is passed as
    /// preprocessingFPS. Frames from 200 on are skipped.
    /// </summary>
    public void dataProcessingMouth(float preprocessingFPS,float currRecordingFPS)
    {
        if (currRecordingFPS <= 199)
        {
            double fps = Math.Truncate(RecordingPanel.lerp(currRecordingFPS, 1, 200, 1, preprocessingFPS));
            Debug.Log(fps);
            salsaConvertFruit.setMaterialOffset(salsaConvertFruit.materialOffseto[(int)fps]);    
            Debug.Log(salsaConvertFruit.materialOffseto[(int)fps]);
        }
    }
    public void preprocessing() 
    {
    }

    /// <summary>
    /// endPreprocessing starts Update's frame counter and isMake makes the following play() call
    /// record video. The main camera is restored before capture begins.
    /// </summary>
    IEnumerator endPreprocessingToRepresent(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Debug.Log("预处理结束");
        endPreprocessing = true;
        salsaConvertFruit.ispreprocessing = false;
        isMake = true;
        preprocessPanel.MainCamera.SetActive(true);
        preprocessPanel.gameObject.SetActive(false);
        play();

    }

    void Start()
    {
        Screen.SetResolution(540, 960, false);
        initialize();
        selectExpressionPanelgGameObject.SetActive(true);
        recordingPanelGameObject.SetActive(false);
        inquiryPanelGameObject.SetActive(false);
        
        selectExpressionPanel.confirmSelectExpressionEvent += confirmSelectExpressionEvent;
        recordingPanel.startRecordingEvent += startRecordingEvent;
        recordingPanel.endRecordingEvent += endRecordingEvent;
        inquiryPanel.makeEvent += makeEvent;
        inquiryPanel.playbackEvent += playbackEvent;
        inquiryPanel.rerecordingEvent += rerecordingEvent;
        inquiryPanel.reselectExpressionEvent += reselectExpressionEvenet;
    }

    void Update()
    {
        // endPreprocessing is true only from endPreprocessingToRepresent until endRepresent, so
        // recordingFrame counts the frames of the captured pass, starting at 1.
        if (endPreprocessing)
        {
            recordingFrame++;
            dataProcessingMouth(salsaConvertFruit.materialOffseto.Count, recordingFrame);
        }
    }
}
