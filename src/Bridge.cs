/*
 * Keeps its object alive across scene loads; message() loads "_LoadLevel".
 */
using UnityEngine;

public class Bridge : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		DontDestroyOnLoad(this.gameObject);	
	
	}
	
	private void message()
	{
		Application.LoadLevel("_LoadLevel");	
	}
	
}
