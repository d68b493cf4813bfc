/*
 * Moves the object back and forth along its speed vector, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CubeMover : MonoBehaviour {

	public float xSpeed;
	public float ySpeed;
	public float zSpeed;
	public float maxMovement = 10.0f;

	Vector3 startPos = Vector3.zero;
	bool forward = true;

	void Start ()
	{
		startPos = transform.position;
	}

	void Update ()
	{
		Vector3 temp = transform.position;
		temp.x += xSpeed * Time.deltaTime * (forward ? 1: -1);
		temp.y += ySpeed * Time.deltaTime * (forward ? 1: -1);
		temp.z += zSpeed * Time.deltaTime * (forward ? 1: -1);

		transform.position = temp;


		// Once the object is maxMovement from where this leg began, direction flips and the
		// current position starts the next leg.
		if (Vector3.Distance(startPos, temp) >= maxMovement)
		{
			forward = !forward;
			startPos = transform.position;
		}
	}
}
