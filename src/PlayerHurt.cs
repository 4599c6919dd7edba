using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contact damage with a one-second grace period: touching either of the two named objects costs
/// HP and starts the grace period and the hurt effects.
/// </summary>
public class PlayerHurt : MonoBehaviour
{
    public bool glassShardHurt;
    
    
    private void OnCollisionEnter(Collision collision)
    {
        if(!glassShardHurt)
        {
            if(collision.gameObject.name == "CauldronPotWater" || collision.gameObject.name == "GlassShards")
            {
                GetComponent<PlayerHealth>().currentPlayerHP -= 1;
                
                GetComponent<PlayerHealth>().PlayHurtVignette();
                glassShardHurt = true;
                StartCoroutine(ShardHurt());
            }
        }
    }

    /// <summary>
    /// Waits about one second of scaled time; with timeScale at zero it never finishes and the
    /// player stays immune.
    /// </summary>
    IEnumerator ShardHurt()
    {
        float timeElapsed = 0;
        while(timeElapsed < 1)
        {
            timeElapsed += Time.deltaTime;
            yield return null;   
        }

        glassShardHurt = false;
    }
}
