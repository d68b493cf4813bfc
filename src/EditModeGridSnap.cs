using UnityEngine;

//This code is a simple snap to grid script that allows the user, in editor mode only, to simple snap the object in grid space of chosen value

[ExecuteInEditMode]
public class EditModeGridSnap : MonoBehaviour {
    //this is the distance value that will snap to
    public float snapValue = 0.5f;

    //these bools control what axis we will snap
    private bool snapX = true;
    /// <summary>
    /// Private and never reassigned, so all three axes are always snapped.
    /// </summary>
    private bool snapY = true;
    private bool snapZ = true;

    //update grid is called when the value of any of the axis is changed and when the object is moved
    void Update()
    {
        // Positions are only touched outside play mode.
        if (Application.isPlaying == false)
        {
            //this is how our program works, it takes the local position of an object and multiplies by the value
            float divValue = 1.0f / snapValue;
            float tempX, tempY, tempZ;

            //Round (Math Function) will round the number to the nearest interger (x.1 -> x; x.> -> x + 1)
            if (snapX)
            {
                // snapValue must be non-zero. E.g. 0.5 gives divValue 2, so x 1.3 becomes
                // round(2.6)/2 = 1.5. Mathf.Round sends .5 to the even integer, so 0.25 snaps to
                // 0.
                tempX = Mathf.Round(transform.localPosition.x * divValue) / divValue;
            }
            else
            {
                tempX = transform.localPosition.x;
            }
            if (snapY)
            {
                tempY = Mathf.Round(transform.localPosition.y * divValue) / divValue;
            }
            else
            {
                tempY = transform.localPosition.y;
            }
            if (snapZ)
            {
                tempZ = Mathf.Round(transform.localPosition.z * divValue) / divValue;
            }
            else
            {
                tempZ = transform.localPosition.z;
            }

            //and finally after the calcuation has been done the value will change in the transform.position of the object 
            transform.localPosition = new Vector3(tempX, tempY, tempZ);
        }
    }
}
