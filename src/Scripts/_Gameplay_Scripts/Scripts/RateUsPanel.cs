/*
 * Schedules a rate-us notification after a random delay unless the player has already rated. When
 * Rate is pressed, it records that and plays a reward scene: the camera glides to the octopus, a
 * speech bubble types out sprite icons, and then the bubble swaps to a second text with a punch
 * wobble. The sequence borrows the ResearchGUI on the same object to show its offer button, and
 * hides the button again if tech 2 is still locked.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Reactor;

public class RateUsPanel : MonoBehaviour
{
    [Header("Animation objects")]
	public GameObject octopus;
    public GameObject octopusStandardQuote;
    public GameObject octopusNomNomQuote;
    public TextMeshProUGUI nomNomText;
    public TextMeshProUGUI moarText;

    [Header("Animation")]
    public float punch = 100f;
    public float time = 3f;
    public int vibrato = 15;
    public float elasticity = 3f;

    void Start()
    {
        StartCoroutine(RateCoroutine());
    }

    public void Rate() {
		Reactor.GUI.Instance.RateUsPanelHide();
		Reactor.GUI.Instance.Rate();
        StartCoroutine(GiveBiscuitsCorotuine());
        // Setting "rated" makes RateCoroutine exit immediately on later runs.
        PlayerPrefs.SetInt("rated", 1);
	}

    IEnumerator RateCoroutine()
    {
        if (PlayerPrefs.GetInt("rated") > 0) yield break;

        // This local shadows the time field, which stays in use as the punch duration. Without the
        // "DateString" key the wait is a fixed ten minutes instead.
        float time = UnityEngine.Random.Range(90f, 150f);
        
        if(!PlayerPrefs.HasKey("DateString"))
        {
            time = 600f;
        }

        yield return new WaitForSeconds(time);

        // Waits until no panel is open, checking every five seconds, before showing the
        // notification.
        while(Reactor.GUI.Instance.SomePanelOpen)
        {
            yield return new WaitForSeconds(5f);
        }

        Debug.Log("show rate notification");

        NotifySystem.instance.ShowNotification(NotifySystem.NotifyType.Rate);
    }

    IEnumerator GiveBiscuitsCorotuine()
    {
        var researchGUI = this.GetComponent<ResearchGUI>();

        researchGUI.newOfferButton.SetActive(true);
        yield return new WaitForSeconds(0.2f);

        octopusStandardQuote.SetActive(false);
        octopusNomNomQuote.SetActive(true);
        octopusNomNomQuote.transform.localScale = Vector3.zero;

        nomNomText.enabled = true;
        moarText.enabled = false;

        nomNomText.text = " ";

        yield return new WaitForSeconds(0.5f);

        // Keeps the camera's z so only its x and y follow the octopus; the 0.7-second wait that
        // follows lets this 0.5-second move finish.
        Camera.main.transform.DOMove(new Vector3(octopus.transform.position.x, octopus.transform.position.y,Camera.main.transform.position.z), 0.5f)
            .SetEase(Ease.OutQuad);

        yield return new WaitForSeconds(0.7f);

        octopusNomNomQuote.transform.DOScale(Vector3.one, 0.2f)
            .SetEase(Ease.OutBack);
        
        yield return new WaitForSeconds(0.5f);

        string nomNomString = "<sprite=0> <sprite=0> <sprite=0>\n    ...";

        // Typing starts with two characters shown; the six spaces add 2.4 seconds of pauses and
        // the three dots add 0.45 seconds.
        for (var i = 1; i < nomNomString.Length; i++)
        {
            nomNomText.text = nomNomString.Substring(0,i + 1);

            if(nomNomString[i] == ' ') {
                yield return new WaitForSeconds(0.4f);
            }
            
            if(nomNomString[i] == '.') {
                yield return new WaitForSeconds(0.15f);
            }
        }

        yield return new WaitForSeconds(1f);

        octopusNomNomQuote.transform.DOScale(Vector3.zero, 0.2f)
            .SetEase(Ease.InBack);

        yield return new WaitForSeconds(0.5f);

        nomNomText.enabled = false;
        moarText.enabled = true;

        octopusNomNomQuote.transform.DOScale(Vector3.one, 0.2f)
            .SetEase(Ease.OutBack);

        octopusNomNomQuote.transform.DOPunchRotation(new Vector3(0, 0, punch), time, vibrato, elasticity);

        yield return new WaitForSeconds(2.5f);

        octopusNomNomQuote.transform.DOScale(Vector3.zero, 0.2f)
            .SetEase(Ease.InBack);
        
        yield return new WaitForSeconds(0.6f);

        // Hides the offer button again unless tech 2 is unlocked, the same rule Octopus.Start
        // applies.
        if (researchGUI.unlockedTech[2] == 0)
        {
            researchGUI.newOfferButton.SetActive(false);
        }
            
        octopusNomNomQuote.SetActive(false);
        octopusStandardQuote.SetActive(true);
        octopusStandardQuote.transform.DOScale(Vector3.one, 0.3f)
            .SetEase(Ease.OutBack); 
    }
}
