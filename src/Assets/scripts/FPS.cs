/*
 * Shows a frame-rate label drawn with OnGUI, refreshed by a coroutine about every 0.6 seconds
 * while the game runs at normal time scale.
 */
using System.Collections;
using UnityEngine;

public class FPS : MonoBehaviour {
	public Color textColor = Color.white;

	float count;
	string label = string.Empty;
	GUIStyle style = new GUIStyle();

	IEnumerator Start() {
		style.normal.textColor = textColor;
		GUI.depth = 2;
		while(true) {
			if(Time.timeScale == 1.0f) {
				yield return new WaitForSeconds(0.1f);
				// One frame's delta is sampled: 0.0167 s gives 59.9, shown as "FPS :60".
				count = 1 / Time.deltaTime;
				label = "FPS :" + Mathf.Round(count);
			} else {
				// At any time scale other than 1, the label reads "Pause" instead of a rate.
				label = "Pause";
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	void OnGUI() {
		GUI.Label(new Rect(5, 10, 100, 25), label, style);
	}
}
