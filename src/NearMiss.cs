/*
 * Caches the Car on the same object in Awake; the trigger-exit handler is empty.
 */
using UnityEngine;

public class NearMiss : MonoBehaviour {

    Car car;

    private void Awake()
    {
        car = GetComponent<Car>();
    }

    void Start () {
	
	}

    private void OnTriggerExit(Collider col)
    {
    }
}
