/*
 * Adds the biggest research center's configured research-point production to StatsManager once per
 * second, until the object is deactivated or destroyed.
 */
using System.Collections;
using UnityEngine;

public class ResearchCenterTheBiggest : Building
{
    private void Start()
    {
        StartCoroutine(AddResearchPoints());
    }

    IEnumerator AddResearchPoints()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            StatsManager.Instance.AddResearchPoints(StatsManager.Instance.theBiggestResearchCenter.resPointsProduction);
        }
    }
}
