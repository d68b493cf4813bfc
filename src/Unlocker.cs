/*
 * Unlocks a target once, on the first trigger entry: the code type slides it down 3.5 units over
 * about a second, and other types enable its Animator.
 */
using UnityEngine;
using System.Collections;

public class Unlocker : MonoBehaviour {
	// ------ATTRIBUTES--------
	// -SERIALIZE/ add the addresse of the object to hide
	[SerializeField] UnlockType unlockType;
	[SerializeField] GameObject objToUnlock;
	// -PRIVATE
	bool isUnlocking;
	bool isLocked = true;

	// ---------METHODS--------
	//--- PRIVATE---
	void Start () {
	
	}

	IEnumerator Unlock() {
		if (unlockType == UnlockType.code) {
			Vector3 oldPos = objToUnlock.transform.position;
			Vector3 newPos = oldPos - Vector3.up * 3.5f;

			float t = 0.0f;
			// Time.deltaTime sums to 1 after about a second; Lerp clamps t above 1, so the slide
			// ends exactly at newPos.
			while (t < 1.0f) {
				t += Time.deltaTime;
				objToUnlock.transform.position = Vector3.Lerp (oldPos, newPos, t);
				yield return null;
			}

			isLocked = false;
		} else {
			objToUnlock.GetComponent<Animator>().enabled = true;
		}
	}

	//-------TRIGGER
	void OnTriggerEnter(Collider col) {
		// The flag is never cleared, so later entries do nothing.
		if (!isUnlocking) {
			isUnlocking = true;
			StartCoroutine ("Unlock");
		}
	}
}
