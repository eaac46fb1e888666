/*
 * Swings a hammer held by the camera at whatever the camera faces. A click casts a ray along the
 * camera's forward axis, and Hit detaches the hammer and eases it toward the hit point. The first
 * collision scores a hit on a Mole-tagged object or an error on anything else. Back then reparents
 * the hammer to the camera and eases it home; a swing that meets nothing within watchDogTimer also
 * counts as an error.
 */
using UnityEngine;

public class Hammer : MonoBehaviour
{
    public static Hammer instance;

    public bool enableHammer;
    public float damp = 5f;
    public float rangeDistance = 5f;
    public float watchDogTimer = 0.25f;

    private Vector3 localStartPosition;
    private Quaternion localStartRotation;
    private Quaternion targetRot;
    private Vector3 target;
    private Transform cam;

    private bool hitMove;
    private bool backMove;

    private float timer;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        localStartPosition = transform.localPosition;
        localStartRotation = transform.localRotation;

        // The camera is the hammer's parent; it is stored because Hit detaches the hammer.
        cam = transform.parent;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Mole"))
        {
            GameManager.instance.IncrementDifficulty();

            collision.transform.GetComponent<Mole>().Punched();
        }
        else
        {
            GameManager.instance.BadPoint();
        }

        Back();
    }

    void Update()
    {
        // A new swing starts only while neither move is running and the game has enabled the
        // hammer.
        if (Input.GetMouseButtonDown(0) && !hitMove && !backMove && enableHammer)
        {
            RaycastHit hit;
            Ray ray = new Ray(cam.position, cam.forward);

            if (Physics.Raycast(ray, out hit, rangeDistance))
            {
                Debug.DrawLine(ray.origin, hit.point, Color.cyan, 5);
                Debug.DrawLine(hit.point, hit.point + hit.normal, Color.magenta, 5);

                Hit(hit.point);
            }
        }

        if (hitMove)
        {
            // Interpolating from the current position by deltaTime times damp covers a fixed share
            // of the remaining gap each frame; at 60 fps with damp 5 that is about 8 percent.
            transform.position = Vector3.Slerp(transform.position, target, Time.deltaTime * damp);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * damp);


            // A swing that hits nothing within watchDogTimer (0.25 s by default) counts as an
            // error.
            if (Time.time - timer >= watchDogTimer)
            {
                GameManager.instance.BadPoint();
                Back();
            }
        }

        if (backMove)
        {
            transform.localPosition = Vector3.Slerp(transform.localPosition, localStartPosition, Time.deltaTime * damp);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, localStartRotation, Time.deltaTime * damp);

            // Back sets target to localStartPosition, so this measures the distance to the rest
            // position.
            if (Vector3.Distance(transform.localPosition, target) <= 0.05f)
            {
                backMove = false;
            }
        }
    }

    public void Hit(Vector3 point)
    {
        target = point;
        targetRot = Quaternion.LookRotation(point - transform.position);
        // LookRotation aims the forward axis at the point; the extra 90 degrees about X tilts the
        // hammer from that direction.
        targetRot *= Quaternion.AngleAxis(90f, Vector3.right);

        cam = transform.parent;

        // The hammer is detached so the swing moves in world space, independent of the camera.
        transform.SetParent(null);

        hitMove = true;
        backMove = false;
        timer = Time.time;
    }

    public void Back()
    {
        transform.SetParent(cam);
        target = localStartPosition;

        hitMove = false;
        backMove = true;
    }
}
