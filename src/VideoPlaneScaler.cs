/*
 * Sizes the video plane to the camera's full width at 16:9, then holds its height fixed.
 */
using UnityEngine;
using System;

public class VideoPlaneScaler : MonoBehaviour
{
   public Camera cam;
   public Action setScaleEndEvent;
   public float ypos;

   void Start()
   {
	   Vector3 pos0 = cam.ViewportToWorldPoint(new Vector3(0,0,0));
	   Vector3 pos1 = cam.ViewportToWorldPoint(new Vector3(1,0,0));
	   
	   float width = Vector3.Distance(pos0,pos1);
	   // A width of 16 units gives a height of 9.
	   float height = width * 9 / 16;
	   transform.localScale = new Vector3(width,height,0);
	   ypos = -pos0.y-height*.5f;
	   if(setScaleEndEvent != null)
	   {
		   setScaleEndEvent();
	   }
   }

   void Update()
   {
	   // Forces y to 2.87 every frame, overriding any other y position, including ypos.
	   transform.position = new Vector3(transform.position.x, 2.87f, 0);
   }
}
