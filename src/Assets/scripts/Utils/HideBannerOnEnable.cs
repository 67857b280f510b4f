/*
 * Hides the bottom banner when this object activates and shows it again on deactivation, unless
 * GUI reports another panel still open.
 */
using UnityEngine;
using Reactor;

public class HideBannerOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        // Enable and disable events in the first ten frames, such as activation at scene load,
        // leave the banner alone.
        if (Time.frameCount < 10) return;

        if (ADS_Manager.Instance == null) return;

        ADS_Manager.Instance.HideBottomBanner();
    }

    void OnDisable()
    {
        if (Time.frameCount < 10) return;

        if (ADS_Manager.Instance == null) return;

        if (Reactor.GUI.Instance != null)
        {
            if (Reactor.GUI.Instance.SomePanelOpen)
                return;

            ADS_Manager.Instance.ShowBottomBanner();
        }
    }
}
