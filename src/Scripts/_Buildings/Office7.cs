using UnityEngine;

/// <summary>
/// Instruction for Office7
/// </summary>
public class Office7 : Building {

    // Increase amount of offices on build
    void Start () {
        // Paired with OnDestroy so office7Amount tracks the placed offices.
        StatsManager.Instance.office7Amount++;
    }

    //Decrease amount of offices if destroyed
    void OnDestroy() {
        StatsManager.Instance.office7Amount--;

    }

}
