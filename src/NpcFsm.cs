/*
 * Steering for one NPC. SetStates picks fleeing, wandering or following from the distance to the
 * player and the horde flag, and ProcessStates then applies a force to the rigidbody for that
 * state. Fleeing pushes away from the player. Wandering chases a random point ahead that is
 * renewed every second, and steers off obstacles found by a forward ray. Following applies no
 * force here. The vectors each behaviour works with are kept as fields.
 */
using UnityEngine;

public class NpcFsm : MonoBehaviour
{

    public GameObject player;

    [SerializeField] float enemyFleeRadius;

    [SerializeField] NpcState myState;

    Rigidbody rb;
    float collisionRange = 3f;
    RaycastHit rHit;

    #region Wander Variables

    [SerializeField] float timer;
    Vector3 displacement;
    Vector3 circleCenter;
    Vector3 targetPosition;
    Vector3 desiredVelo;
    float distanceFrom;
    Vector3 steering;

    #endregion

    #region Flee Variables
    Vector3 currVelocity;
    Vector3 dVelocity;
    Vector3 fleeSteer;
    Vector3 fleeVelocity;
    #endregion


    #region Seek Variables 
     Vector3 seekCurrVelocity;
     Vector3 seekDVelocity;
     Vector3 seekSteering;
     Vector3 seekVelocity;
    #endregion
    // Start is called before the first frame update
    void Start()
    {
        // Overrides any value set in the inspector.
        enemyFleeRadius = 80;
        player = FindObjectOfType<Player>().gameObject;
        rb = GetComponent<Rigidbody>();

        timer = 0;
    }

    public void SetStates(bool isHorde)
    {
        // The checks run in order, and a later match overwrites an earlier one. Horde members
        // always follow. Any other NPC nearer than 80 flees, and one farther away wanders. At
        // exactly 80 both distance tests pass, and wandering wins.
        if (enemyFleeRadius >= Vector3.Distance(gameObject.transform.position, player.transform.position)  && !isHorde)
        {
            myState = NpcState.fleeing;
        }
        if(isHorde)
        {
            myState = NpcState.following;
        }
        if(enemyFleeRadius <= Vector3.Distance(gameObject.transform.position, player.transform.position)&& !isHorde)
        {
            myState = NpcState.wandering;
        }
    }

    public void ProcessStates()
    {
        switch (myState)
        {
            case NpcState.fleeing:

                Flee(transform.position, player.transform.position, enemyFleeRadius, rb, 150, 150, 150);
                break;
            case NpcState.wandering:
                // Passes an offset of 20, a top speed of 23, a circle radius of 3 and a force of
                // 26.
                WanderNow(rb, 20, transform, 23, 3, 26, rHit);
                break;
            case NpcState.following:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// timer is left as it is, so a fresh target is picked when the running timer next reaches 1.
    /// </summary>
    public void ResetWanderVars()
    {
        displacement = Vector3.zero;
        circleCenter = Vector3.zero;
        targetPosition = Vector3.zero;
        desiredVelo = Vector3.zero;
        steering = Vector3.zero;
    }

    public void WanderNow(Rigidbody rigidbody, float offset, Transform transform, float maxSpeed, float circleRadius, float force, RaycastHit rHit)
    {
        timer += Time.deltaTime;

        if (timer >= 1)
        {
            // Once per second, the circle centre is placed 20 units ahead along the current
            // velocity, or at the body when it is still. The target is then the centre plus a
            // random horizontal direction scaled to the circle radius. Random.Range with ints
            // gives -100 to 99, and if both values are 0 the target is the centre itself.
            circleCenter = rigidbody.velocity.normalized * offset + rigidbody.transform.position;
            circleCenter.y = transform.position.y;
            displacement = circleCenter + new Vector3(UnityEngine.Random.Range(-100, 100), 0, UnityEngine.Random.Range(-100, 100)).normalized * circleRadius;
            timer = 0;
        }


        targetPosition = new Vector3(displacement.x, rigidbody.transform.position.y, displacement.z);
        distanceFrom = (targetPosition - transform.position).magnitude;
        desiredVelo = (targetPosition - transform.position).normalized * maxSpeed;
        steering = desiredVelo - rigidbody.velocity;

        // Only the horizontal part of the steering is applied.
        rigidbody.AddForce(new Vector3(steering.x, 0, steering.z) * force);
        // The ray starts half a unit up and one unit ahead of the body, and it reaches
        // collisionRange (3) units.
        Ray ray = new Ray(transform.position + Vector3.up * 0.5f + transform.forward, transform.forward);
        Debug.DrawRay(ray.origin, transform.forward * collisionRange, Color.yellow);
        // rHit is a copy passed in as a parameter, so the hit stays local to this call. On a hit,
        // the velocity mirrored about the surface normal is added as a force.
        if (Physics.Raycast(ray, out rHit, collisionRange))
        {
            Vector3 reflectVector = Vector3.Reflect(rigidbody.velocity, rHit.normal);

            Debug.DrawRay(rHit.point, reflectVector, Color.green);

            rigidbody.AddForce(reflectVector * force);
        }
        // Caps the speed at maxSpeed after both forces. The body then turns 20% of the way toward
        // its horizontal heading each frame.
        if (rigidbody.velocity.magnitude >= maxSpeed)
        {
            rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
        }

        Vector3 yRotation = rigidbody.velocity;
        yRotation.y = 0;

        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(yRotation), 0.2f);
    }

    public void Flee(Vector3 myPosition, Vector3 playerPos, float radius, Rigidbody rb, float maxVelocity, float maxForce, float maxSpeed)
    {
        currVelocity = rb.velocity;

        // A worked case with mass 1, a still body, the player at the origin and the NPC at
        // (10,0,0). The desired velocity is (150,0,0), the steering is the same after the 150
        // clamp, and their sum (300,0,0) is clamped back to 150 as the force. Normalize gives zero
        // when the two positions coincide.
        dVelocity = Vector3.Normalize(myPosition - playerPos) * maxVelocity;

        fleeSteer = dVelocity - currVelocity;
        fleeSteer = Vector3.ClampMagnitude(fleeSteer, maxForce);

        fleeSteer /= rb.mass;

        fleeVelocity = Vector3.ClampMagnitude(dVelocity + fleeSteer, maxSpeed);
        rb.AddForce(fleeVelocity);
    }

    public void Seek(Vector3 myPosition, Vector3 playerPos, float radius, Rigidbody rb, float maxVelocity, float maxForce, float maxSpeed)
    {

        seekCurrVelocity = rb.velocity;
        seekDVelocity = Vector3.Normalize(playerPos - myPosition) * maxVelocity;

        seekSteering = seekDVelocity - seekCurrVelocity;
        seekSteering = Vector3.ClampMagnitude(seekSteering, maxForce);
        seekSteering /= rb.mass;

        seekVelocity = Vector3.ClampMagnitude(seekDVelocity + seekSteering, maxSpeed);
        rb.AddForce(seekVelocity);

    }
}
