/*
 * A trigger bomb. The first object tagged Runner to enter it plays particles and a sound. Every
 * collider in range that has a NavMeshAgent then loses the agent, is thrown by physics and is
 * counted as dead two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    [SerializeField] private bool Active = true;
    public ParticleSystem bombexpo;
    public GameObject bombshell;
    public int radius;
    public Collider bombCollider;
    public SoundManager soundManager;


    private void OnTriggerEnter(Collider col)
    {
        // Active is cleared on the first match, so the blast runs only once.
        if (Active && col.tag == "Runner")
        {
            Active = false;
            Destroy(bombCollider);

            bombexpo.Play();
            soundManager.PlayThis("BombDrop");

            Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
            foreach (Collider hit in colliders)
            {
                if (hit.GetComponent<UnityEngine.AI.NavMeshAgent>() != null)
                {
                    Destroy(hit.GetComponent<UnityEngine.AI.NavMeshAgent>());
                    Rigidbody r = hit.GetComponent<Rigidbody>();
                    // A retagged body no longer matches the Runner check above.
                    hit.tag = "BackGround";


                    // With the agent destroyed and kinematic off, physics takes over the motion.
                    r.isKinematic = false;
                    r.velocity = RandomVector(14, 16);
                    r.collisionDetectionMode = CollisionDetectionMode.Continuous;
                    StartCoroutine(CountDeath(r));
                    hit.GetComponent<Animator>().SetBool("Die",true);
                }
            }
            StartCoroutine(WaitAndDestroy());
        }
    }
    private Vector3 RandomVector(float min,float max)
    {

        // With 14 and 16, each axis falls between -14 and 16, and Y is then shifted to between -28
        // and 2.
        float X = Random.Range(-min, max);

        float Y = Random.Range(-min, max);

        float Z = Random.Range(-min, max);

        return new Vector3(X, Y - 14, Z);
    }

    private IEnumerator WaitAndDestroy()
    {
        yield return new WaitForSeconds(0.4f);
        Destroy(bombshell);
    }
    private IEnumerator CountDeath(Rigidbody rb)
    {
        yield return new WaitForSeconds(2);
        // Only vertical movement remains once the death is counted.
        rb.constraints = RigidbodyConstraints.FreezePositionX|RigidbodyConstraints.FreezePositionZ;
        GameManagerrs.GetManager.RunnerDied++;
        Destroy(gameObject);
    }
}
