/*
 * Shuffles the cups in a cup-and-ball round. Swap lifts every cup to show where the ball is; a
 * coroutine waits out that reveal, lets the ball's cup carry it, and starts SwapIteration. Each
 * iteration picks a random pair. Update first moves the pair apart along the forward axis over
 * offsetTime, then across into each other's places over swapTime, and then calls SwapIteration
 * again. When the requested count is reached, every cup is made selectable and the ball is left on
 * the table.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CupManager : MonoBehaviour
{
    public static CupManager instance;

    public Cup[] cups;
    public float offsetDistance;
    public float swapTime;

    private float timer;
    /// <summary>
    /// Swap sets this to a quarter of swapTime; with swapTime 0.4, each exchange takes 0.1 s of
    /// offset plus 0.4 s of travel.
    /// </summary>
    private float offsetTime = 0.1f;
    private SwapState currentState;
    private Cup cupA;
    private Cup cupB;
    private Vector3 posA;
    private Vector3 posB;
    private Vector3 posOffA;
    private Vector3 posOffB;

    private int currentSwaps;
    private int swapCounts;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        switch (currentState)
        {
            case SwapState.OFFSET:
                cupA.transform.position = Vector3.Lerp(posA, posOffA, (Time.time - timer) / offsetTime);
                cupB.transform.position = Vector3.Lerp(posB, posOffB, (Time.time - timer) / offsetTime);

                if (Time.time - timer >= offsetTime)
                {
                    cupA.transform.position = posOffA;
                    cupB.transform.position = posOffB;
                    timer = Time.time;

                    currentState = SwapState.SWAP;
                }
                break;

            case SwapState.SWAP:
                cupA.transform.position = Vector3.Lerp(posOffA, posB, (Time.time - timer) / swapTime);
                cupB.transform.position = Vector3.Lerp(posOffB, posA, (Time.time - timer) / swapTime);

                if (Time.time - timer >= swapTime)
                {
                    cupA.transform.position = posB;
                    cupB.transform.position = posA;
                    currentSwaps++;
                    
                    // Starts the next pair from the same frame that finishes this one, so there is
                    // no pause between swaps.
                    SwapIteration();
                }
                break;

            case SwapState.IDLE:
            default:
                break;
        }
    }

    public void Swap(int count)
    {
        currentSwaps = 0;
        swapCounts = count;

        offsetTime = swapTime * 0.25f;

        for (int i = 0; i < cups.Length; i++)
        {
            cups[i].DisableSelection();
            cups[i].ShowCupContent();
        }

        StartCoroutine("ShowWherIsTheBall");
    }

    public void DisableSelect()
    {
        for (int i = 0; i < cups.Length; i++)
        {
            cups[i].DisableSelection();
        }
    }

    IEnumerator ShowWherIsTheBall()
    {
        // Waits for one full rise, hold and fall of the first cup, plus 0.1 s, so the shuffle
        // starts only after the cups are down.
        yield return new WaitForSeconds((cups[0].moveTime * 2) + cups[0].stayTime + 0.1f);

        for (int i = 0; i < cups.Length; i++)
        {
            cups[i].GrabTheBall();
        }

        SwapIteration();
    }

    void SwapIteration()
    {
        // With a count of 0 this ends at once and makes the cups selectable without any swap.
        if (currentSwaps >= swapCounts)
        {
            for (int i = 0; i < cups.Length; i++)
            {
                cups[i].Ready();
                cups[i].DropTheBall();
            }

            currentState = SwapState.IDLE;

            return;
        }

        // With int bounds Random.Range excludes 3, so it returns one of the three pairs; the
        // indexing needs at least three cups.
        switch (Random.Range(0, 3))
        {
            case 0:
                cupA = cups[0];
                cupB = cups[1];
                break;

            case 1:
                cupA = cups[1];
                cupB = cups[2];
                break;

            case 2:
                cupA = cups[0];
                cupB = cups[2];
                break;
        }

        posA = cupA.transform.position;
        // The opposite offsets send the two cups along separate lines so they pass without
        // meeting.
        posOffA = posA + Vector3.forward * offsetDistance;

        posB = cupB.transform.position;
        posOffB = posB - Vector3.forward * offsetDistance;

        timer = Time.time;

        currentState = SwapState.OFFSET;
    }
}


public enum SwapState { IDLE, OFFSET, SWAP }
