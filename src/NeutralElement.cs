using UnityEngine;

/// <summary>
/// Neutral figures do not decide the outcome, but the lose check waits for them to stop moving.
/// </summary>
public class NeutralElement : GameElement {
	// Use this for initialization
	

	protected override void Start () {
		base.Start();
		type = GameElementType.NEUTRAL;
		GameLogicMgr.AddNeutral(this.gameObject);
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}

	protected override void RemoveGameElement()
	{
		base.RemoveGameElement();
		GameLogicMgr.RemoveNeutral(this.gameObject);
	}
}
