/*
 * Names the three behaviour modes an NPC can be in.
 */
using UnityEngine;

public enum NpcState
{
    fleeing, wandering, following
}
