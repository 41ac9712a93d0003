/*
 * Shows each frame by setting mainTexture on the SkinnedMeshRenderer's material. Reading .material
 * gives this renderer its own copy, so other objects keep their textures.
 */
using UnityEngine;

public class SkinnedMeshRendererFrameAnimation : TextureFrameAnimation {

	
    protected SkinnedMeshRenderer skinnedmeshRenderer;

    protected override void onFrameUpdate()
    {
        // Fetched here as well in case a frame is shown before Awake has run.
        if (skinnedmeshRenderer == null)
        {
            skinnedmeshRenderer = GetComponent<SkinnedMeshRenderer>();
        }
        skinnedmeshRenderer.material.mainTexture = textures[currentFrame];
		
	}
	
	private void Awake() {
        skinnedmeshRenderer = GetComponent<SkinnedMeshRenderer>();
	}
}
