using UnityEngine;

public class FrameRate : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Ignored on platforms where QualitySettings.vSyncCount is non-zero.
		Application.targetFrameRate = 60;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
