using UnityEngine;

/// <summary>
/// Instruction for Office8
/// </summary>
public class Office8 : Building {

    // Increase amount of offices on build
    void Start () {
        // Paired with OnDestroy so office8Amount tracks the placed offices.
        StatsManager.Instance.office8Amount++;
    }

    //Decrease amount of offices if destroyed
    void OnDestroy() {
        StatsManager.Instance.office8Amount--;
    }
}
