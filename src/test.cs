/*
 * Every half second restarts a coroutine that warps a NavMeshAgent to the player, requests a path
 * to the finish transform and, once it is computed, copies the path corners for gizmo drawing.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class test : MonoBehaviour
{
    public NavMeshAgent agent;
    public GameObject player;
    public Transform finishPosition;
    public List<Vector3> path = new List<Vector3>();
    Coroutine calculate;
    void Start()
    {
        StartCoroutine(Run());
    }


    IEnumerator Run()
    {
        while(true)
        {
            // A previous request still waiting on its path is stopped, so only one runs at a time.
            if(calculate != null)
            {
                StopCoroutine(calculate);
            }
            calculate = StartCoroutine(Calculate());
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator Calculate()
    {
        agent.Warp(player.transform.position);
        if(agent.SetDestination(finishPosition.position))
        {
            yield return new WaitUntil(() => !agent.pathPending && agent.hasPath);
            path.Clear();
            path = agent.path.corners.ToList();
        }
    }

    void OnDrawGizmos()
    {
        // Fewer than two corners draw nothing; the last corner gets a line but no sphere.
        for (int i = 0; i < path.Count - 1; i++)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(path[i], 0.5f);
            Gizmos.color = Color.black;
            Gizmos.DrawLine(path[i], path[i+1]);
        }
    }
}
