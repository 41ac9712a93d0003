/*
 * Exposes the loading progress panel through a static self set at construction.
 */
using UnityEngine;

public class LoadSceneUIController : MonoBehaviour {

    public static LoadSceneUIController self;

    public GameObject LoadProgressUI;

    public LoadSceneUIController() {
        self = this;
    }
}
