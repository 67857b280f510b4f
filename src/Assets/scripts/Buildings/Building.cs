/*
 * Holds a building's lifetime, type index and grid cell coordinates; the -1 defaults remain until
 * SetUp assigns all four together.
 */
using UnityEngine;

public class Building : MonoBehaviour
{
    public double lifetime = -1;
    public int buildingType = -1;
    public int x;
    public int y;   // MATRIX BUILDING[X,Y]

    public void SetUp(double lifetime, int buildingType, int x, int y)
    {
        this.lifetime = lifetime;
        this.buildingType = buildingType;
        this.x = x;
        this.y = y;
    }
}
