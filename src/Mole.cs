/*
 * Moves one mole through a timed cycle: it waits a random idle time, rises over movingTime, stays
 * up for a time drawn from GameManager's current bounds, and sinks again. Play starts the cycle.
 * Stop lets it run down to SLEEP, and the start flag decides at each transition whether the loop
 * goes on. Punched, called by the hammer, shows a dizzy effect, turns off the collider and forces
 * the mole down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mole : MonoBehaviour
{
    public MoleState currentState = MoleState.IDLE;
    public float movingTime = 0.5f;
    public float minIdleTime = 1f;
    public float maxIdleTime = 10f;
    /// <summary>
    /// World-space distance the mole rises above its starting position.
    /// </summary>
    public float moveDistance = 90f;
    public GameObject dizzy;

    private float idleTime;
    private float stayTime;
    private float timer;
    private bool start;
    private Vector3 hide;
    private Vector3 show;
    private Collider col;

    void Start()
    {
        col = GetComponent<Collider>();

        // Both positions are taken in Start, so the mole must be at its hidden spot when the scene
        // begins.
        hide = transform.position;
        show = hide + Vector3.up * moveDistance;
    }


    void Update()
    {
        switch (currentState)
        {
            case MoleState.IDLE:
                // While start is false, a mole in IDLE never rises.
                if (start && Time.time - timer >= idleTime)
                {
                    timer = Time.time;
                    currentState = MoleState.MOVING_IN;
                }
                break;

            case MoleState.MOVING_IN:
                transform.position = Vector3.Lerp(hide, show, (Time.time - timer) / movingTime);

                if (Time.time - timer >= movingTime)
                {
                    transform.position = show;
                    // Float Random.Range can return either bound; the floor below also covers
                    // bounds set under minMoleTimeLimit.
                    stayTime = Random.Range(GameManager.instance.minMoleStayTime, GameManager.instance.maxMoleStayTime);

                    if (stayTime < GameManager.instance.minMoleTimeLimit)
                    {
                        stayTime = GameManager.instance.minMoleTimeLimit;
                    }

                    timer = Time.time;

                    // With start false, the mole goes straight back down instead of staying up.
                    if (start)
                    {
                        currentState = MoleState.ACTIVE;
                    }
                    else
                    {
                        currentState = MoleState.MOVING_OUT;
                    }
                }
                break;

            case MoleState.MOVING_OUT:
                transform.position = Vector3.Lerp(show, hide, (Time.time - timer) / movingTime);

                if (Time.time - timer >= movingTime)
                {
                    transform.position = hide;
                    timer = Time.time;

                    if (start)
                    {
                        // A new idle time is drawn each cycle, 1 to 10 s with the defaults, so the
                        // moles rise out of step.
                        idleTime = Random.Range(minIdleTime, maxIdleTime);
                        currentState = MoleState.IDLE;
                    }
                    else
                    {
                        currentState = MoleState.SLEEP;
                    }
                }
                break;

            case MoleState.ACTIVE:
                if (Time.time - timer >= stayTime)
                {
                    timer = Time.time;
                    currentState = MoleState.MOVING_OUT;
                }
                break;

            case MoleState.SLEEP:
            default:
                break;
        }
    }

    public void Play()
    {
        start = true;
        idleTime = Random.Range(minIdleTime, maxIdleTime);
        timer = Time.time;
        currentState = MoleState.IDLE;
    }

    public void Stop()
    {
        start = false;
        // A mole that is up or moving is left to finish; with start false it then goes down and
        // sleeps. A hidden one sleeps where it is.
        if (currentState == MoleState.IDLE)
        {
            currentState = MoleState.SLEEP;
        }
    }

    /// <summary>
    /// Draws the travel path in the editor as a yellow line.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.up * moveDistance);
    }

    public void Punched()
    {
        StartCoroutine("Dizzy");
    }

    IEnumerator Dizzy()
    {
        timer = Time.time;

        dizzy.SetActive(true);

        // With the collider off, the mole can't be hit a second time while it falls.
        col.enabled = false;

        yield return new WaitForSeconds(0.5f);

        timer = Time.time;
        // Forces the descent from whatever state the mole is in; the lerp starts at show, so the
        // fall begins at the raised position.
        currentState = MoleState.MOVING_OUT;

        yield return new WaitForSeconds(movingTime);
        // The collider comes back after the fall has had time to finish.
        col.enabled = true;

        dizzy.SetActive(false);
    }
}


public enum MoleState
{
    SLEEP, IDLE, MOVING_IN, ACTIVE, MOVING_OUT
}
