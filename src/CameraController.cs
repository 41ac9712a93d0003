/*
 * Keeps a static handle to the latest instance. Switches its child camera between a raised
 * viewport, whose bottom is at 0.248, and the rect cached in Awake.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public static CameraController self;
	
	Camera m_camera;
	
	Rect m_viewportRect;
	
	public CameraController ()
	{
		self = this;
	}

	// Use this for initialization
	void Awake () 
	{
		m_camera = GetComponentInChildren<Camera>();
		m_viewportRect = m_camera.rect;
	}

	public void SetCameraToDisplayWholeModel()
	{
		m_camera.rect = new Rect (0, 0.248f, 1f, 1f);
	}

	public void ResetCamera()
	{
		m_camera.rect = m_viewportRect;
	}
	
}
