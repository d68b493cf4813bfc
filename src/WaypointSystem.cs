/*
 * Runs a checkpoint loop built from this object's direct children, in edit mode too. GetTransforms
 * numbers the children and activates only the first. Each WaypointController reports its pass to
 * CheckpointPassed, which hands the active flag to the next checkpoint and counts laps. Gizmos
 * draw the route as a closed loop.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class WaypointSystem : MonoBehaviour
{
    private Vector3 firstPoint = new Vector3(); 
	private Vector3 currentPos = new Vector3();
    private Vector3 lastPos = new Vector3();
    public int lapsMade;
    private float distance;

    [SerializeField]
    private List<Transform> transforms = new List<Transform>();

    private int TEMPindex;
    private int totalTransforms;
    private Transform TEMPtrans;

    public bool circuitTrack = true;

    [SerializeField] private GameManager gameManager;
    private bool lapCompletionQueue = false;

    void OnEnable()
    {
        // The children are read again only when their count differs from the stored list.
        if (transforms.Count != transform.childCount)
        {
            GetTransforms();
        }
    }

	void Awake() {
	
	}

    void Start()
    {
        lapsMade = 0;
        gameManager = FindObjectOfType<GameManager>();
        // Start sets layer 11 on every waypoint, replacing the layer 10 set by GetTransforms.
        SetWaypointLayer();
    }

    void SetWaypointLayer()
    {
        foreach (Transform t in transforms)
        {
            t.gameObject.layer = 11;
        }
    }

    void OnDrawGizmos()
    {
        if (transforms == null)
        {
            GetTransforms();
        }

        // At least two points are needed. The final line closes the loop back to the first.
        if (transforms.Count < 2)
            return;

        TEMPtrans = transforms[0];
        lastPos = TEMPtrans.position;
        Transform _lastTransform = TEMPtrans;

		firstPoint = lastPos;

		Gizmos.color = new Color (0.75f, 0.125f, 0.125f, 1.0f);
        for (int i = 1; i < transforms.Count; i++)
        {
            TEMPtrans = transforms[i];
            currentPos = TEMPtrans.position;

            Gizmos.DrawLine(lastPos, currentPos);
            
            lastPos = currentPos;
            _lastTransform = transforms[i];
        }

		Gizmos.DrawLine (currentPos, firstPoint);
    }

    /// <summary>
    /// Renames each child "WP" plus its index and gives it that ID, so the order of the children is
    /// the order of the checkpoints. Every child must have a WaypointController.
    /// </summary>
    void GetTransforms()
    {
        transforms.Clear();
        int childCounter = 0;

        foreach (Transform trans in transform)
        {
            trans.gameObject.layer = 10;
            trans.name = "WP" + childCounter;
            transforms.Add(trans);
            trans.GetComponent<WaypointController>().SetID(childCounter);

            if (childCounter == 0)
            {
                trans.GetComponent<WaypointController>().IsActive = true;
            }
            else
            {
                trans.GetComponent<WaypointController>().IsActive = false;
            }


            childCounter++;
        }
    }

    public void CheckpointPassed(WaypointController controller)
    {
        // Example with four points on a circuit: passing 0, 1 and 2 activates 1, 2 and 3. Passing
        // 3 queues a lap and activates 0, and passing 0 again counts the lap. Passing 0 at the
        // start, before any queue, counts nothing.
        if (controller.checkpointId == transforms.Count - 1)
        {
            controller.IsActive = false;

            // On a non-circuit track the lap counts at once and no checkpoint stays active, so
            // later passes are ignored.
            if (!circuitTrack)
            {
                LapCompleted();
            }
            else
            {
                lapCompletionQueue = true;
                transforms[0].GetComponent<WaypointController>().SetActive();
            }
        }
        else
        {
            if (controller.checkpointId == 0 && lapCompletionQueue == true)
            {
                lapCompletionQueue = false;
                LapCompleted();
            }

            controller.IsActive = false;
            transforms[controller.checkpointId + 1].GetComponent<WaypointController>().SetActive();
        }
    }

    /// <summary>
    /// Adds one lap and tells the GameManager found in Start, if there is one.
    /// </summary>
    public void LapCompleted()
    {

        lapsMade++;

        if (gameManager)
        {
            gameManager.LapCompleted();
        }
    }
}
