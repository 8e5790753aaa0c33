/*
 * Reports a trigger contact to a BuddyHit handler on this object or its parents, then ignores
 * further contacts for 2 seconds times Time.timeScale before re-arming.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu( "Scripts/MiniGame Zen/Buddy/Buddy Trigger" )]
public class Mode_Zen_BuddyTrigger : MonoBehaviour
{
    private bool isActive = true;
    
    void OnTriggerEnter(Collider other)
    {
        if(isActive == true)
        {
            isActive = false;
            SendMessageUpwards("BuddyHit", other.gameObject);
            StartCoroutine(TriggerDelay(2.0f * Time.timeScale));
        }
    }
    
    public IEnumerator TriggerDelay(float theDelay)
    {
        yield return new WaitForSeconds(theDelay);
        isActive = true;
    }
}
