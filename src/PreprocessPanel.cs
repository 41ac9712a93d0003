/*
 * Holds a MainCamera reference assigned in the Inspector and has no behaviour.
 */
using UnityEngine;

public class PreprocessPanel : MonoBehaviour {

	public UnityEngine.GameObject MainCamera;

}
