/*
 * Moves the alpha of the renderer material, or else the GUITexture, from m_AlphaStart toward
 * m_AlphaGoal at m_Speed per second of CustomTime delta. isFinished reports when the goal is
 * reached. SetAlphaGoal restarts the fade toward a new goal, and autoDelete destroys the object
 * once it finishes.
 */
using UnityEngine;

public class FadeScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		ReInit();
	}

	public void SetAlphaGoal(float _val){
		m_AlphaGoal = _val;
		m_bFadeFinished = false;
	}
	
	public void ReInit(){
		
		m_bFadeFinished = false;
		
		Color alpha = GetColor();
		alpha.a = m_AlphaStart;
		SetColor(alpha);
		
	}
	
	void SetColor(Color col){
		if(renderer){
			renderer.material.color=col;
		}
		else if(guiTexture)
		{
			guiTexture.color = col;
		}
	}
	
	Color GetColor(){
		if(renderer){
			return renderer.material.color;
		}
		else if(guiTexture)
		{
			return guiTexture.color;
		}
		
		// With neither component, green is returned and SetColor changes nothing.
		return Color.green;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(!m_bFadeFinished){
			Color temp = GetColor();
			if(temp.a < m_AlphaGoal){
				temp.a += CustomTime.GetDeltaTime() * m_Speed;
				// Clamps any overshoot. For example, alpha 0.9 plus 0.5 s × 0.25 gives 1.025,
				// which becomes a goal of 1 and ends the fade.
				if(temp.a > m_AlphaGoal){
					temp.a = m_AlphaGoal;
					m_bFadeFinished = true;
				}
			}
			else if(temp.a > m_AlphaGoal){
				temp.a -= CustomTime.GetDeltaTime() * m_Speed;
				if(temp.a < m_AlphaGoal){
					temp.a = m_AlphaGoal;
					m_bFadeFinished = true;
				}
			}
			else{
				m_bFadeFinished = true;
			}
			
			SetColor(temp);
		}
		
		if(autoDelete && isFinished())
			Destroy(gameObject);
	}
	
	public bool isFinished(){
		return m_bFadeFinished;
	}
	
	public float m_Speed = 0.25f;
	public float m_AlphaGoal;
	public float m_AlphaStart;
	bool m_bFadeFinished = false;
	public bool autoDelete;
}
