using UnityEngine;

public class FleeNFear : MonoBehaviour
{
    public GameObject targetOb;
    public GameObject playerOb;

    public Vector3 dVelocity;
    public Vector3 steering;
    public Vector3 currVelocity;
    public Vector3 velocity;
    public Vector3 position;

    public float fleeDesiredVelocity;
    public float seekDesiredVelocity;
    public float maxSpeed;
    public float maxForce;
    public float maxVelocity;
    float mass;
    public float radius;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerPos = playerOb.transform.position;
        Vector3 myPosition = targetOb.transform.position;

        // Acts only within radius of the player; outside it no force is added.
        if (Vector3.Distance(playerPos, myPosition) <= radius)
        {
            currVelocity = targetOb.GetComponent<Rigidbody>().velocity;

            // Points from the player toward this object; Normalize gives zero when the two
            // positions coincide.
            dVelocity = Vector3.Normalize(myPosition - playerPos) * maxVelocity;

            steering = dVelocity - currVelocity;
            // Steering is capped before dividing by mass, so a heavier body turns more slowly.
            steering = Vector3.ClampMagnitude(steering, maxForce);

            steering /= targetOb.GetComponent<Rigidbody>().mass;

            // Desired velocity plus steering, capped at maxSpeed, is added as a continuous force
            // each frame.
            velocity = Vector3.ClampMagnitude(dVelocity + steering, maxSpeed);
            Debug.Log(velocity);
            targetOb.GetComponent<Rigidbody>().AddForce(velocity);
        }
    }

    /// <summary>
    /// Stateless form of Update: the desired velocity points from playerPos toward myPosition.
    /// </summary>
    public static void Flee(Vector3 myPosition, Vector3 playerPos, float radius, Rigidbody rb, float maxVelocity, float maxForce, float maxSpeed)
    {
        if (Vector3.Distance(myPosition, playerPos) <= radius)
        {
            Vector3 currVelocity = rb.velocity;

            Vector3 desiredVelo = Vector3.Normalize(myPosition - playerPos) * maxVelocity;

            Vector3 steering = desiredVelo - currVelocity;
            steering = Vector3.ClampMagnitude(steering, maxForce);

            steering /= rb.mass;

            Vector3 velocity = Vector3.ClampMagnitude(desiredVelo + steering, maxSpeed);
            Debug.Log(velocity);
            rb.AddForce(velocity);
        }
    }

    /// <summary>
    /// Same as Flee with the direction reversed: the push is toward playerPos.
    /// </summary>
    public static void Seek(Vector3 myPosition, Vector3 playerPos, float radius, Rigidbody rb, float maxVelocity, float maxForce, float maxSpeed)
    {
        if (Vector3.Distance(myPosition, playerPos) <= radius)
        {
            Vector3 currVelocity = rb.velocity;

            Vector3 desiredVelo = Vector3.Normalize(playerPos - myPosition) * maxVelocity;

            Vector3 steering = desiredVelo - currVelocity;
            steering = Vector3.ClampMagnitude(steering, maxForce);

            steering /= rb.mass;

            Vector3 velocity = Vector3.ClampMagnitude(desiredVelo + steering, maxSpeed);
            rb.AddForce(velocity);
        }
    }
}
