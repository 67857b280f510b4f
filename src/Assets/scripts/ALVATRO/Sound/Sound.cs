/*
 * Plays game sound effects one-shot, each method checking StatsManager's soundMuted flag first.
 * The explosion clip plays on its own assigned AudioSource and every other clip on the AudioSource
 * on this object, so an explosion can overlap interface sounds.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

    public static Sound Instance;

    public AudioSource explosionSource;
    private AudioSource buttonSource;

    public AudioClip buttonClip, explosionClip, sellClip, notEnoughMoneyClip, mailClip, deleteClip, placeFrameClip, buildClip, wrongClip;

    void Awake()
    {
        Instance = this;
        // The AudioSource on the same GameObject becomes the source for every clip except the
        // explosion.
        buttonSource = GetComponent<AudioSource>();
    }

    public void ButtonSound()
    {
        if (!StatsManager.Instance.soundMuted)
        {
            // PlayOneShot lets repeated presses overlap instead of restarting the clip.
            buttonSource.PlayOneShot(buttonClip);
        }
    }

    public void ExplosionSound()
    {
        if (!StatsManager.Instance.soundMuted)
        {
            explosionSource.PlayOneShot(explosionClip);
        }
    }

    public void MailSound()
    {
        if (!StatsManager.Instance.soundMuted)
        {
            buttonSource.PlayOneShot(mailClip);
        }
    }

    public void SellSound()
    {
        if (!StatsManager.Instance.soundMuted)
        {
            buttonSource.PlayOneShot(sellClip);
        }
    }

    public void DeleteSound()
    {
        if (!StatsManager.Instance.soundMuted)
        {
            buttonSource.PlayOneShot(deleteClip);
        }
    }

    public void PlaceFrameAndRenewSound()
    {
        if (!StatsManager.Instance.soundMuted)
        {
            buttonSource.PlayOneShot(placeFrameClip);
        }
    }

    public void BuildSound()
    {
        if (!StatsManager.Instance.soundMuted)
        {
            buttonSource.PlayOneShot(buildClip);
        }
    }

    public void WrongSound()
    {
        if (!StatsManager.Instance.soundMuted)
        {
            buttonSource.PlayOneShot(wrongClip);
        }
    }
}
