/*
 * Shows each frame by setting mainTexture on the renderer's sharedMaterial, so every object that
 * shares that material changes too.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class RendererFrameAnimation : TextureFrameAnimation {
	
	protected Renderer myRenderer;
	
	protected override void onFrameUpdate(){
		// Fetched here as well in case a frame is shown before Awake has run.
		if (myRenderer == null) {
			myRenderer = GetComponent<Renderer>();
		}
        myRenderer.sharedMaterial.mainTexture = textures[currentFrame];//绑定的是Shared Material
		
	}
	
	private void Awake() {
		myRenderer = GetComponent<Renderer>();
	}
}
