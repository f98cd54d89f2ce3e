using UnityEngine;

/// <summary>
/// Friendly figure; removing one triggers a loss.
/// </summary>
public class GoodElement : GameElement {
	// Use this for initialization
	

	protected override void Start () {
		base.Start();
		type = GameElementType.GOOD;
		GameLogicMgr.AddGood(this.gameObject);
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}

	protected override void RemoveGameElement()
	{
		base.RemoveGameElement();
		GameLogicMgr.RemoveGood(this.gameObject);
	}
}
