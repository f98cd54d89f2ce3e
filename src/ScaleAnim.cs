using UnityEngine;

// Fait grossir la bombe allumee jusqu'a une certaine scale, comme LinearScale
public class ScaleAnim : LinearScale {

	public float scaleFactor = 1.5f;

	bool isAnimating = false;

	public void StartAnim()
	{
		SetEndSize(transform.localScale * scaleFactor);
		isAnimating = true;
	}

	protected override void Update () {
		if (isAnimating)
			base.Update();
	}
}
