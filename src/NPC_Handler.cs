/*
 * Keeps the scene's navigation agents behind a static instance. StopAllNPCs halts every listed
 * agent, and does nothing when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class NPC_Handler : MonoBehaviour
{
    public static NPC_Handler instance;

    public List<NavMeshAgent> npcs = new List<NavMeshAgent>();

    private void Awake()
    {
        instance = this;
    }

    public void StopAllNPCs()
    {
        foreach (NavMeshAgent npc in npcs)
        {
            npc.isStopped = true;
        }
    }
}
