/*
 * When the scene starts, this shows the objects for the current track mode, hides those of the
 * other mode and writes the mode name into every listed label. Time attack applies only to
 * bestTime; every other track type is treated as drift.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrackSetup : MonoBehaviour
{
    public List<GameObject> objectsToEnableTime;
    public List<GameObject> objectsToEnableDrift;
    public List<Text> trackTypeLabels;

	void Start ()
    {
        if( GameData.CurrentTrackType == TrackType.bestTime )
        {
            foreach( GameObject o in objectsToEnableTime )
            {
                o.SetActive(true);
            }

            // Both lists are set explicitly on each path, so an object's starting state in the
            // scene has no effect.
            foreach( GameObject o in objectsToEnableDrift )
            {
                o.SetActive(false);
            }

            foreach( Text t in trackTypeLabels )
            {
                t.text = "TIME ATTACK";
            }

        }
        else
        {
            foreach( GameObject o in objectsToEnableTime )
            {
                o.SetActive(false);
            }

            foreach( GameObject o in objectsToEnableDrift )
            {
                o.SetActive(true);
            }

            foreach( Text t in trackTypeLabels )
            {
                t.text = "DRIFT";
            }
        }


       

	}
	
	void Update ()
    {
	
	}
}
