using System.Collections.Generic;
using UnityEngine;

public class Player : Human
{
    [HideInInspector] public List<Human> horde;
    HumanInput myInput;
    GameManager gameManager;
    float sphereRadius;
    [SerializeField] bool isGrounded;


    public override void Start()
    {
        base.Start();
        horde = new List<Human>();
        myInput = GetComponent<HumanInput>();
        gameManager = FindObjectOfType<GameManager>();
        myInput.pounceEvent += PounceHandler;
        sphereRadius = 15;
        isGrounded = false;
    }

    public override void Update()
    {
        // IsNotGrounded returns true when the downward ray hits, so isGrounded is true on the
        // ground, and the recruiting below runs only while airborne.
        isGrounded = IsNotGrounded();
        if (!isGrounded)
        {
            // The same sphere that OnDrawGizmos draws.
            Collider[] overlaps = Physics.OverlapSphere(new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), sphereRadius);

            foreach (Collider c in overlaps)
            {
                if (c.tag != "Player")
                {
                    Npc temp = c.GetComponent<Npc>();
                    // The flag makes each Npc count toward TotalPeopleHugged only once.
                    if (temp != null && !temp.inHordList)
                    {
                        temp.inHordList = true;
                        temp.WanderReset();
                        temp.StartCoroutine(temp.LerpColour());
                        gameManager.TotalPeopleHugged++;
                        horde.Add(temp);
                    }
                }
            }
        }
        
    }

    public override void Pounce(Vector3 targetPosition)
    {
        // Pounces only from the ground; every horde member then pounces at the same point.
        if (isGrounded)
        {
            base.Pounce(targetPosition);
            for (int i = 0; i < horde.Count; i++)
            {
                horde[i].Pounce(targetPosition);
            }
            
        }
    }



    void PounceHandler(Vector3 pos)
    {
        Debug.Log("boo");
        Pounce(pos);
    }

    bool IsNotGrounded()
    {
        float dist = humanCollider.bounds.extents.y;
        Debug.Log(dist);
        // The ray from the centre reaches half the collider height plus 2 units.
        return Physics.Raycast(transform.position, -Vector3.up, dist+2);
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), sphereRadius);
    }

}
