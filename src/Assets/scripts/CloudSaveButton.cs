/*
 * While enabled, refreshes a cloud-backup button every frame. The button can be clicked only when
 * the user isn't signed in, and its label shows a white or red localized status. A second label
 * shows the last save time, or a dash. OnDisable sets a flag that ends the loop on its next pass.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using UnityEngine.UI;
using System;

public class CloudSaveButton : MonoBehaviour
{

    public TextMeshProUGUI text;
    public TextMeshProUGUI lastBackupText;
    public Button button;
    bool stopCoroutine;
    string xAgo;


    void OnEnable()
    {
        // Without both singletons the loop never starts, so the labels keep their previous text.
        if (CloudSaver.Instance != null && StatsManager.languageManager != null)
            StartCoroutine(CloudSaveActiveCoroutine());
    }

    void OnDisable()
    {
        stopCoroutine = true;
    }

    public void Authenticate()
    {
        SocialPlatforms.Instance.Authenticate();
    }

    IEnumerator CloudSaveActiveCoroutine()
    {
        stopCoroutine = false;
        while (!stopCoroutine)
        {
            bool active = CloudSaver.Instance.userSignedIn;
            button.enabled = !active;
            if (active)
            {
                text.color = Color.white;
                text.text = StatsManager.languageManager.GetTextValue("BACKUP_5");
            }
            else
            {
                text.color = Color.red;
                text.text = StatsManager.languageManager.GetTextValue("BACKUP_6");
            }

            // -1 marks "no save yet": lastSaveDate stays MinValue until a save is issued. A date
            // in the future also gives negative minutes and shows the dash.
            double minutes = -1d;
            if(!CloudSaver.Instance.lastSaveDate.Equals(DateTime.MinValue))
            {
                minutes = DateTime.Now.Subtract(CloudSaver.Instance.lastSaveDate).TotalMinutes;
            }
            string when = string.Empty;
            if(minutes < 0d)
            {
                when = "-";
            }
            else
            {
                when = CloudSaver.Instance.lastSaveDate.ToString();
            }
            lastBackupText.text = string.Format(StatsManager.languageManager.GetTextValue("BACKUP_7"), when);

            yield return null;
        }

        yield return null;
    }
}
