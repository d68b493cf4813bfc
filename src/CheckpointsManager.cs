/*
 * Walks the player through an ordered list of checkpoints. One checkpoint is active at a time and
 * the next is prepared in advance. The tracker points at the active one, and checking the final
 * one ends the session through GameManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckpointsManager : MonoBehaviour
{
    public List<Checkpoint> checkpoints;

    GameManager gameManager;
    CP_Tracker cpTracker;
    UIManager uiManager;

    int checkpointsChecked;

    IEnumerator Start()
    {
        uiManager = FindObjectOfType<UIManager>();
        cpTracker = FindObjectOfType<CP_Tracker>();
        gameManager = FindObjectOfType<GameManager>();

        // Waits one frame after looking up the managers before touching the checkpoints. The list
        // needs at least two entries, since index 1 is prepared here.
        yield return null;

        checkpoints[0].SetActive(true);
        checkpoints[1].PrepareForActivation();
        checkpoints[checkpoints.Count - 1].SetLast();

        cpTracker.SetTarget(checkpoints[0].transform);
    }

    public void CheckpointChecked()
    {
        checkpointsChecked++;

        uiManager.CheckpointChecked(checkpointsChecked, CheckpointsCount);

        // With three checkpoints, the first check gives 1, activates index 1 and prepares index 2.
        // The second gives 2, activates index 2 and shows the last-checkpoint message. The third
        // gives 3, which equals the count, so the session completes.
        if (checkpointsChecked < checkpoints.Count)
        {
            checkpoints[checkpointsChecked].SetActive(true);

            if (checkpointsChecked < checkpoints.Count - 1)
            {
                checkpoints[checkpointsChecked + 1].PrepareForActivation();
            }
            else
            {
                uiManager.PrintInGameMessage("Last Checkpoint...");
            }

            cpTracker.SetTarget(checkpoints[checkpointsChecked].transform);            
        }
        else
        {
            Debug.Log("All checkpoints checked");
            cpTracker.SetActive(false);
            gameManager.SessionComplete();
        }
    }

    public int CheckpointsCount
    {
        get { return checkpoints.Count; }
    }
}
