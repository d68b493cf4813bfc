/*
 * Shows a frame-rate label on screen, refreshed by a coroutine and drawn in OnGUI.
 */
using UnityEngine;
using System.Collections;

public class Fps : MonoBehaviour
{

    public Color textColor = Color.white;
    private float count;
    private string label = string.Empty;
    private GUIStyle style = new GUIStyle();

    private IEnumerator Start()
    {
        style.normal.textColor = textColor;
        GUI.depth = 2;
        while (true)
        {
            if (Time.timeScale == 1)
            {
                yield return new WaitForSeconds(0.1f);
                // The rate comes from a single frame's delta time, so deltaTime 0.02 shows "FPS
                // :50". One cycle takes 0.6 seconds at normal time scale, or 0.5 seconds while
                // showing "Pause".
                count = (1 / Time.deltaTime);
                label = "FPS :" + (Mathf.Round(count));
            }
            else
            {
                label = "Pause";
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
    void OnGUI()
    {
        GUI.Label(new Rect(5, 10, 100, 25), label, style);
    }
}
