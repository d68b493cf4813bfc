/*
 * A one-shot trigger that sends a car tagged Player along this object's forward direction,
 * disables its own collider, then re-arms after resetAfter seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroundBoostField : MonoBehaviour {

    [SerializeField] private bool isActive = true;
    [SerializeField] private float resetAfter = 2.0f;

    private void Start() 
    {
   
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.isTrigger)
            return;
        if (col.gameObject.CompareTag("Player") && isActive)
        {
            isActive = false;
            // Expects the Car component on the root of the object that touched the field.
            col.transform.root.GetComponent<Car>().OverBoostField(transform.forward);
            GetComponent<Collider>().enabled = false;
            
            // Starts the coroutine by its name, so renaming Reset would break this call.
            StartCoroutine("Reset");
        }
    }

    IEnumerator Reset() 
    {
        yield return new WaitForSeconds(resetAfter);
        GetComponent<Collider>().enabled = true;
        isActive = true;
    }
}
