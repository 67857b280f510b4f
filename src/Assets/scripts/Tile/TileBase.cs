using UnityEngine;

// base of tile sets

public class TileSet : ScriptableObject {
    /// <summary>
    /// Starts empty so a new asset never holds a null array.
    /// </summary>
    public Transform[] prefabs = new Transform[0];
}
