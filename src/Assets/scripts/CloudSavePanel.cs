/*
 * Offers the player a cloud backup. ShowCloudSavePanel fills the text with the backup's money,
 * research points and prestige, then waits until no other panel is open before triggering the Show
 * animation. OKButtonClick applies the backup, and HideCloudSavePanel clears the crossPromoOpen
 * flag that the show path sets.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class CloudSavePanel : MonoBehaviour
{

    public static CloudSavePanel Instance;

    Animator anim;

    public TextMeshProUGUI containingText;

    void Awake()
    {
        Instance = this;
        anim = GetComponent<Animator>();
    }

    public void ShowCloudSavePanel()
    {

        string tag = "<#FF0000>{0}</color>";
        // Right-to-left languages get the numbers without the red color tag.
        if (StatsManager.languageManager.CurrentlyLoadedCulture.isRightToLeft)
            tag = "{0}";

        string money = string.Format(tag, Reactor.GUI.Instance.IntegerSystem(CloudSaver.Instance.data.money, true));
        string research = string.Format(tag, Reactor.GUI.Instance.IntegerSystem(CloudSaver.Instance.data.researchPoints, true));
        string prestige = string.Format(tag, CloudSaver.Instance.data.prestige);

        containingText.text = string.Format(StatsManager.languageManager.GetTextValue("BACKUP_3"), money, research, prestige);
        StartCoroutine(ShowCloudSavePanelCoroutine());
    }

    public void HideCloudSavePanel()
    {
        Reactor.GUI.Instance.crossPromoOpen = false;
        anim.SetTrigger("Hide");
    }

    //button
    public void OKButtonClick()
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LoadFromBackup");
        CloudSaver.Instance.LoadBackup();
    }

    IEnumerator ShowCloudSavePanelCoroutine()
    {
        // Polls twice a second. crossPromoOpen is set just before showing, which marks this panel
        // as open for other code.
        while(Reactor.GUI.Instance.SomePanelOpen)
        {
            yield return new WaitForSeconds(0.5f);
        }
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("BackupAvailable");
        Reactor.GUI.Instance.crossPromoOpen = true;
        anim.SetTrigger("Show");
    }
}
