using UnityEngine;

/// <summary>
/// Instruction for Office4
/// </summary>
public class Office4 : Building {

    // Increase amount of offices on build
    void Start () {
        // Paired with OnDestroy so office4Amount tracks the placed offices.
        StatsManager.Instance.office4Amount++;
    }

    //Decrease amount of offices if destroyed
    void OnDestroy() {
        StatsManager.Instance.office4Amount--;

    }

}
