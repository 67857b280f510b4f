using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Reactor;

/// <summary>
/// Octopus Logic
/// </summary>
public class Octopus : MonoBehaviour
{
    #region variables

    /// <summary>
    /// Set in Awake; if several exist, the last one to wake is the one kept.
    /// </summary>
    public static Octopus Instance;              // Instance

    public bool haveNewOffer;                    // If can' give new offer, timer active
    public GameObject newOfferPanel;             // New Offer panel
    public GameObject actualOfferPanel;          // Actual Offer panel
    public GameObject newOfferButton;            // New Offer button
    public TextMeshProUGUI currentLVL;           // Text for current level
    public TextMeshProUGUI currentBonus;         // Text for current bonus
    public TextMeshProUGUI upgradePriceTxt;      // Upgrade price text
    public TextMeshProUGUI timerTxt;             // Timer text
    public Button yesButton;                     // YES button
    public Button adButton;                      // AD Button

    double upgradePrice;						// Upgrade price

    public float octTimer;						// Timer

    Animator offerPanelAnim;					// Animator

    #endregion

    #region start setup

    void Awake()
    {
        Instance = this;	// Set instance
        offerPanelAnim = actualOfferPanel.GetComponent<Animator>();	// setup animator
    }

    // Start setup and logic
    void Start()
    {
        newOfferPanel.SetActive(true);      // set up new offer panel

        // The bonus is always 5 percent per level, e.g. level 3 gives +15%.
        StatsManager.Instance.octopusOfficeBonus = StatsManager.Instance.octopusLvl * 5;        // refresh bonus

        // A negative timer means the cooldown has already run out, so the offer is available at
        // once.
        if (octTimer < 0)
        {
            haveNewOffer = true; //timer will not start
            octTimer = 0;
            timerTxt.gameObject.SetActive(false);
            yesButton.interactable = true;
        }
        else
        {
            timerTxt.gameObject.SetActive(true);
            yesButton.interactable = false;
        }

        if (!haveNewOffer)
        {
            StartCoroutine(Counter());                                  // counter coroutine
        }

        //Hide button if tech not unlocked
        if (ResearchGUI.Instance.unlockedTech[2] == 1)
        {
            newOfferButton.SetActive(true);
        }
        else
        {
            newOfferButton.SetActive(false);
        }

        //Normalize timer
        if (octTimer > 900)
        {
            octTimer = 900;
        }

        StartCoroutine(AdsButton());            // logic for ad button

    }

    #endregion
    
    #region button logic

    // Open tab
    public void ShowOffer()
    {
        // The price grows fourfold per level, e.g. level 2 costs 1000 * 16 = 16000.
        upgradePrice = 1000 * Mathf.Pow(4, StatsManager.Instance.octopusLvl);		// set up upgrade price
        offerPanelAnim.SetTrigger("Show");			// animation open window
        currentLVL.text = StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_CURRENTLVL").ToUpper() + ": " + StatsManager.Instance.octopusLvl;				// update current lvl text
        currentBonus.text = StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_BONUS").ToUpper() + ": +" + StatsManager.Instance.octopusOfficeBonus + "%";      // update current bonus text
        upgradePriceTxt.text = Reactor.GUI.Instance.IntegerSystem(upgradePrice, true) + "$";	// update upgrade price text
    }

	// YES button logic
	public void YesButton()
	{
		// Uses the price set by ShowOffer or by the last purchase; if money is short, nothing
		// happens.
		if (StatsManager.Instance.money >= upgradePrice)
		{
			StatsManager.Instance.money -= upgradePrice;                                                // take money

            StatsManager.Instance.octopusLvl++;															// add lvl
			StatsManager.Instance.octopusOfficeBonus = StatsManager.Instance.octopusLvl * 5;			// add bonus
			haveNewOffer = false;														// set timer bool
			// 900 seconds is a 15-minute cooldown before the next offer.
			octTimer = 900;																// set timer
			timerTxt.gameObject.SetActive(true);										// set theri timer text

			yesButton.interactable = false;												// set yes button unsensable

            adButton.interactable = false;                                              //set ad button unsensable

            // The earlier Counter has ended, since Yes is only clickable once haveNewOffer is
            // true.
            StartCoroutine(Counter());                                                  // start counter

            upgradePrice = 1000 * Mathf.Pow(4, StatsManager.Instance.octopusLvl);		// refresh upgrade price
			currentLVL.text = StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_CURRENTLVL").ToUpper() + ": " + StatsManager.Instance.octopusLvl;					// refresh level text
			currentBonus.text = StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_BONUS").ToUpper() + ": +" + StatsManager.Instance.octopusOfficeBonus + "%";               // refresh current bonus
			upgradePriceTxt.text = Reactor.GUI.Instance.IntegerSystem(upgradePrice, true) + "$";	        // refresh upgrade price text

			// Saved straight away so the new level and timer survive a restart.
			SavingScript.Instance.SaveAllData(false);			    					        // save increanments

		}
	}

    // AD button logic

    //call ad
    public void AdButton()
    {
        ADS_Manager.Instance.ShowOctopusAd();
    }

    //action on ad view
    public void AdButtonReward()
    {
        //add bonus
        StatsManager.Instance.octopusLvl++;
        // The ad reward grants the same level-up and cooldown as paying, without taking money.
        StatsManager.Instance.octopusOfficeBonus = StatsManager.Instance.octopusLvl * 5;
        haveNewOffer = false;
        octTimer = 900;
        timerTxt.gameObject.SetActive(true);

        //buttons stage
        yesButton.interactable = false;
        adButton.interactable = false;

        //start timer
        StartCoroutine(Counter());

        //set up upgrades
        upgradePrice = 1000 * Mathf.Pow(4, StatsManager.Instance.octopusLvl);
        currentLVL.text = StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_CURRENTLVL").ToUpper() + ": " + StatsManager.Instance.octopusLvl;

        //update texts
        currentBonus.text = StatsManager.languageManager.GetTextValue("STRING_ACTION_OCTOPUS_BONUS").ToUpper() + ": +" + StatsManager.Instance.octopusOfficeBonus + "%";
        upgradePriceTxt.text = Reactor.GUI.Instance.IntegerSystem(upgradePrice, true) + "$";

        //save genfo
        SavingScript.Instance.SaveAllData(false);
    }


    // NO button logic
    public void NoButton() {
		offerPanelAnim.SetTrigger("Hide");
	}
	#endregion

	#region logics

	// Counter 
	IEnumerator Counter()
	{
		while (!haveNewOffer)
		{
			yield return new WaitForSeconds(1);
			octTimer--;
			// For example, 754 seconds is shown as 12:34.
			float minutes = Mathf.Floor(octTimer / 60);     //normalize
			float seconds = octTimer % 60;                  //normalize
			timerTxt.text = minutes.ToString("00")+":"+seconds.ToString("00");   //write 
			//если случилось то, что нужно
			if (octTimer <= 0)
			{
				// Setting this also ends the loop on its next check.
				haveNewOffer = true;    //renew price plan
				timerTxt.gameObject.SetActive(false);       //hide timer
				yesButton.interactable = true;              //can touch
			}
		}
	}

    // AD button logic
	IEnumerator AdsButton()
	{
		var wait = new WaitForSeconds(1f);
		while (true)
		{
			// Polled every second with one reused wait object; the ad is offered only when a
			// rewarded video is loaded and the cooldown is over.
			if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO) && octTimer <= 0)
            {
                adButton.interactable = true;
            }
			else
			{
                adButton.interactable = false;
            }
			yield return wait;
		}
	}
	#endregion

}
