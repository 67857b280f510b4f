using UnityEngine;

/// <summary>
/// Instruction for Office2
/// </summary>
public class Office2 : Building {

    // Increase amount of offices on build
    void Start () {
        // Paired with OnDestroy so office2Amount tracks the placed offices.
        StatsManager.Instance.office2Amount++;
    }

    //Decrease amount of offices if destroyed
    void OnDestroy()  {
       StatsManager.Instance.office2Amount--;
    }

}
