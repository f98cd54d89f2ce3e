using UnityEngine;

/// <summary>
/// Registers itself as an enemy so the win and lose checks can count it.
/// </summary>
public class BadElement : GameElement {
	// Use this for initialization
	

	protected override void Start () {
		base.Start();
		type = GameElementType.BAD;
		GameLogicMgr.AddBad(this.gameObject);
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}

	protected override void RemoveGameElement()
	{
		base.RemoveGameElement();
		// Runs after the base hides and schedules destruction, so the list drops it on the same
		// frame it vanishes.
		GameLogicMgr.RemoveBad(this.gameObject);
	}
}
