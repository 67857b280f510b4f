using UnityEngine;

/// <summary>
/// Instruction for Office5
/// </summary>
public class Office5 : Building {

    // Increase amount of offices on build
    void Start () {
        // Paired with OnDestroy so office5Amount tracks the placed offices.
        StatsManager.Instance.office5Amount++;
    }

    //Decrease amount of offices if destroyed
    void OnDestroy() {
        StatsManager.Instance.office5Amount--;
    }

}
