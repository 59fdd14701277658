/*
 * Moves one group of enemy agents toward the player: StartGame gathers the first numberof children
 * and their NavMeshAgents and sends each to a random child of Playerpos. Two seconds later Update
 * starts checking arrival; an agent within 0.2 of its target plays Punch, then FindNewTargets
 * waits two seconds, sets Run and sends every agent to a new random target, repeating the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class Runners : MonoBehaviour
{
    public GameObject[] Runner;
    public int numberof;
    bool Complete = false;
    bool Finding = false;

    public Transform Playerpos;

    public NavMeshAgent[] navmeshes;


    public void StartGame()
    {
        // Runner and navmeshes are filled from the first numberof children, so both arrays and the
        // child count must be at least numberof.
        for (int i = 0; i < numberof; i++)
        {
            Runner[i] = transform.GetChild(i).gameObject;
        }

        for (int i = 0; i < numberof; i++)
        {
            navmeshes[i] = Runner[i].GetComponent<NavMeshAgent>();
        }
        for (int i = 0; i < numberof; i++)
        {
            navmeshes[i].Warp(Runner[i].transform.position);
            navmeshes[i].ResetPath();
            // Random.Range(0, 3) gives 0, 1 or 2, so Playerpos needs at least three children.
            navmeshes[i].SetDestination(Playerpos.transform.GetChild(Random.Range(0, 3)).position);
        }    
        StartCoroutine(WaitToCheckArrival());
    }


    private void Update()
    {
        if (Complete)
        {
            for (int i = 0; i < navmeshes.Length; i++)
            {
                if (navmeshes[i] != null)
                {
                    float remaining = navmeshes[i].remainingDistance;
                    // remainingDistance is infinite while the path is unknown, so that case and
                    // incomplete paths are excluded before the distance test.
                    if (remaining != Mathf.Infinity && navmeshes[i].pathStatus == NavMeshPathStatus.PathComplete && remaining < 0.2f)
                    {
                        Runner[i].GetComponent<Animator>().SetBool("Punch" , true);
                        // Finding keeps one search running while the agents stay within range.
                        if (!Finding)
                        {
                            Finding = true;
                            StartCoroutine(FindNewTargets());
                        }
                    }

                }

            }
        }
    }


    IEnumerator WaitToCheckArrival()
    {
        yield return new WaitForSeconds(2f);
        Complete = true;
    }

    IEnumerator FindNewTargets()
    {
        yield return new WaitForSeconds(2f);
        // Arrival checks stop until WaitToCheckArrival sets Complete again.
        Complete = false;
        Finding = false;
        for (int i = 0; i < navmeshes.Length; i++)
        {
            if (navmeshes[i] != null)
            {
                Runner[i].GetComponent<Animator>().SetBool("Run", true);
                // Warp returns false when the agent can't be placed on the nav mesh; that agent
                // keeps its old path.
                if(navmeshes[i].Warp(Runner[i].transform.position))
                {
                    navmeshes[i].ResetPath();
                navmeshes[i].SetDestination(Playerpos.transform.GetChild(Random.Range(0,3)).position);
                }
                
            }

        }
        StartCoroutine(WaitToCheckArrival());
    }
}
