/*
 * Spinner item showing one player's name, rank and score. SetInfo fills the texts and swaps the
 * portrait material when one is given, and SetSelected only defers to the base item.
 */
using UnityEngine;

public class SpinItemPlayerScore : HorizSpinItem
{
    public TextMesh nameText;
    public TextMesh scoreText;
    public TextMesh positionText;
    public GameObject portrait;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void SetSelected(bool b)
    {
        base.SetSelected(b);
    }

    public void SetInfo(Material mat, string name, int pos, string score)
    {
        nameText.text = name;

        // A null material keeps the current portrait.
        if (mat != null)
            portrait.renderer.material = mat;
        positionText.text = pos.ToString();
        scoreText.text = score;
    }

}
