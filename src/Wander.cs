/*
 * Holds tuning values and steering vectors for wandering, and in Start caches the object's
 * Rigidbody.
 */
using UnityEngine;

public class Wander : MonoBehaviour
{
    public float offset;
    public float force;
    public float circleRadius;

    public float maxSpeed;
    float distanceFrom;

    Rigidbody rigidbody;
    Vector3 circleCenter;
    Vector3 displacement;

    Vector3 desiredVelo;
    Vector3 steering;
    Vector3 targetPosition;

    void Start()
    {
        // Null if the object has no Rigidbody attached.
        rigidbody = GetComponent<Rigidbody>();

    }
}
