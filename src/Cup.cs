/*
 * Drives one cup in a cup-and-ball round. When a cup is selected or revealed it rises by
 * upDistance, holds for stayTime, then sinks back, with the timing run from Update. The ball is a
 * separate object that is parented to its cup only while being carried, so lifting the cup leaves
 * the ball visible where it sits. SelectCup reports a right or wrong pick to GameManager, while
 * CupManager calls ShowCupContent, GrabTheBall, DropTheBall and Ready around its shuffles.
 */
using UnityEngine;

public class Cup : MonoBehaviour
{
    public float moveTime = 0.5f;
    public float stayTime = 2f;
    public float upDistance = 1f;
    /// <summary>
    /// Starts asleep; only Ready makes the cup selectable by moving it to IDLE.
    /// </summary>
    public BottleState state = BottleState.SLEEP;
    public bool hasTheBall;

    private float timer;
    private Vector3 startPos;
    private Vector3 endPos;
    private Transform ball;
    private Collider col;
    private SelectableObject selector;

    void Start()
    {
        col = GetComponent<Collider>();
        // The collider stays off until Ready, so the cup can't be picked during reveals and
        // shuffles.
        col.enabled = false;

        selector = GetComponent<SelectableObject>();

        if (hasTheBall)
        {
            // Expects the ball to be the cup's first child; unparenting it leaves it on the table
            // when the cup lifts.
            ball = transform.GetChild(0);
            ball.SetParent(null);
        }
    }

    void Update()
    {
        switch (state)
        {
            case BottleState.MOVE_UP:
                // Lerp clamps its fraction to 0..1; with moveTime 0.5, the cup is halfway up 0.25
                // s after timer was set.
                transform.position = Vector3.Lerp(startPos, endPos, (Time.time - timer) / moveTime);

                if (Time.time - timer >= moveTime)
                {
                    transform.position = endPos;
                    timer = Time.time;
                    state = BottleState.STAY;
                }
                break;

            case BottleState.STAY:
                if (Time.time - timer >= stayTime)
                {
                    timer = Time.time;
                    selector.ResetColorAndScale();
                    state = BottleState.MOVE_DOWN;
                }
                break;

            case BottleState.MOVE_DOWN:
                transform.position = Vector3.Lerp(endPos, startPos, (Time.time - timer) / moveTime);

                if (Time.time - timer >= moveTime)
                {
                    transform.position = startPos;
                    timer = Time.time;
                    // The cup ends in SLEEP, not IDLE, so after a reveal it stays unselectable
                    // until Ready is called.
                    state = BottleState.SLEEP;
                }
                break;

            case BottleState.IDLE:
            case BottleState.SLEEP:
            default:
                break;
        }
    }

    public void SelectCup()
    {
        // Ignores picks unless the cup is idle, and switches off every cup's selection so a second
        // pick can't follow the first.
        if (state != BottleState.IDLE) return;

        CupManager.instance.DisableSelect();

        if (hasTheBall)
        {
            GameManager.instance.IncrementDifficulty();
        }
        else
        {
            GameManager.instance.GameOver();
        }

        startPos = transform.position;
        endPos = transform.position + Vector3.up * upDistance;
        timer = Time.time;

        state = BottleState.MOVE_UP;
    }

    /// <summary>
    /// Same lift as SelectCup, but with no state check and no effect on the score.
    /// </summary>
    public void ShowCupContent()
    {
        startPos = transform.position;
        endPos = transform.position + Vector3.up * upDistance;
        timer = Time.time;

        state = BottleState.MOVE_UP;
    }

    public void GrabTheBall()
    {
        if (hasTheBall)
        {
            // While it is parented, the ball moves with this cup through the swaps.
            ball.SetParent(transform);
        }
    }

    public void DropTheBall()
    {
        if (hasTheBall)
        {
            ball.SetParent(null);
        }
    }

    public void Ready()
    {
        col.enabled = true;
        state = BottleState.IDLE;
    }

    public void DisableSelection()
    {
        col.enabled = false;
    }
}


public enum BottleState
{
    IDLE, MOVE_UP, STAY, MOVE_DOWN, SLEEP
}
