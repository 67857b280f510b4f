using UnityEngine;

/// <summary>
/// Instruction for Office1
/// </summary>
public class Office1 : Building {

    // Increase amount of offices on build
    void Start () {
        // Paired with OnDestroy so office1Amount tracks the placed offices.
        StatsManager.Instance.office1Amount++;    //add 

    }

    //Decrease amount of offices if destroyed
    void OnDestroy () {
        StatsManager.Instance.office1Amount--;
    }
}
