using UnityEngine;

public class RightClick : MonoBehaviour {

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	
	}

    /// <summary>
    /// NGUI calls OnClick by message on the clicked collider, so it may be private.
    /// </summary>
    private void OnClick() {
        Debug.Log("RightClick");
    }
}
