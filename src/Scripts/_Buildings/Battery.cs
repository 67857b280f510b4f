using UnityEngine;

/// <summary>
/// Instruction for Battery
/// </summary>
public class Battery : Building {

    // Increase amount of batteries on build
    void Start () {
        StatsManager.Instance.batteryAmount++;    //add 

    }

    //Decrease amount of batteries if destroyed
    void OnDestroy () {
        StatsManager.Instance.batteryAmount--;
    }
}
