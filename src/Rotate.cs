/*
 * Spins the object about its local Z axis at speed degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed = 10;

	void Update ()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * speed, Space.Self);
	}
}
