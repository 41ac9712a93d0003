/*
 * Runs the birthday scene once rendering starts, timing its parts with coroutines and a per-frame
 * loop. onRenderingStart starts the camera, effects and background, then schedules the face
 * texture at 14 seconds, recording at 15 and the face loop at 20.2. Update keeps the loop
 * animation going for loopTime seconds, which is derived from the input frame count. It then waits
 * for the character to stop, plays the ending and a delayed side character, and calls
 * renderingDone once both ending animations have stopped.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ZALVILIO_TVS_Birthday_Template_Special))]
public class ZALVILIOController_Birthday : ZALVILIOController
{
    public ZALVILIO_TVS_Birthday_Template_Special pss;
    public GameObject blackCamera;
    public Animation mainCamera;
    public TextureFrameAnimation bGAnim;
    public GameObject bg;
    public GameObject fx;
    public Animation liPao;
    public GameObject peiJueBoy;
    public GameObject peiJueGirl;
    public GameObject peiJue;
    /// <summary>
    /// Set when the face loop begins and cleared when the ending starts, so the ending is triggered
    /// once.
    /// </summary>
    private bool isEnterLoop = false;
    private float loopTime = 0;
    private float loopTimer = 0;
    private bool isPlayEnd = false;
    public string loopChaAniName = string.Empty;
    public string endChaAniName = string.Empty;
    public string endCamAniName = string.Empty;

    void calculateLoopTime()
    {
        int inputCount = ZALVILIOUtility.getInputFramesCount();
        // 60 input frames at 25 fps give 2.4 seconds.
        loopTime = inputCount / 25f;//25是帧率
        // Keeps loopTime from going negative if the host reports a negative count.
        if (loopTime < 0f)
            loopTime = 0f;
    }

    IEnumerator waitToRecord(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (isRecordMode)
        {
            screenCapture.start();
        }
    }

    IEnumerator setFaceTexture()
    {
        yield return new WaitForSeconds(14);
        // Shows the first face frame on the mesh material before the face animation itself starts
        // at 20.2 seconds.
        faceAnimation.GetComponent<SkinnedMeshRenderer>().material.mainTexture = faceAnimation.textures[0];
    }

    IEnumerator loopFace()
    {
        yield return new WaitForSeconds(20.2f);
        loopTimer = 0;
        // Resetting the timer here makes loopTime count from the start of the loop, not from
        // rendering start.
        isEnterLoop = true;
        faceAnimation.play();
    }

    void loopAnimationUpdate()
    {
        if (isEnterLoop)
        {
            loopTimer += Time.deltaTime;
            if (loopTimer < loopTime)
            {
                // Called every frame while the loop lasts, so the loop clip keeps playing for the
                // whole loopTime.
                character.Play(loopChaAniName);
            }
            else
            {
                // After loopTime, the ending waits until the current character clip has stopped,
                // so the loop is not cut off mid-clip.
                if (!character.isPlaying)
                {
                    isEnterLoop = false;
                    StartCoroutine(playPeiJueAnimation());
                    mainCamera.Play(endCamAniName);
                    character.Play(endChaAniName);
                    // Lets Update watch for both ending animations to stop.
                    isPlayEnd = true;
                }
            }
        }
    }

    IEnumerator playPeiJueAnimation()
    {
        yield return new WaitForSeconds(0.8f);
        peiJue.SetActive(true);
        peiJue.GetComponent<Animation>().Play();
    }

    IEnumerator setActive(float waitTime, GameObject go, bool active)
    {
        yield return new WaitForSeconds(waitTime);
        go.SetActive(active);
    }

    void onbGAnimComplete(FrameAnimation sender)
    {
        // The background is hidden ten seconds after its frame animation completes.
        StartCoroutine(setActive(10, bg, false));
    }

    protected override void onRenderingStart()
    {
        blackCamera.SetActive(false);
        if (mainCamera != null)
        {
            mainCamera.Play();
        }

        pss.play();
        bGAnim.completeEvent += onbGAnimComplete;
        bGAnim.play();
        liPao.Play();
        fx.SetActive(true);
        calculateLoopTime();
        StartCoroutine(setFaceTexture());
        StartCoroutine(waitToRecord(15));
        StartCoroutine(loopFace());
    }

    protected override int renderFrameCount
    {
        get
        {
            // Frame count is 375 plus one per input frame, e.g. 60 input frames give 435.
            return 375 + ZALVILIOUtility.getInputFramesCount();
        }
    }

    void Update()
    {
        loopAnimationUpdate();

        if (isPlayEnd)
        {
            // renderingDone is called once, when both animations have stopped.
            if (!character.isPlaying && !mainCamera.isPlaying)
            {
                isPlayEnd = false;
                renderingDone();
            }
        }
    }
}
