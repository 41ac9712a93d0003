/*
 * Frame source backed by a texture array: frameCount is the array's length, or 0 when it is null.
 */
using UnityEngine;

public abstract class TextureFrameAnimation : FrameAnimation
{ 
	public Texture2D[] textures;
	
	public override int frameCount {
		get {
			if (textures == null) return 0;
			return textures.Length;
		}
	}

	protected override void Start() {
		// Does nothing on an empty array, and automatic play through base.Start runs only when
		// textures exist.
		currentFrame = 0;
		if (textures != null && textures.Length > 0) {
			onFrameUpdate();
			base.Start();
		}
	}	
}
