/*
 * Logs Time.realtimeSinceStartup at Awake, at Start, and one frame after Start through a coroutine
 * that yields null once, to compare startup timings.
 */
using UnityEngine;
using System.Collections;

public class PerformanceTest : MonoBehaviour {

    void Awake() {
        Debug.Log("PerformanceTest: Awake at " + Time.realtimeSinceStartup);
    }

    // Use this for initialization
    void Start () {

        Debug.Log("PerformanceTest: Start at " + Time.realtimeSinceStartup);

        StartCoroutine(NextFrame());
    }

    IEnumerator NextFrame() {
        yield return null;

        Debug.Log("PerformanceTest: One frame after at " + Time.realtimeSinceStartup);
    }
}
