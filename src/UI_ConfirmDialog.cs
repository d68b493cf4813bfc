/*
 * Defines only empty Start and Update methods, so it adds no behaviour.
 */
using UnityEngine;

public class UI_ConfirmDialog : MonoBehaviour {
	void Start ()
    {
	}

	void Update ()
    {
	}
}
