/*
 * Keeps a GUITexture at its texture's pixel aspect by deriving one scale axis from the other.
 * Because GUI scale is screen-relative, the screen aspect is factored in. It can reapply every
 * frame.
 */
using UnityEngine;

public class GuiTextureKeepRatio : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Width over height of the texture, read once at start.
		m_fRatio = (float)guiTexture.texture.width / (float)guiTexture.texture.height;
		ApplyScale();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_bFrameUpdate)
			ApplyScale();
	}
	
	void ApplyScale(){
		if(m_bKeepWidth){
			// With a 200x100 texture (ratio 2), x scale 0.5 on 1920x1080 gives a y scale of 0.5/2
			// × 1.778 ≈ 0.444.
			transform.localScale = new Vector3(transform.localScale.x, 
			                                   transform.localScale.x / m_fRatio * (float)Screen.width/(float)Screen.height, 
			                                   1.0f);
		}
		else{
			transform.localScale = new Vector3(transform.localScale.y * m_fRatio * (float)Screen.height/(float)Screen.width, 
			                                   transform.localScale.y, 
			                                   1.0f);
		}
	}
	
	public bool m_bKeepWidth;
	public bool m_bFrameUpdate;
	float m_fRatio;
}
