/*
 * Opens the Tesla panel: it marks the panel open in the GUI and fires its Animator's Show trigger.
 */
using UnityEngine;

public class RewardedAdsController : MonoBehaviour
{
    public GameObject teslaPanel;

    public void TeslaPanelShow()
    {
        Reactor.GUI.Instance.teslaPanelOpen = true;
        teslaPanel.GetComponent<Animator>().SetTrigger("Show");
    }
}
