/*
 * Plays a movie through the MobileMovieTexture component on the same GameObject. Both click
 * handlers set the same video path under Round2 and then start playback.
 */
using UnityEngine;
using MMT;

public class MovieController : MonoBehaviour {

	private MobileMovieTexture m_mmtexture;

	void Awake() {
		// The component is looked up once, so both handlers need a MobileMovieTexture on this same
		// GameObject.
		m_mmtexture = this.GetComponent<MobileMovieTexture>();
	}

    public void SetAllOptions(int index) {
        
    }

    public void OnRightClick()
    {
        m_mmtexture.Path = "Round2/Start_Wormhole_A_level1_A1_Open.ogv";
        m_mmtexture.Play();
    }

    public void OnErrorClick()
    {
        m_mmtexture.Path = "Round2/Start_Wormhole_A_level1_A1_Open.ogv";
        m_mmtexture.Play();
    }
}
