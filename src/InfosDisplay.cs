/*
 * Writes the bomb stock and elapsed time to paired text meshes with shadow copies; only the main
 * time text takes the colour.
 */
using UnityEngine;

public class InfosDisplay : MonoBehaviour {
	public TextMesh textStock;
	public TextMesh textStockShadow;
	public TextMesh textTime;
	public TextMesh textTimeShadow;
	public void UpdateStock( int nb)
	{
		textStock.text = "x" + nb.ToString();
		textStockShadow.text = "x" + nb.ToString();
	}
	
	public void UpdateTime(float time, Color col)
	{
		textTime.text = time.ToString("F2");
		textTimeShadow.text = time.ToString("F2");
		textTime.color = col;
	}
}
