/*
 * Pulses the object's scale between 1 and 1.2 in an endless half-second yoyo tween while enabled,
 * and resets the scale when disabled.
 */
using DG.Tweening;
using UnityEngine;

public class HandBlink : MonoBehaviour
{
    void OnEnable()
    {
        transform.localScale = Vector3.one;

        transform
            .DOScale(Vector3.one * 1.2f, 0.5f)
            .SetEase(Ease.InOutSine)
            .SetLoops(-1, LoopType.Yoyo);
    }

    void OnDisable()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
    }
}
