/*
 * Holds an integer grid coordinate pair on a scene object.
 */
using UnityEngine;

public class MapCoords : MonoBehaviour
{
	public int coordX;
	public int coordY;

	public MapCoords(int newCoordX, int newCoordY)
	{
		this.coordX = newCoordX;
		this.coordY = newCoordY;
	}
}
