/*
 * Stacks notification icons below a top point, one per NotifyType, and moves them into place
 * whenever the set changes. ShowNotification adds an icon and HideNotification removes one. Both
 * then call Animate, which places icons by their order in notificationsIconsList. Two endless
 * coroutines started in Awake add an IAP offer icon at growing intervals and make every icon play
 * its attention animation in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NotifySystem : MonoBehaviour
{
    public static NotifySystem instance;

    public Transform notificationsTopPoint;
    public Transform notificationsStartPoint;
    public Transform notificationsParent;

    /// <summary>
    /// Vertical spacing between stacked icons in screen units, computed from the first icon shown
    /// and 0 until then.
    /// </summary>
    private float notificationsInterval;
    public float notificationsAnimationTime;

    public GameObject notificationIconPrefab;

    // rewarded_ads
    // rate
    // gift
    public Sprite notif_gift;
    public Sprite notif_reward;
    public Sprite notif_rate;
    public Sprite notif_iap;

    private GameObject referenceObject;

    public CanvasScaler canvasScaler;

    public enum NotifyType
    {
        RewardedAd,
        Rate,
        Gift,
        IAP
    }


    private List<NotifyIcon> notificationsIconsList = new List<NotifyIcon>();

    void Awake()
    {
        instance = this;

        StartCoroutine(IAPPropositionCoroutine());
        StartCoroutine(IconsAnimationsCoroutine());
    }

    void Start()
    {
        // instantiate the icon and set position to start point.
        referenceObject = Instantiate(notificationIconPrefab);
        referenceObject.transform.SetParent(notificationsParent, false);
        referenceObject.transform.position = notificationsStartPoint.position;
    }

    /// <summary>
    /// Duplicates are ignored, so each type has at most one icon until that icon is hidden.
    /// </summary>
    public void ShowNotification(NotifyType nt)
    {
        // check if the type is already added.
        if (notificationsIconsList.Any(n => n.notifyType == nt))
            return;

        Debug.Log("instantiating notification");

        // instantiate the icon and set position to start point.
        GameObject icon = Instantiate(notificationIconPrefab);
        icon.transform.SetParent(notificationsParent, false);
        icon.transform.position = notificationsStartPoint.position;

        NotifyIcon notifyIcon = icon.GetComponent<NotifyIcon>();
        notificationsIconsList.Add(notifyIcon);

        notifyIcon.SetUp(nt, SpriteByNotifyType(nt));

        // Example: an 80-unit-tall icon on a 1080-wide screen with a 720 reference width gives a
        // ratio of 1.5 and an interval of 120.
        if (notificationsInterval == 0)
        {
            // calculate the interval
            var ratio = Screen.width/canvasScaler.referenceResolution.x;
            notificationsInterval = notifyIcon.GetComponent<RectTransform>().rect.height * ratio;
        }

        // animate all the icons in the order added.
        // animate all of them.

        Animate();
    }

    public void HideNotification(NotifyIcon notifyIcon)
    {
        // remove it
        notificationsIconsList.Remove(notifyIcon);

        // animate all of them.
        Animate();
    }

    // animates all icons to their positions, spaced by the interval
    void Animate()
    {
        // all of them will set its position.

        int index = 0;
        foreach (var notifyIcon in notificationsIconsList)
        {
            // Icon i moves to the top point's y minus i times the interval, so with 120 the third
            // icon lands 240 below the top.
            notifyIcon.transform.DOMoveY(
                (notificationsTopPoint.transform.position.y - (index * notificationsInterval)),
                notificationsAnimationTime).SetEase(Ease.OutQuad);

            index++;
        }
    }

    Sprite SpriteByNotifyType(NotifyType nt)
    {
        switch (nt)
        {
            case NotifyType.RewardedAd:
                return notif_reward;
            case NotifyType.Gift:
                return notif_gift;
            case NotifyType.IAP:
                return notif_iap;
            case NotifyType.Rate:
                return notif_rate;
            default:
                throw new ArgumentOutOfRangeException("nt", nt, null);
        }
    }

    IEnumerator IAPPropositionCoroutine()
    {
        yield return new WaitForSeconds(1f);

        var interval = 420f;

        // The interval is chosen once: 420 s by default, and 600 s after more than ten refusals or
        // with under 500 money.
        if (IAPPropositionPanel.GetRejectedCount() > 10)
            interval = 600f;

        if (Camera.main.GetComponent<StatsManager>().money < 500)
            interval = 600f;

        while (true)
        {
            yield return new WaitForSeconds(interval);
            // If an IAP icon is still showing, ShowNotification ignores this one.
            ShowNotification(NotifyType.IAP);
            // Each wait is 300 s longer than the last, so from 420 the offers come after gaps of
            // 420, 720 and 1020 s.
            interval += 300f;
        }

        // ReSharper disable once IteratorNeverReturns
    }

    public IEnumerator IconsAnimationsCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(2f);
            var interval = 0f;
            foreach (var icon in notificationsIconsList)
            {
                // Icons start their animation 0.5 s apart in list order; with three icons the
                // delays are 0, 0.5 and 1 s.
                icon.Animate(interval);
                interval += 0.5f;
            }

            // Waiting the summed stagger, 1.5 s for three icons, lets the round finish before the
            // next 2 s pause.
            yield return new WaitForSeconds(interval);
        }

        // ReSharper disable once IteratorNeverReturns
    }
}
