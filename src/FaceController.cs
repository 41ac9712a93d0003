using UnityEngine;
using System.Collections.Generic;

public class FaceController : MonoBehaviour
{
    /// <summary>
    /// Indices 0 to 3 are the boy faces and 4 to 7 the girl faces; the chosen type is shifted into
    /// the player's half.
    /// </summary>
    public RendererFrameAnimation[] faces;								// 粘贴脸(10)
    public GameObject[] manSelfFaceComponents;							// 粘贴自身头部（男角色）
    public GameObject[] womenSelfFaceComponents;						// 粘贴自身头部（女角色）
    
    List<Texture2D> m_faceTexs = new List<Texture2D> ();				// 脸Sprite枚举对应的Texture集合

    /**
	 * @brief 粘贴脸
	 * @param tex 粘贴脸的贴图
	 */
    public void PasteHumanFace (Texture2D tex)								// RendererFrameAnimation
    {
	    SetSelfFaceActive (false);											// 设置粘贴自身头部的脸部组件是否可用
     
        int selectedFaceType = (int)ZALVILIOUtility.getSelectedFaceType ();		// 当前玩家选择的玩法
		
        Sex playerSex = ZALVILIOUtility.GetPlayerSex ();							// 获取玩家性别
        
        if (playerSex == Sex.Girl) {										// 女孩
            if (selectedFaceType < 4) {										// 选择的脸类型枚举值小于4，则＋4
                selectedFaceType += 4;										// 当前玩家选择的玩法
            } 
        } else {															// 男孩
            if (selectedFaceType >= 4) {
                selectedFaceType -= 4;
            }
        }
     
        // Only the face pasted now is in the animation's frame list.
        m_faceTexs.Clear ();
        m_faceTexs.Add (tex);												// 统一脸部Texture
		
		faces[selectedFaceType].textures = m_faceTexs.ToArray ();
		faces[selectedFaceType].gameObject.SetActive (true);
    }
	
	/**
	 * @brief 粘贴自身头部
	 */
	public void PasteSelfFace ()
	{
		SetSelfFaceActive (true);											// 设置粘贴自身头部的脸部组件是否可用
	}

	/**
	 * @brief 设置粘贴自身头部的脸部组件是否可用
	 * @param isActive
	 */
	void SetSelfFaceActive (bool isActive)
	{
		Sex playerSex = ZALVILIOUtility.GetPlayerSex ();							// 获取玩家性别
		
		// The loop runs over the male array's length, so the female array must be at least as
		// long.
		for (int i = 0; i < manSelfFaceComponents.Length; i++) {			// 男角色
			if (playerSex == Sex.Girl) {
				womenSelfFaceComponents[i].SetActive (isActive);			// 女角色，设置当前脸部游戏对象的行为
			} else {
				manSelfFaceComponents[i].SetActive (isActive);
			}
		}
	}
}
