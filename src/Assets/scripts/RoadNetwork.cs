/*
 * Holds a RoadSystem and publishes this component as a static instance, set in Awake in edit mode
 * as well as play mode.
 */
using UnityEngine;


[ExecuteInEditMode]
public class RoadNetwork : MonoBehaviour
{
    public static RoadNetwork instance;

    [SerializeField]
    public RoadSystem roadSystem = new RoadSystem();

    
    void Awake()
    {
        instance = this;
    }

}
