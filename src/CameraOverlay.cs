/*
 * Keeps each child of a camera scaled to fill the camera's view, in edit mode as well as play
 * mode. Start gathers the children once, and Update resizes them every frame, from the
 * orthographic size for orthographic cameras or from the field of view and each child's distance
 * for perspective ones.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraOverlay : MonoBehaviour {

    private List<Transform> quads;

    /// <summary>
    /// Collects every descendant transform except this object's own; the list stays null when there
    /// are none, and Update then does nothing.
    /// </summary>
    void Start()
    {
        Transform[] trs = gameObject.GetComponentsInChildren<Transform>();
        if (trs.Length > 0)
        {
            int i = 0;
            while (i < trs.Length)
            {
                if (trs[i] != transform)
                {
                    if (quads == null)
                        quads = new List<Transform>();
                    quads.Add(trs[i]);
                }
                i++;
            }
        }
        if (quads == null || !GetComponent<Camera>())
        {
            Debug.Log("This script must be attached to Camera. Camera must have at least one Quad Transform as a child");
            return;
        }
    }

    void Update()
    {

        //local scale with local rotation
        if (GetComponent<Camera>() && quads != null)
        {
            if (GetComponent<Camera>().orthographic)
            {
                // Full view height is twice the orthographic size and width follows the screen
                // aspect, so size 5 on a 1920x1080 screen gives 10 by about 17.78.
                float spriteWdivH = (float)Screen.width / Screen.height;
                float newOrtographicSizeH = GetComponent<Camera>().orthographicSize * 2;
                Vector3 v3 = new Vector3(newOrtographicSizeH * spriteWdivH, newOrtographicSizeH, 0);
                foreach (Transform quad in quads)
                {
                    quad.localScale = new Vector3(v3.x, v3.y, 1);
                }
            }
            else
            {
                foreach (Transform quad in quads)
                {
                    float dist = Vector3.Distance(quad.position, GetComponent<Camera>().transform.position);
                    quad.LookAt(GetComponent<Camera>().transform);

                    // LookAt turns each child toward the camera; one inside the near clip plane is
                    // moved with Translate by 1.1 times the near distance and then measured again.
                    if (dist < GetComponent<Camera>().nearClipPlane)
                    {
                        Vector3 v3 = (1.1f * GetComponent<Camera>().nearClipPlane) * quad.forward;
                        quad.Translate(v3);
                        dist = Vector3.Distance(quad.position, GetComponent<Camera>().transform.position);
                    }

                    // Frustum height at a distance is 2·dist·tan(fov/2): fov 60 at distance 10
                    // gives about 11.55, and width is that times the camera aspect.
                    float v = Mathf.Tan(GetComponent<Camera>().fieldOfView * Mathf.PI / 180 * 0.5f) * dist * 2;
                    float h = v * GetComponent<Camera>().aspect;

                    quad.localScale = new Vector3(h, v, 1);

                }
            }
        }
    }
}
