using UnityEngine;

/// <summary>
/// Instruction for Office3
/// </summary>
public class Office3 : Building {

    // Increase amount of offices on build
    void Start () {
        // Paired with OnDestroy so office3Amount tracks the placed offices.
        StatsManager.Instance.office3Amount++;
    }

    //Decrease amount of offices if destroyed
    void OnDestroy()  {
        StatsManager.Instance.office3Amount--;

    }

}
