/*
 * When keepHeight is set, cancels the parent's horizontal scale on the two wall pieces at start so
 * stretching the building leaves their width unchanged, then offsets each one again from the
 * parent origin.
 */
using UnityEngine;


// Permet de mettre une scale sur le buildings sans que 
// les murs du batiment change de forme
public class KeepOriginalBorderScale : MonoBehaviour {

    public GameObject borderLeft;
    public GameObject borderRight;
    public GameObject center;

    public bool keepHeight;

	void Start () {
        if (keepHeight)
        {
            // Dividing by the parent's x scale cancels it: a wall with x scale 1 under a parent
            // scaled 4 gets 0.25 and still looks 1 wide.
            borderLeft.transform.localScale = new Vector3(borderLeft.transform.localScale.x / transform.localScale.x, borderLeft.transform.localScale.y, borderLeft.transform.localScale.z);
            borderLeft.transform.localPosition = new Vector3(0, 0, 0);
			borderLeft.transform.Translate(- transform.localScale.x * borderLeft.transform.localScale.y * center.transform.localScale.x - borderLeft.transform.localScale.y / 2, 0, 0);

            borderRight.transform.localScale = new Vector3(borderRight.transform.localScale.x / transform.localScale.x, borderRight.transform.localScale.y, borderRight.transform.localScale.z);
            borderRight.transform.localPosition = new Vector3(0, 0, 0);
			borderRight.transform.Translate(- transform.localScale.x * borderRight.transform.localScale.y * center.transform.localScale.x - borderRight.transform.localScale.y / 2, 0, 0);
        }
	}
	

}
