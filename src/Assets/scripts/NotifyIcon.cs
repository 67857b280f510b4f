/*
 * A single notification icon that remembers its NotifyType and opens the matching panel when
 * clicked. After a click it asks NotifySystem to drop it from the stack, then slides out and
 * destroys itself.
 */
using System;
using System.Collections;
using DG.Tweening;
using Reactor;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public class NotifyIcon : MonoBehaviour
{

    [HideInInspector]
    public NotifySystem.NotifyType notifyType;
    private Image image;

    /// <summary>
    /// Expects the icon Image on the first child; must run before any click, since ShowPanel
    /// switches on notifyType.
    /// </summary>
    public void SetUp(NotifySystem.NotifyType notifyType, Sprite icon)
    {
        // get icon reference.
        // set icon image
        image = transform.GetChild(0).GetComponent<Image>();
        image.sprite = icon;

        // set notify type.
        this.notifyType = notifyType;
    }

    public void Close()
    {
        StartCoroutine(HideCoroutine());
    }

    public void NotifyButtonClick()
    {
        // if panel opened, do not show panel.
        if (Reactor.GUI.Instance.SomePanelOpen) return;

        ShowPanel(notifyType);
        // Removing it from the list first lets the remaining icons restack while this one slides
        // away.
        NotifySystem.instance.HideNotification(this);
        Close();
        Camera.main.GetComponent<Sound>().ButtonSound();
    }

    void ShowPanel(NotifySystem.NotifyType nt)
    {
        // if panel opened, do not show panel.
        if (Reactor.GUI.Instance.SomePanelOpen) return;

        switch (nt)
        {
            case NotifySystem.NotifyType.RewardedAd:
                FindObjectOfType<RewardedAdsController>().TeslaPanelShow();
                break;
            case NotifySystem.NotifyType.Rate:
                Reactor.GUI.Instance.RateUsPanelShow();
                break;
            case NotifySystem.NotifyType.Gift:
                FindObjectOfType<GiftSystem>().OpenPanel();
                break;
            case NotifySystem.NotifyType.IAP:
                Reactor.GUI.Instance.ShowIAPPropositionPanel();
                break;

            default:
                throw new ArgumentOutOfRangeException("nt", nt, null);
        }
    }

    IEnumerator HideCoroutine()
    {
        // Slides 100 units right over 0.3 s; the 0.5 s wait lets the tween finish before Destroy.
        transform.DOLocalMoveX(100, 0.3f).SetEase(Ease.InBack);

        yield return new WaitForSeconds(0.5f);

        // after animation we destroy the game object.
        Destroy(gameObject);
    }

    public void Animate(float invokeTime)
    {
        // Invoke looks the method up by name, so Animation must keep this exact name; NotifySystem
        // passes staggered delays.
        Invoke("Animation", invokeTime);
    }

    void Animation()
    {
        GetComponent<Animator>().SetTrigger("notify");
    }
}
