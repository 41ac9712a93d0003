/*
 * Makes game time run ten times faster from Start onward.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	void Start () {
		Time.timeScale = 10f;
	}

	void Update () {
	}
}
