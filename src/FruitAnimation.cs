/*
 * Drives a character's eye and mouth textures from animated blend-shape weights. Each weight on
 * uvTransferMesh is read as a texture scale or offset value and snapped to an atlas grid. The
 * result is written to the main texture of the eye and mouth renderers in LateUpdate, which runs
 * after the frame's animation has posed the mesh. By default an eye value is applied once it holds
 * for two frames, and a mouth value only on the frame it first repeats. With disableFrameCheck
 * set, nonFrameCheckUpdate applies every frame's values at once instead.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class FruitAnimation : LegacyAnimation, IMouthController
{
	public SkinnedMeshRenderer uvTransferMesh;
	public Renderer mouthMesh;
	public Renderer mouthPinyinMesh;
	public Renderer leftEyeMesh;
	public Renderer rightEyeMesh;

	public Material facialMouthMaterial;
	public Material defaultMouthMaterial;
	public Material facialLeftEyeMaterial;
	public Material defaultLeftEyeMaterial;
	public Material facialRightEyeMaterial;
	public Material defaultRightEyeMaterial;

	// voice need override mouth animation, our mouth pinyin is only for text to speech.
	public bool isVoiceInput;

	/// <summary>
	/// Each member's value is the blend-shape index on uvTransferMesh that carries it, so the order
	/// must match that mesh. S members feed texture scale and T members feed offset. V members go
	/// to y and U members to x.
	/// </summary>
	enum Key
	{
		Mouth_S_V = 0,
		Mouth_S_U,
		Mouth_T_V,
		Mouth_T_U,
		Mouth_Pinyin_S_V,
		Mouth_Pinyin_S_U,
		Mouth_Pinyin_T_V,
		Mouth_Pinyin_T_U,
		R_Eye_S_V,
		R_Eye_S_U,
		R_Eye_T_V,
		R_Eye_T_U,
		L_Eye_S_V,
		L_Eye_S_U,
		L_Eye_T_V,
		L_Eye_T_U
	}
	
	/// <summary>
	/// Grid sizes for snapping: values land on multiples of 1 / count, so sixteenths for mouth and
	/// eyes and eighths for pinyin. The pinyin count also sets the band height in setMouthPinyin.
	/// </summary>
	static readonly float mouthCount = 16;
	static readonly float mouthPinyinCount = 8;
	static readonly float eyeCount = 16;
	
	private float leftEyeLastValue;
	private float rightEyeLastValue;
	private float eyeCurrentValue;
	
	private float mouthLastValue;
	private float mouthLastLastValue;
	private float mouthCurrentValue;
	
	private float mouthPinyinLastValue;
	private float mouthPinyinLastLastValue;
	private float mouthPinyinCurrentValue;
	
	private Vector2 leftEyeTiling = Vector2.zero;
	private Vector2 leftEyeOffset = Vector2.zero;
	
	private Vector2 rightEyeTiling = Vector2.zero;
	private Vector2 rightEyeOffset = Vector2.zero;
	
	private Vector2 mouthTiling = Vector2.zero;
	private Vector2 mouthOffset = Vector2.zero;
	
	private Vector2 mouthPinyinTiling = Vector2.zero;
	private Vector2 mouthPinyinOffset = Vector2.zero;
	

	/// <summary>
	/// Snaps the weight to the nearest multiple of 1 / count. For example, weight 0.34 with count
	/// 16 gives 5.44, which rounds to 5, giving 0.3125. This fixed grid is what lets LateUpdate
	/// compare frames with exact float equality.
	/// </summary>
	private float getBlendShapeValue (Key key, float count)
	{ 
		return Mathf.RoundToInt (uvTransferMesh.GetBlendShapeWeight ((int)key) * count) / count;
	}
	
	public void setDefault ()
	{
		leftEyeMesh.material = defaultLeftEyeMaterial;
		rightEyeMesh.material = defaultRightEyeMaterial;
		mouthMesh.gameObject.SetActive (true);
		mouthPinyinMesh.gameObject.SetActive (false);
		mouthMesh.material = defaultMouthMaterial;
	}
	
	/// <summary>
	/// Selects one horizontal band of the pinyin texture: scale y is 1 / 8 = 0.125 and offset y is
	/// that times mouthIndex, so index 3 gives 0.375. While enableMouth is true, a later LateUpdate
	/// can hide this mesh again or overwrite the scale and offset from the blend shapes.
	/// </summary>
	public void setMouthPinyin (int mouthIndex)
	{
		mouthMesh.gameObject.SetActive (false);
		mouthPinyinMesh.gameObject.SetActive (true);
		mouthPinyinTiling.x = 1;
		mouthPinyinTiling.y = (1 / mouthPinyinCount);
		mouthPinyinOffset.x = 0;
		mouthPinyinOffset.y = mouthPinyinTiling.y * mouthIndex;
		mouthPinyinMesh.material.mainTextureScale = mouthPinyinTiling;
		mouthPinyinMesh.material.mainTextureOffset = mouthPinyinOffset;
	}
	
	public void setDefaultMouth ()
	{
		
	}

	public bool enableMouth { get; set; }

	/// <summary>
	/// Same flag as enableMouth under another name; setting either changes both.
	/// </summary>
	public bool mouthAnimationEnabled {
		get {
			return enableMouth;
		}

		set {
			enableMouth = value;
		}
	}

	/// <summary>
	/// Enables the mouth, runs the base Awake (the default state plays or the animation stops), then
	/// setDefault so the face starts neutral; hides the base Awake, so it runs only through this call.
	/// </summary>
	public void Awake ()
	{
		enableMouth = true;
		base.Awake ();
		setDefault ();
	}
	
	void Start ()
	{
		
	}

	/// <summary>
	/// True applies each frame's blend-shape values at once; false uses the frame-checked logic in
	/// LateUpdate.
	/// </summary>
	[HideInInspector]
	public bool disableFrameCheck;

	/// <summary>
	/// Unfiltered path: a nonzero snapped offset y switches a part to its facial material, and zero
	/// restores the default. Scale comes from raw weights. Here isVoiceInput is not read and no
	/// history fields are updated, so returning to the checked path compares against the values
	/// last stored there.
	/// </summary>
	private void nonFrameCheckUpdate ()
	{
		eyeCurrentValue = getBlendShapeValue (Key.L_Eye_T_V, eyeCount);
		if (eyeCurrentValue != 0) {
			leftEyeMesh.material = facialLeftEyeMaterial;
			leftEyeTiling.y = uvTransferMesh.GetBlendShapeWeight ((int)Key.L_Eye_S_V); 
			leftEyeTiling.x = uvTransferMesh.GetBlendShapeWeight ((int)Key.L_Eye_S_U);
			leftEyeOffset.x = getBlendShapeValue (Key.L_Eye_T_U, eyeCount);
			leftEyeOffset.y = eyeCurrentValue;

			leftEyeMesh.material.mainTextureScale = leftEyeTiling;
			leftEyeMesh.material.mainTextureOffset = leftEyeOffset;
		} else {
			leftEyeMesh.material = defaultLeftEyeMaterial;
		}
		
		eyeCurrentValue = getBlendShapeValue (Key.R_Eye_T_V, eyeCount);
		if (eyeCurrentValue != 0) {
			rightEyeMesh.material = facialRightEyeMaterial;
			rightEyeTiling.y = uvTransferMesh.GetBlendShapeWeight ((int)Key.R_Eye_S_V);
			rightEyeTiling.x = uvTransferMesh.GetBlendShapeWeight ((int)Key.R_Eye_S_U);
			rightEyeOffset.x = getBlendShapeValue (Key.R_Eye_T_U, eyeCount);
			rightEyeOffset.y = eyeCurrentValue;

			rightEyeMesh.material.mainTextureScale = rightEyeTiling;
			rightEyeMesh.material.mainTextureOffset = rightEyeOffset;
		} else {
			rightEyeMesh.material = defaultRightEyeMaterial;
		}
		
		if (enableMouth) {
			mouthPinyinCurrentValue = getBlendShapeValue (Key.Mouth_Pinyin_T_V, mouthPinyinCount);
			if (mouthPinyinCurrentValue != 0) {
				mouthMesh.gameObject.SetActive (false);
				mouthPinyinMesh.gameObject.SetActive (true);
				mouthPinyinTiling.y = uvTransferMesh.GetBlendShapeWeight ((int)Key.Mouth_Pinyin_S_V);
				mouthPinyinTiling.x = uvTransferMesh.GetBlendShapeWeight ((int)Key.Mouth_Pinyin_S_U);
				mouthPinyinOffset.x = getBlendShapeValue (Key.Mouth_Pinyin_T_U, mouthPinyinCount);
				mouthPinyinOffset.y = mouthPinyinCurrentValue;
				
				mouthPinyinMesh.material.mainTextureScale = mouthPinyinTiling;
				mouthPinyinMesh.material.mainTextureOffset = mouthPinyinOffset;
			} else {
				mouthMesh.gameObject.SetActive (true);
				mouthPinyinMesh.gameObject.SetActive (false);
				mouthCurrentValue = getBlendShapeValue (Key.Mouth_T_V, mouthCount);
				if (mouthCurrentValue != 0) {
					mouthMesh.material = facialMouthMaterial;
					mouthTiling.y = uvTransferMesh.GetBlendShapeWeight ((int)Key.Mouth_S_V);
					mouthTiling.x = uvTransferMesh.GetBlendShapeWeight ((int)Key.Mouth_S_U);
					mouthOffset.x = getBlendShapeValue (Key.Mouth_T_U, mouthCount);
					mouthOffset.y = mouthCurrentValue;

					mouthMesh.material.mainTextureScale = mouthTiling;
					mouthMesh.material.mainTextureOffset = mouthOffset;
				} else {
					mouthMesh.material = defaultMouthMaterial;
				}
			}
		}
	}

	void LateUpdate ()
	{
		if (disableFrameCheck) {
			nonFrameCheckUpdate ();
			return;
		}

		leftEyeTiling.y = uvTransferMesh.GetBlendShapeWeight ((int)Key.L_Eye_S_V); 
		leftEyeTiling.x = uvTransferMesh.GetBlendShapeWeight ((int)Key.L_Eye_S_U);
		leftEyeOffset.x = getBlendShapeValue (Key.L_Eye_T_U, eyeCount);
		eyeCurrentValue = getBlendShapeValue (Key.L_Eye_T_V, eyeCount);
		
		// Applies a value only once it has held for two consecutive frames. With offsets 0.25,
		// 0.3125, 0.3125, the second frame is skipped because the last value was 0.25, and the
		// third applies 0.3125. A value that keeps holding is re-applied every frame.
		if (leftEyeLastValue == eyeCurrentValue) {
			if (eyeCurrentValue != 0) {
				leftEyeMesh.material = facialLeftEyeMaterial;
				leftEyeOffset.y = eyeCurrentValue;
				leftEyeMesh.material.mainTextureScale = leftEyeTiling;
				leftEyeMesh.material.mainTextureOffset = leftEyeOffset;
			} else {
				leftEyeMesh.material = defaultLeftEyeMaterial;
			}
		}
		
		// Stored whether or not it was applied, so the next frame compares against this reading.
		leftEyeLastValue = eyeCurrentValue;

		rightEyeTiling.y = uvTransferMesh.GetBlendShapeWeight ((int)Key.R_Eye_S_V);
		rightEyeTiling.x = uvTransferMesh.GetBlendShapeWeight ((int)Key.R_Eye_S_U);
		rightEyeOffset.x = getBlendShapeValue (Key.R_Eye_T_U, eyeCount);
		eyeCurrentValue = getBlendShapeValue (Key.R_Eye_T_V, eyeCount);
		if (rightEyeLastValue == eyeCurrentValue) {
			if (eyeCurrentValue != 0) {
				rightEyeMesh.material = facialRightEyeMaterial;
				rightEyeOffset.y = eyeCurrentValue;
				rightEyeMesh.material.mainTextureScale = rightEyeTiling;
				rightEyeMesh.material.mainTextureOffset = rightEyeOffset;
			} else {
				rightEyeMesh.material = defaultRightEyeMaterial;
			}
		}
		
		rightEyeLastValue = eyeCurrentValue;
		
		
		if (enableMouth) {
			mouthTiling.y = uvTransferMesh.GetBlendShapeWeight ((int)Key.Mouth_S_V);
			mouthTiling.x = uvTransferMesh.GetBlendShapeWeight ((int)Key.Mouth_S_U);
			mouthOffset.x = getBlendShapeValue (Key.Mouth_T_U, mouthCount);
			mouthCurrentValue = getBlendShapeValue (Key.Mouth_T_V, mouthCount);
			
			mouthPinyinTiling.y = uvTransferMesh.GetBlendShapeWeight ((int)Key.Mouth_Pinyin_S_V);
			mouthPinyinTiling.x = uvTransferMesh.GetBlendShapeWeight ((int)Key.Mouth_Pinyin_S_U);
			mouthPinyinOffset.x = getBlendShapeValue (Key.Mouth_Pinyin_T_U, mouthPinyinCount);
			mouthPinyinCurrentValue = getBlendShapeValue (Key.Mouth_Pinyin_T_V, mouthPinyinCount);
			
			// While isVoiceInput is set, the pinyin mesh stays shown even when the pinyin offset
			// is zero.
			if (mouthPinyinCurrentValue != 0 || isVoiceInput) {
				mouthMesh.gameObject.SetActive (false);
				mouthPinyinMesh.gameObject.SetActive (true);
				// Stricter than the eye check: a value is applied only on the frame it first
				// repeats after a change. With 0, 0.5, 0.5, 0.5, the third frame applies 0.5. The
				// fourth skips because the last two values are equal, so each change is written
				// once.
				if ((mouthPinyinLastValue != mouthPinyinLastLastValue) && 
				    mouthPinyinLastValue == mouthPinyinCurrentValue) {
					mouthMesh.gameObject.SetActive (false);
					mouthPinyinMesh.gameObject.SetActive (true);
					mouthPinyinOffset.y = mouthPinyinCurrentValue;
					mouthPinyinMesh.material.mainTextureScale = mouthPinyinTiling;
					mouthPinyinMesh.material.mainTextureOffset = mouthPinyinOffset;
				}
			} else {
				mouthMesh.gameObject.SetActive (true);
				mouthPinyinMesh.gameObject.SetActive (false);
				if ((mouthLastValue != mouthLastLastValue) && 
				    mouthLastValue == mouthCurrentValue) {
					mouthMesh.gameObject.SetActive (true);
					mouthPinyinMesh.gameObject.SetActive (false);
					if (mouthCurrentValue != 0) {
						mouthMesh.material = facialMouthMaterial;
						mouthOffset.y = mouthCurrentValue;
						mouthMesh.material.mainTextureScale = mouthTiling;
						mouthMesh.material.mainTextureOffset = mouthOffset;
					} else {
						mouthMesh.material = defaultMouthMaterial;
					}
				}
			}
			
			// Both histories shift every frame while enableMouth is true, whichever mouth is
			// shown.
			mouthLastLastValue = mouthLastValue;
			mouthLastValue = mouthCurrentValue;
			mouthPinyinLastLastValue = mouthPinyinLastValue;
			mouthPinyinLastValue = mouthPinyinCurrentValue;
		}
	}
}
