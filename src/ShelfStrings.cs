/*
 * A trigger string that, when touched by an object whose name contains Shards or Card, breaks its
 * side of the shelf, hides itself and spawns cut particles.
 */
using UnityEngine;

public class ShelfStrings : MonoBehaviour
{
    public HangingShelf shelfScript;
    public string side;
    public GameObject cutParticles;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.name.Contains("Shards") || other.gameObject.name.Contains("Card"))
        {
            shelfScript.BreakAnchor(side);
            Debug.Log("string broken");

            this.gameObject.SetActive(false);
            Instantiate(cutParticles, other.transform.position, other.transform.rotation);
        }
    }
}
