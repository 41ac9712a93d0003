/*
 * Sets the loading slider to a progress value, warning when no slider is assigned.
 */
using UnityEngine;

public class LoadUIController : MonoBehaviour {

    public UISlider progressSlider;

    public void SetProgress(float progress) {
        if (progressSlider) {
            progressSlider.value = progress;
        }
        else {
            Debug.LogWarning("The progress slider is null.");
        }

    }
}
