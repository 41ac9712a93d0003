/*
 * Runs a fixed-length face scene: at rendering start it hides the black camera, plays the main
 * camera animation, starts capture when recording, and calls renderingDone after eight seconds.
 */
using UnityEngine;
using System.Collections;

public class ZALVILIOController_Face : ZALVILIOController {
    public GameObject blackCamera;
    public Animation mainCamera;

    protected override void onRenderingStart ()
    {
        blackCamera.SetActive(false);
        if (mainCamera != null)
        {
            mainCamera.Play();
        }
        if (isRecordMode)
        {
            screenCapture.start();
        }
        StartCoroutine(waitAndQuit());
    }

    protected override int renderFrameCount
    {
        get
        {
            // A fixed count, not tied to the number of input frames.
            return 200;
        }
    }

    IEnumerator waitAndQuit()
    {
        yield return new WaitForSeconds(8);
        renderingDone();
    }
}
