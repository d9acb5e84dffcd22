/*
 * An NPC that hands its movement to NpcFsm each frame, telling it whether the NPC has joined the
 * player's horde. When it pounces, it also recruits nearby free NPCs. Each one is marked, has its
 * wander state cleared, starts turning red, raises the hug count and joins the player's horde.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Npc : Human
{
    [SerializeField] SkinnedMeshRenderer rends;
    [SerializeField] Material[] materialsArr;
    NpcFsm myFsm;
   public bool inHordList;
    IEnumerator coroutine;
    [SerializeField] Material rendMat;
    Player myPlayer;


    public override void Start()
    {
        myPlayer = FindObjectOfType<Player>();

        base.Start();

        rends = GetComponentInChildren<SkinnedMeshRenderer>();
        materialsArr = rends.materials;
        myFsm = GetComponent<NpcFsm>();
    }

    public override void Update()
    {

        myFsm.SetStates(inHordList);
        myFsm.ProcessStates();
    }

    public override void Pounce(Vector3 targetPosition)
    {
        base.Pounce(targetPosition);

        // Recruits every unrecruited Npc within 15 units of a point 10 above.
        Collider[] overlaps = Physics.OverlapSphere(new Vector3(transform.position.x, transform.position.y + 10, transform.position.z), 15);

        foreach (Collider c in overlaps)
        {
            if (c.tag != "Player")
            {
                Npc npc = c.GetComponent<Npc>();
                // inHordList keeps an NPC from being counted or added twice. Player.Pounce reads
                // horde.Count on each pass of its loop, so NPCs added here during that loop also
                // pounce in the same call.
                if (npc != null && !npc.inHordList)
                {
                    npc.inHordList = true;
                    npc.WanderReset();
                    npc.StartCoroutine(npc.LerpColour());
                    FindObjectOfType<GameManager>().TotalPeopleHugged++;
                    myPlayer.horde.Add(npc);
                }
            }
        }
    }

    public void WanderReset()
    {
        myFsm.ResetWanderVars();
    }

    public IEnumerator LerpColour()
    {
        Debug.Log("Change Colour");
        float percentage = 0.0f;

        while (percentage < 1.0f)
        {
            percentage += 0.01f;
            materialsArr[0].color = Color.Lerp(materialsArr[0].color, Color.red, percentage);
            // Each step writes the cached array back to the renderer. About 100 steps at 0.1 s
            // each take roughly 10 seconds.
            rends.materials = materialsArr;
            yield return new WaitForSeconds(.1f);
        }
        yield return null;
    }
}
