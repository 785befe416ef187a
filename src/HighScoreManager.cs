/*
 * Shows saved high scores as labels and bone materials, and returns to the title screen on back.
 * Scores are stored in PlayerPrefs as one comma-separated string.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighScoreManager : MonoBehaviour {

	public Renderer[] bones;
	public Material[] boneMaterials;
	public TextMesh[] scoreTexts;
	private InputManager _input;

	// Use this for initialization
	void Start () {
		_input = FindObjectOfType<InputManager> ();
		List<float> list = new List<float> ();
		string [] scoreStrings = PlayerPrefs.GetString ("highscores").Split (',');
		Debug.Log(PlayerPrefs.GetString("highscores"));
		// An empty saved string splits into a single empty element, so that case is treated as no
		// scores.
		if (scoreStrings.Length > 0 && !string.IsNullOrEmpty(scoreStrings[0])) {
			// Parsing uses the invariant culture to match how scores are written; e.g. "12.34,5"
			// shows "12.3 feet" and "5.0 feet".
			float[] floats = System.Array.ConvertAll (scoreStrings, s => float.Parse (s, System.Globalization.CultureInfo.InvariantCulture));
			list.AddRange (floats);
			for (int i = 0; i < floats.Length; i++) {
				int boneIndex = Constants.BoneFromScore(floats[i]);
				bones [i].material = boneMaterials [boneIndex];
				scoreTexts [i].text = floats [i].ToString ("0.0") + " feet";
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (_input.back) {
			// Skips the loading screen and goes straight to Title.
			LoadingManager.Load ("Title", false);
		}
	}
}
