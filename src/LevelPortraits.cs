/*
 * Groups the portraits on one level button and fans them out or folds them back whenever any of
 * them is clicked. The first AddPortrait anchors the group on the matching button, and each added
 * portrait gets a stacked slot. Update moves them all by the shared extentedTime, which climbs to
 * TIME_TO_EXTEND while extending and falls to 0 while unextending.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelPortraits : MonoBehaviour {

	const float TIME_TO_EXTEND = 1f;
	const float DEC_X = 0.15f;
	const float DEC_Y = 0.15f;
	const float EXT_DEC_Y = 0.85f;
	const float DEC_Z = -0.2f;

	enum LevelPortraitsState {
		UNEXTENDED,
		EXTENDING,
		UNEXTENDING,
		EXTENDED
	}
	
	private LevelPortraitsState state;
	private float extentedTime;
	private List<Portrait> portraitList;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (state == LevelPortraitsState.EXTENDING)
			UpdateExtending ();
		else if (state == LevelPortraitsState.UNEXTENDING)
			UpdateUnextending ();
	}

	void UpdatePosition() {
		for (int i = 0; i < portraitList.Count; i++) {
			// Each portrait blends from its stacked slot to its column slot by an eased 0 to 1
			// fraction of extentedTime, so a click that reverses mid-way continues from where the
			// portraits are.
			portraitList[i].transform.position = Vector3.Lerp(GetInitialPosition(i), GetExtendedPosition(i), Mathf.SmoothStep(0f, 1f, extentedTime / TIME_TO_EXTEND));
		}
	}

	void EnableAllPortraitsText(bool b) {
		for (int i = 0; i < portraitList.Count; i++) {
			portraitList[i].SetTextEnable(b);
		}
	}

	void UpdateExtending() {
		
		UpdatePosition ();
		extentedTime += Time.deltaTime;
		if (extentedTime > TIME_TO_EXTEND) {
						extentedTime = TIME_TO_EXTEND;
						state = LevelPortraitsState.EXTENDED;
			EnableAllPortraitsText(true);
			
				}
		

	}
	
	void UpdateUnextending() {
		UpdatePosition ();
		extentedTime -= Time.deltaTime;
		if (extentedTime < 0f) {
			extentedTime = 0f;
			state = LevelPortraitsState.UNEXTENDED;
			EnableAllPortraitsText(false);
		}
	}

	/// <summary>
	/// Runs only for the first portrait. If no object named like Button_Level_007 exists, the group
	/// keeps its own position. The z always comes from the portrait.
	/// </summary>
	void Init(Portrait portrait) {
		portraitList = new List<Portrait> ();
		state = LevelPortraitsState.UNEXTENDED;
		string strLevel = "Button_" + LevelSelectManager.GetStringLevel(portrait.GetLevel());
		GameObject buttonLevel = GameObject.Find(strLevel);
		if (buttonLevel != null) {
			transform.position = new Vector3(buttonLevel.transform.position.x, buttonLevel.transform.position.y, portrait.transform.position.z);
		} 
	}
	
	public void AddPortrait (Portrait portrait) {
		if (portraitList == null) {
			Init(portrait);
		}

		if (portraitList.Contains (portrait)) {
			Debug.Log ("Portrait déjà existant");
			return;
		}

		Debug.Log ("Add New Portrait");

		portraitList.Add (portrait);
		SetInitialPosition (portrait);
		portrait.eventOnClick += OnMouseUp;

	}

	/// <summary>
	/// Text is hidden as soon as folding starts but shown only once fully extended.
	/// </summary>
	private void OnMouseUp (Object o, int t) {
		if (state == LevelPortraitsState.EXTENDING
		    || state == LevelPortraitsState.EXTENDED) {
			
			EnableAllPortraitsText(false);
			state = LevelPortraitsState.UNEXTENDING;

		} else if (state == LevelPortraitsState.UNEXTENDING
				   || state == LevelPortraitsState.UNEXTENDED) {
			state = LevelPortraitsState.EXTENDING;

		}

		Debug.Log ("STATE : " + state.ToString());

	}

	private void SetInitialPosition(Portrait portrait) {
		portrait.transform.position = GetInitialPosition (portraitList.Count - 1);
	}

	private Vector3 GetExtendedPosition (int pos) {
		Vector3 v3 = this.transform.position;

		v3.z += DEC_Z * pos;
		v3.y += 1f + EXT_DEC_Y * pos;
		return v3;
	}

	/// <summary>
	/// Stacks portraits beside the anchor, offset toward x = 0: with the anchor at positive x, slot
	/// 2 sits at x −1.05, y +0.8, z −0.4 from it.
	/// </summary>
	private Vector3 GetInitialPosition (int pos) {
		Vector3 v3 = this.transform.position;

		if (this.transform.position.x > 0) {
			v3.x += -0.75f - DEC_X * pos;
		}
		else {
			v3.x += 0.75f + DEC_X * pos;
		}
		v3.y += 0.5f + DEC_Y * (pos);
		v3.z += DEC_Z * pos;
		return v3;
	}
} 
