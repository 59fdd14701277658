/*
 * Spawns one copy of the chosen character at each place transform and drives their victory and
 * death animations. Once done is set, LoadCharater destroys the previous copies first, so it can
 * run again on retry or when a new character is picked.
 */
using UnityEngine;

public class PlayersIn : MonoBehaviour
{
    public GameObject Charater;
    [HideInInspector]
    public bool done; 
    /// <summary>
    /// Holds three copies, so places must have at most three entries, and Victory and Lost expect
    /// all three filled.
    /// </summary>
    GameObject[] characters = new GameObject[3];
    public Transform[] places;

    public void LoadCharater()
    {

        if (done)
        {
            for (int i = 0; i  < characters.Length; i++)
            {
                Destroy(characters[i]);
            }

        }
        for (int x = 0; x  < places.Length; x++)
        {
            characters[x] = Instantiate(Charater, places[x].position, Quaternion.Euler(0, -180, 0));

        }
        done = true;
    }
    public void Victory()
    {
        for (int i = 0; i  < characters.Length; i++)
        {
            characters[i].GetComponent<Animator>().SetBool("Victory",true);

        }
    }
    public void Lost()
    {
        for (int i = 0; i  < characters.Length; i++)
        {
            characters[i].GetComponent<Animator>().SetBool("Die",true);
        }
    }
}
