/*
 * Holds references to the UI screens and exposes the most recently constructed instance through
 * self.
 */
using UnityEngine;


public class VeryFunnyUIController : MonoBehaviour
{
    public GameObject MainUI;
    public GameObject GameUI;
    public GameObject ScoreSharedUI;
    public GameObject BeginUI;
    public GameObject CameraUI;

    public static VeryFunnyUIController self = null;
    public VeryFunnyUIController()
    {
        self = this;
    }
}
