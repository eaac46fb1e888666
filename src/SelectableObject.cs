using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Highlighted while the camera's gaze rests on its collider, and selected by the trigger or by
/// holding the gaze, as its type says.
/// </summary>
public class SelectableObject : MonoBehaviour
{
    public SelectableType type;
    public float selectTime = 1f;
    public Color highlightColor = Color.yellow;
    public float highlightScale = 1.2f;
    public UnityEvent onSelect = new UnityEvent();

    private Collider col;
    private Renderer rend;
    private Color startColor;
    private Vector3 startScale;
    private bool gazed;
    private bool selected;
    private float timer;

    void Start()
    {
        col = GetComponent<Collider>();
        rend = GetComponent<Renderer>();
        startColor = rend.material.color;
        startScale = transform.localScale;
    }

    void Update()
    {
        Transform cam = Camera.main.transform;
        RaycastHit hit;
        bool hitNow = Physics.Raycast(new Ray(cam.position, cam.forward), out hit, float.PositiveInfinity) && hit.collider == col;

        if (hitNow && !gazed)
        {
            gazed = true;
            selected = false;
            timer = Time.time;
            rend.material.color = highlightColor;
            transform.localScale = startScale * highlightScale;
        }
        else if (!hitNow && gazed)
        {
            gazed = false;

            // A selection keeps its highlight until ResetColorAndScale, so a picked cup stays marked.
            if (!selected)
            {
                ResetColorAndScale();
            }
        }

        // Each trigger press is a selection; holding the gaze selects once until the gaze enters again.
        bool tapped = type == SelectableType.TAP_INTERACTABLE && Input.GetMouseButtonDown(0);
        bool timed = type == SelectableType.TIME_INTERACTABLE && !selected && Time.time - timer >= selectTime;

        if (gazed && (tapped || timed))
        {
            selected = true;
            onSelect.Invoke();
        }
    }

    public void ResetColorAndScale()
    {
        rend.material.color = startColor;
        transform.localScale = startScale;
    }
}
