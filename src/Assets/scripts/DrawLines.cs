/*
 * Draws a 32-unit build grid with GL lines after the camera renders, only while the GUI is in
 * build mode.
 */
using UnityEngine;

public class DrawLines : MonoBehaviour {
	public Material lineMat;
	public Color32 lineColor;

	void Start() {

	}

	void OnPostRender() {
		if(Reactor.GUI.Instance.buildMode) {
			// The material's first pass must be set before GL.Begin so the lines are drawn with
			// it.
			lineMat.SetPass(0);
			GL.Begin(GL.LINES);
			GL.Color(lineColor);
			// Horizontal lines every 32 units from y -1600 up to 1792, each spanning x -1600 to
			// 1600.
			for(float i = -32 * 50; i < 1800; i += 32) {
				GL.Vertex3(-32 * 50, i, 0);
				GL.Vertex3(32 * 50, i, 0);
			}
			// Vertical lines every 32 units from x -1600 up to 1568, each spanning y -1600 to
			// 1800.
			for(float i = -32 * 50; i < 32 * 50; i += 32) {
				GL.Vertex3(i, -32 * 50, 0);
				GL.Vertex3(i, 1800, 0);
			}
			GL.End();
		}
	}
}
