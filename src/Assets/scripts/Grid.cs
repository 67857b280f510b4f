/*
 * Draws an editor-only guide grid around the scene camera: horizontal lines every height units
 * within 800 of its y and vertical lines every width units within 1200 of its x. Each line is
 * snapped to a multiple of the spacing and shifted by 32. Awake exposes the instance through
 * Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grid : MonoBehaviour {
	public static Grid Instance;
	public Transform tilePrefab;
	public float width = 32;
	public float height = 32;
	public Color color = Color.white;
	public TileSet tileSet;

	public bool draggable;

	public List<Vector2> map;

	void Awake () {
		Instance = this;
	}

	void OnDrawGizmos () {
		var c = Camera.current.transform.position;
		Gizmos.color = color;
		for (float y = c.y - 800.0f; y < c.y + 800.0f; y += height)
		{
			Gizmos.DrawLine(new Vector3(-1000000.0f, Mathf.Floor(y / height) * height+32, 0.0f), new Vector3(1000000.0f, Mathf.Floor(y / height) * height+32, 0.0f));
		}
		for (float x = c.x - 1200.0f; x < c.x + 1200.0f; x += width)
		{
			Gizmos.DrawLine(new Vector3(Mathf.Floor(x / width) * width+32, -1000000.0f, 0.0f), new Vector3(Mathf.Floor(x / width) * width+32, 1000000.0f, 0.0f));
		}
	}

}
