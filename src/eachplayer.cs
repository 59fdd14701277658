/*
 * Plays a death animation when a Hand-tagged collider enters, decrements the manager's remaining
 * count, then removes its own collider so this happens once.
 */
using UnityEngine;

public class eachplayer:MonoBehaviour
{
    Animator animator;
    Collider collider;
    void Start()
    {
        animator=GetComponent<Animator>();
        collider=GetComponent<Collider>();
    }
    private void OnTriggerEnter(Collider col) // olume giriyor
    {
        if(col.tag=="Hand")
        {
            animator.SetBool("Die",true);
            GameManagerrs.GetManager.CharaterLeft--;
            Destroy(collider);
        }
    }
}
