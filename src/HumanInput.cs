/*
 * Turns mouse and keyboard input into player actions each frame. A left click raycasts from the
 * camera and raises pounceEvent with the hit point, and Player subscribes to this event. The body
 * turns to face the mouse. WASD or arrow input becomes an impulse, and it also drives the run
 * animation and the dust particles.
 */
using UnityEngine;

public class HumanInput : MonoBehaviour
{
    public Animator animator;
    [SerializeField] ParticleSystem particle;
    

    bool isRunning;

    public delegate void PounceDelegate(Vector3 pos);
    public event PounceDelegate pounceEvent;
    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<Animator>())
        {
            animator = GetComponent<Animator>();
        }
        else
        {
            animator = GetComponentInChildren<Animator>();
        }

        particle = GetComponentInChildren<ParticleSystem>();

        isRunning = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ProcessMouse();
        }
        Rotate();
        Movement(MovementInput());
    }
    
    void ProcessMouse()
    {
        
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit))
        {
            Debug.Log(hit.point);
            this.pounceEvent(hit.point);
            animator.SetTrigger("Pounce");
        }
    }

    void Rotate()
    {
        // Both points are in viewport units, which run from 0 to 1 across the screen.
        Vector2 playerPos = Camera.main.WorldToViewportPoint(transform.position);
        Vector2 mousePos = Camera.main.ScreenToViewportPoint(Input.mousePosition);

        float angle = AngleBetweenTwoPoints(playerPos, mousePos);

        GetComponent<Rigidbody>().rotation = Quaternion.Euler(new Vector3(0, angle, 0));
    }
    float AngleBetweenTwoPoints(Vector2 a, Vector2 b)
    {
        // The x difference is reversed, so the mouse straight left of the player gives 0°,
        // straight above gives 90°, and straight right gives 180°.
        return Mathf.Atan2(b.y - a.y, a.x - b.x) * Mathf.Rad2Deg;
    }

    Vector3 MovementInput()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");
        Vector3 movementVector = new Vector3(horizontal, 0.0f, vertical);
        // Normalizing keeps diagonal moves as fast as straight ones: (1,0,1) becomes about
        // (0.71,0,0.71).
        movementVector = movementVector.normalized;

        if (movementVector.magnitude != 0)
        {
            animator.SetBool("IsRun", true);
            // isRunning keeps the particles from restarting every frame while running.
            if (!isRunning)
                particle.Play();
            isRunning = true;
        }
        else
        {
            animator.SetBool("IsRun", false);
            isRunning = false;
            particle.Stop();
        }
            

        return movementVector;
    }

    void Movement(Vector3 movementVector)
    {
        // After this scaling a unit input has length 0.3, so the clamp to 1 leaves keyboard input
        // unchanged. A diagonal gives an impulse of about (0.21,0,0.21) per frame.
        movementVector.x = movementVector.x * 0.3f;
        movementVector.z = movementVector.z * 0.3f;
        movementVector.y = 0;

        movementVector = Vector3.ClampMagnitude(movementVector, 1f);
        GetComponent<Rigidbody>().AddForce(movementVector, ForceMode.Impulse);
    }
}
