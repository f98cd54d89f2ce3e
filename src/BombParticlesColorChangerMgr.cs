using UnityEngine;

public class BombParticlesColorChangerMgr : MonoBehaviour {
    
    bool m_BecomeYellow = false;
    bool m_BecomeRed = false;
    public float m_SecondsToChangeColor = 0;

	// Use this for initialization
	void Start () {
        m_BecomeRed = false;
        m_BecomeYellow = false;
	}
	
	// Update is called once per frame
	void Update () {

        // On ne change le couleur que si les particles jouent
        if (particleSystem.isPlaying == false)
            return;

        Color oldColor = particleSystem.startColor;
        // Si on est pas encore jaune, on passe du blanc au jaune
        if (m_BecomeYellow == false)
        {
            // Each half of the change takes m_SecondsToChangeColor / 2 seconds; with 4 seconds,
            // red and green rise by 0.5 per second.
            oldColor.r += Time.deltaTime / (m_SecondsToChangeColor / 2);
            oldColor.g += Time.deltaTime / (m_SecondsToChangeColor / 2);
            if (oldColor.r >= 1)
            {
                m_BecomeYellow = true;
            }
            particleSystem.startColor = oldColor;
        }
        // Si on est pas encore rouge, on passe du jaune au rouge
        else if (m_BecomeRed == false)
        {
            // Green falls at the same rate until it reaches zero, which leaves red.
            oldColor.g -= Time.deltaTime / (m_SecondsToChangeColor / 2);
            if (oldColor.g <= 0)
            {
                m_BecomeRed = true;
            }
            particleSystem.startColor = oldColor;
        }
        // On revient à l'état initial
        else
        {
            // Both flags stay set from here on, and only Start clears them, so the color stays
            // white.
            oldColor = Color.white;
            particleSystem.startColor = oldColor;
        }


	}
}
