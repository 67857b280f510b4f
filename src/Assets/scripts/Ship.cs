/*
 * Moves a ship between crossroads of the shared road network. At each stop it picks a random
 * neighbour, avoiding the crossroad it just came from when another exists, waits 3 to 5 seconds,
 * then turns to face the new target and moves there. It also opens an external page, trying an app
 * link first and falling back to a web link after one second unless the application was paused
 * meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public class Ship : MonoBehaviour
{
    private string facebookAppLink = "fb://profile/0000000000000000";
    private string facebookLink = "https://www.facebook.com/example-page/";
    public void Facebook()
    {
        // Replaces the app link with the page form before the attempt starts.
        facebookAppLink = "fb://page/0000000000000000";
        StartCoroutine(OpenFacebook());
    }

    /// <summary>
    /// Crossroad ids: the current target and the one left last, which the next choice avoids.
    /// </summary>
    public int currentPoint;
    public int previousPoint;

    public float speed;

    bool shouldWait = false;
    float waitUntil;
    Vector2 destination;

    private void Start()
    {
        SetNextDestionationPoint();
        Flip();
    }

    /// <summary>
    /// Works as a small state machine. On arrival it picks the next target and starts waiting, and
    /// it flips only when the wait ends, so the ship turns just as it departs.
    /// </summary>
    void Update()
    {
        if (shouldWait)
        {
            if (WaitEnds())
            {
                shouldWait = false;
                Flip();
            }
        }
        else if (DestinationAchieved())
        {
            SetNextDestionationPoint();
            SetWaitTime();
        }
        else
        {
            MoveTowardsDestination();
        }
    }

    bool DestinationAchieved()
    {
        // The threshold is one frame's step, so arrival is detected before overshooting. At speed
        // 50 and deltaTime 0.02, any distance under 1 counts.
        return Vector2.Distance(transform.position, destination) < speed * Time.deltaTime;
    }

    bool WaitEnds()
    {
        return Time.time > waitUntil;
    }

    void MoveTowardsDestination()
    {
        transform.position = Vector2.MoveTowards(transform.position, destination, speed * Time.deltaTime);
    }

    void SetNextDestionationPoint()
    {
        // Ordering by random keys shuffles the neighbours, and the first one is taken. This
        // expects the crossroad to have at least one connection.
        RoadSystem.Crossroad nextPoint = RoadNetwork.instance.roadSystem.PossibleNextCrossroads(currentPoint, previousPoint).OrderBy(v => Random.value).FirstOrDefault();
        previousPoint = currentPoint;
        currentPoint = nextPoint.cross_id;
        destination = nextPoint.position;
    }

    void SetWaitTime()
    {
        waitUntil = Time.time + Random.Range(3f, 5f);
        shouldWait = true;
    }

    void Flip()
    {
        float directionX = destination.x - transform.position.x;

        // Legs with under 10 units of horizontal travel keep the current facing.
        if (Mathf.Abs(directionX) < 10) return;

        if (directionX > 0)
        {
            // The negative x scale mirrors the ship, and its first child gets the same scale.
            transform.localScale = new Vector3(-1, 1, 1);
            transform.GetChild(0).transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.GetChild(0).transform.localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// If the app opens, this application pauses and sets mIsAppLeft within the one-second wait, so
    /// the web link is skipped.
    /// </summary>
    IEnumerator OpenFacebook()
    {
        mIsAppLeft = false;
        Application.OpenURL(facebookAppLink);
        yield return new WaitForSeconds(1);
        if (mIsAppLeft)
        {
            mIsAppLeft = false;
        }
        else
        {
            Application.OpenURL(facebookLink);
        }
    }

    bool mIsAppLeft = false;
    /// <summary>
    /// Any pause callback sets the flag, whether pausing or resuming.
    /// </summary>
    private void OnApplicationPause(bool inIsPause)
    {
        mIsAppLeft = true;
    }
}
