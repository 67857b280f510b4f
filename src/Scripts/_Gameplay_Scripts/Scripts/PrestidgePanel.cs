/*
 * Shows the prestige level stored in PlayerPrefs under "prestidge" and its multiplier of 4 raised
 * to that level, and enables the prestige button only when every research tech is unlocked.
 * Pressing the button plays a timed reveal of the reset texts, sets the "prestidge_load" flag,
 * logs an analytics event and reloads scene 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameAnalyticsSDK;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PrestidgePanel : MonoBehaviour
{
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI bonusText;
    public TextMeshProUGUI buttonBonusText;
    public GameObject[] prestidgeAvailable;
    public GameObject[] prestidgeNotAvailable;
    public Animator buttonAnimator;
    public Button button;

    [Header("Prestige")]
    public GameObject PrestidgeResetPanel;
    public GameObject[] resetTexts;
    public TextMeshProUGUI resetBonusText;

    void OnEnable()
    {
        // SetUpPanel formats numbers through Reactor.GUI, so while it is missing the panel keeps
        // its previous texts.
        if(Reactor.GUI.Instance != null)
        {
            SetUpPanel();
        }
    }

    int GetPrestidgeLevel(){
        return PlayerPrefs.GetInt("prestidge", 0);
    }

    public void Prestidge(){
        
        // The button is disabled first so repeated taps cannot start a second reset sequence.
        button.interactable = false;
        StartCoroutine(PrestidgeUpCoroutine());
    }

    void SetUpPanel(){

        if(StatsManager.languageManager != null)
        {
            levelText.text = string.Format(StatsManager.languageManager.GetTextValue("STRING_STATS_LVL").ToUpper(), this.GetPrestidgeLevel());
            // The bonus is 4 raised to the level: level 2 reads X16, while the button text below
            // offers the next level's X64.
            bonusText.text = StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_BONUS").ToUpper() + ": X" + Reactor.GUI.Instance.IntegerSystem(System.Math.Pow(4, this.GetPrestidgeLevel()), false);
        }
        else
        {
            // Fixed English texts are used when no language manager exists.
            levelText.text = string.Format("LEVEL: {0}", this.GetPrestidgeLevel());
            bonusText.text = string.Format("BONUS: X{0}", Reactor.GUI.Instance.IntegerSystem(System.Math.Pow(4, this.GetPrestidgeLevel()), false));
        }

        buttonBonusText.text = string.Format("X{0} BONUS!", Reactor.GUI.Instance.IntegerSystem(System.Math.Pow(4, this.GetPrestidgeLevel() + 1), false));

        var techs = ResearchGUI.Instance.unlockedTech;

        // Any tech still at 0 blocks prestige; an empty tech array leaves it allowed.
        var allTechUnlocked = true;
        foreach (var item in techs)
        {
            if(item == 0)
            {
                allTechUnlocked = false;
            }
        }

        foreach (var go in prestidgeAvailable)
        {
            go.SetActive(allTechUnlocked);
        }

        foreach (var go in prestidgeNotAvailable)
        {
            go.SetActive(!allTechUnlocked);
        }

        buttonAnimator.enabled = allTechUnlocked;
        button.interactable = allTechUnlocked;
    }

    IEnumerator PrestidgeUpCoroutine(){

        foreach (var go in resetTexts)
        {
            go.SetActive(false);
        }

        PrestidgeResetPanel.SetActive(true);

        yield return new WaitForSeconds(1f);

        // Reveals one reset text per second; with three texts the whole sequence takes five
        // seconds before the reload.
        foreach (var go in resetTexts)
        {
            go.SetActive(true);
            yield return new WaitForSeconds(1f);
        }

        yield return new WaitForSeconds(1f);

        PlayerPrefs.SetInt("prestidge_load", 1);

        yield return null;

        // Reports the level being reached, one above the stored value.
        GameAnalytics.NewDesignEvent("Prestidge", this.GetPrestidgeLevel() + 1);

        SceneManager.LoadScene(0);
    }

}
