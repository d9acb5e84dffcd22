/*
 * The player character. Start links its Pounce to the input script's pounce event, and Update
 * checks for ground below each frame. Pounce launches the player and then every horde member
 * toward the clicked point. While the player is airborne, NPCs inside a sphere above it are
 * recruited the same way Npc.Pounce recruits them.
 */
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
        // The recruiting below runs only while airborne.
        isGrounded = IsGrounded();
        if (!isGrounded)
        {
            // The sphere has radius 15 and is centred 10 above the player; OnDrawGizmos draws the
            // same sphere.
            Collider[] overlaps = Physics.OverlapSphere(new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), sphereRadius);

            foreach (Collider c in overlaps)
            {
                if (c.tag != "Player")
                {
                    Npc npc = c.GetComponent<Npc>();
                    if (npc != null && !npc.inHordList)
                    {
                        npc.inHordList = true;
                        npc.WanderReset();
                        npc.StartCoroutine(npc.LerpColour());
                        gameManager.TotalPeopleHugged++;
                        horde.Add(npc);
                    }
                }
            }
        }
        
    }

    public override void Pounce(Vector3 targetPosition)
    {
        // isGrounded holds the value Update stored this frame or the last one, so a pounce made in
        // mid-air is ignored.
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

    bool IsGrounded()
    {
        float dist = humanCollider.bounds.extents.y;
        Debug.Log(dist);
        // Casts down from the centre for half the collider's height plus 2 units.
        return Physics.Raycast(transform.position, -Vector3.up, dist+2);
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), sphereRadius);
    }

}
