/*
 * One checkpoint of a WaypointSystem. When the player leaves its trigger on the forward side while
 * it is active, it reports to the parent system, which then moves the active flag on. Gizmos show
 * it red while active and green otherwise.
 */
using UnityEngine;

public class WaypointController : MonoBehaviour {
	public enum CheckpointType{
		first,
		middle,
		last
	}
	public CheckpointType type;
	public int checkpointId = 0;
    public bool activeCheckpoint;

    void OnTriggerExit(Collider col)
	{
		if (col.gameObject.CompareTag ("Player"))
		{
			// The sign tells which side the player left by. Exiting one unit ahead along forward
			// gives 1 and counts; exiting behind gives -1 and is ignored.
			float checkPointDot = Vector3.Dot (transform.forward, (col.transform.position - transform.position).normalized);
			if (checkPointDot > 0 && IsActive == true) 
			{
				// The parent object must hold the WaypointSystem.
				transform.parent.GetComponent<WaypointSystem> ().CheckpointPassed (this);
			}
		}
	}

	public void SetID(int id)
	{
		checkpointId = id;
	}

    public void SetActive()
    {
        IsActive = true;
    }

    public bool IsActive
    {
        get { return activeCheckpoint; }
        set { activeCheckpoint = value; }
    }

    void OnDrawGizmos()
    {
        if (IsActive)
        {
            Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.2f);
        }
        else
        {
            Gizmos.color = new Color(0.0f, 1.0f, 0.0f, 0.2f);
        }

        // The gizmo cube is drawn in the object's space, at the collider centre. It is red while
        // active and green otherwise.
        Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
        Gizmos.DrawCube(GetComponent<BoxCollider>().center, GetComponent<BoxCollider>().size);
    }
}
