using UnityEngine;
public class WrongClick : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// NGUI sends OnClick to this object. It only logs.
	/// </summary>
	void OnClick()
	{
		Debug.Log("Wrong click");
	}
}
