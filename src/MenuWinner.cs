/*
 * Fills the win screen from LevelManager: shows a star pattern for the level's star count, sets
 * the score text and appends the life bonus to the label's authored text.
 */
using UnityEngine;

public class MenuWinner : MonoBehaviour
{
    public TextMesh lifeBonus;
    public TextMesh score;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
	
	void Start () {
        // 0 stars hides all three, 1 leaves only star2, and 2 leaves star1 and star3; any other
        // count keeps all three shown.
        if (LevelManager.GetInstance().GetNbStars() == 0)
        {
            star1.SetActive(false);
            star2.SetActive(false);
            star3.SetActive(false);
        }
        else if (LevelManager.GetInstance().GetNbStars() == 1)
        {
            star1.SetActive(false);
            star3.SetActive(false);
        }
        else if (LevelManager.GetInstance().GetNbStars() == 2)
        {
            star2.SetActive(false);
        }

        score.text = LevelManager.GetInstance().GetScore();
		lifeBonus.text += LevelManager.GetInstance().GetBonus();
	}
}
