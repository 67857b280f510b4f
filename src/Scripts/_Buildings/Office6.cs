using UnityEngine;

/// <summary>
/// Instruction for Office6
/// </summary>
public class Office6 : Building {

    // Increase amount of offices on build
    void Start () {
        // Paired with OnDestroy so office6Amount tracks the placed offices.
        StatsManager.Instance.office6Amount++;
    }

    //Decrease amount of offices if destroyed
    void OnDestroy() {

        StatsManager.Instance.office6Amount--;
    }

}
