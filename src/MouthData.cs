/*
 * Each frame prints lerp(300, 1, 300, 1, 200), which is 200, and Math.Truncate(111.44), which is
 * 111.
 */
using System;
using UnityEngine;

public class MouthData : MonoBehaviour {

	public float materialOffset = 0;
	public float time = 0;
	public float x = 0;              


	void Update(){
		print (RecordingPanel.lerp (300, 1, 300, 1, 200));
		print (Math.Truncate (111.44));
	}

}
