/*
 * Contract for resetting the mouth and switching mouth animation on or off.
 */
using UnityEngine;

public interface IMouthController {
    void setDefaultMouth();
    bool mouthAnimationEnabled { get; set; }
}
