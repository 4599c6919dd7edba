/*
 * Tracks the rigidbodies touching this plate and sums their masses into totalMass, which a balance
 * can compare between plates. When the player picks up an object lying on the plate, the object
 * leaves the list but its mass moves into heldObjMass, which counts only while the player stands
 * on the plate. Dropping it clears that mass on the next Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScalePlate : MonoBehaviour
{
    public float totalMass;
    /// <summary>
    /// One entry is added per collision enter, and totalMass is rebuilt from this list on each
    /// change.
    /// </summary>
    private List<Rigidbody> objectsOnPlate = new List<Rigidbody>();
    public float heldObjMass;

    public PickUp player;
    public bool playerOnPlate;

    void Update()
    {
        // Check if the held object is one of the objects on the plate
        if (player.objectHolding != null && objectsOnPlate.Contains(player.objectHolding.GetComponent<Rigidbody>()))
        {
            // Remove the held object from the list and update its mass
            objectsOnPlate.Remove(player.objectHolding.GetComponent<Rigidbody>());
            // The lifted object's mass is kept through objectHoldingRb, not read from the list.
            heldObjMass = player.objectHoldingRb.mass;
            UpdateTotalMass();
        }
        else if (player.objectHolding == null && heldObjMass > 0)
        {
            // If no object is being held, ensure its mass isn't included
            heldObjMass = 0;
            UpdateTotalMass();
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        Rigidbody rb;
        if (collision.gameObject.name == "Player")
        {
            // GetComponentInParent finds the player's body on the collider's object or on an
            // ancestor.
            rb = collision.collider.GetComponentInParent<Rigidbody>();
            playerOnPlate = true;
        }
        else
        {
            rb = collision.collider.GetComponent<Rigidbody>();
        }

        if (rb != null)
        {
            objectsOnPlate.Add(rb);
            UpdateTotalMass();
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        Rigidbody rb;
        if (collision.gameObject.name == "Player")
        {
            rb = collision.collider.GetComponentInParent<Rigidbody>();
            playerOnPlate = false;
        }
        else
        {
            rb = collision.collider.GetComponent<Rigidbody>();
        }

        if (rb != null && objectsOnPlate.Contains(rb))
        {
            objectsOnPlate.Remove(rb);
            UpdateTotalMass();
        }
    }

    private void UpdateTotalMass()
    {
        totalMass = 0f;
        foreach (var rb in objectsOnPlate)
        {
            totalMass += rb.mass;
        }

        // Example: a player body of mass 1 and a box of mass 2 total 3, and after the box is
        // lifted from the plate the total stays 3.
        if (playerOnPlate)
        {
            totalMass += heldObjMass;
        }
    }
}
