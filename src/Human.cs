/*
 * Base for the player and the NPCs. Start caches the rigidbody, transform and collider that Move
 * and Pounce use. Pounce launches the body in a ballistic arc toward a point and fires the
 * "Pounce" animator trigger.
 */
using UnityEngine;

public abstract class Human : MonoBehaviour
{
    [SerializeField] protected float movementSpeed;
    protected Rigidbody humanRigidBody;
    [SerializeField] protected Transform humanTransform;
    protected Collider humanCollider;

    public virtual void Start()
    {
        humanRigidBody = GetComponent<Rigidbody>();
        humanTransform = GetComponent<Transform>();
        humanCollider = GetComponent<Collider>();
    }

    public abstract void Update();

    public void Move(Vector3 movementVector)
    {
        humanRigidBody.MovePosition(humanTransform.position + movementVector*movementSpeed*Time.deltaTime);
    }

    public virtual void Pounce(Vector3 targetPosition)
    {
        Debug.Log(targetPosition);
        float g = Physics.gravity.magnitude;
        float angle = 20 * Mathf.Deg2Rad;
        Vector3 targetPos = new Vector3(targetPosition.x , 0, targetPosition.z);
        // This clamps the world position itself, so the flattened target stays within 5 units of
        // the world origin.
        targetPos = Vector3.ClampMagnitude(targetPos, 5f);
        Vector3 myPos = new Vector3(humanTransform.position.x, 0, humanTransform.position.z);
        float dist = Vector3.Distance(targetPos, myPos);
        float heightDif = humanTransform.position.y - targetPosition.y;

        // Launch speed for a 20° arc over distance d with drop h. With g 9.81, d 10 and h 0,
        // 490.5/3.64 is about 134.8, its root is 11.6, and dividing by cos 20° gives about 12.4.
        float velocity = (1/Mathf.Cos(angle)) * Mathf.Sqrt(0.5f * g * Mathf.Pow(dist, 2) / ((dist * Mathf.Tan(angle)) + heightDif));

        Vector3 localDirection = new Vector3(0, velocity * Mathf.Sin(angle), velocity * Mathf.Cos(angle));

        // Vector3.Angle is unsigned, so the sign from the x comparison picks which way the forward
        // launch vector turns about the up axis.
        Vector3 lookDirection = Quaternion.AngleAxis(Vector3.Angle(Vector3.forward, (targetPos - myPos)) * (targetPosition.x > transform.position.x ? 1 : -1), Vector3.up) * localDirection;

        // An impulse of mass times velocity changes the body's velocity by exactly the computed
        // launch vector.
        humanRigidBody.AddForce(lookDirection * humanRigidBody.mass, ForceMode.Impulse);

        if(GetComponent<Animator>())
        GetComponent<Animator>().SetTrigger("Pounce");
        else
        {
            GetComponentInChildren<Animator>().SetTrigger("Pounce");
        }
    }

}
