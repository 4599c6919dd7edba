/*
 * Swaps the friction of a CapsuleCollider while it touches an object whose name contains
 * Rope_Tray. Contact assigns a new material with the configured values. Leaving assigns another
 * new material with 0.2 static and dynamic friction and keeps newBounciness.
 */
using UnityEngine;

public class ChangeFriction : MonoBehaviour
{
    private CapsuleCollider col;

    public float newStaticFriction = 0.5f;
    public float newDynamicFriction = 0.5f;
    public float newBounciness;
    // Start is called before the first frame update
    void Start()
    {
        // GetComponentInChildren checks this GameObject before its children, so a capsule here is
        // used over any on a child.
        col = GetComponentInChildren<CapsuleCollider>();
        
    }

    public void ChangeColliderFriction() {
        PhysicMaterial material = new PhysicMaterial();
        material.staticFriction = newStaticFriction;
        material.dynamicFriction = newDynamicFriction;
        material.bounciness = newBounciness;

        col.material= material;
        Debug.Log(col.material.staticFriction);
    }

    public void RevertColliderFriction()
    {
        PhysicMaterial material = new PhysicMaterial();
        material.staticFriction = 0.2f;
        material.dynamicFriction = 0.2f;
        material.bounciness = newBounciness;

        col.material = material;
        Debug.Log(col.material.staticFriction);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Contains("Rope_Tray"))
        {
            Debug.Log("rope tray");
            ChangeColliderFriction();
        }

    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.name.Contains("Rope_Tray"))
        {
            RevertColliderFriction();
        }
    }
}
