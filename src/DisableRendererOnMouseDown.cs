using UnityEngine;

public class DisableRendererOnMouseDown : MonoBehaviour 
{
	/// <summary>
	/// OnMouseDown needs a Collider on this object, and a Renderer must exist.
	/// </summary>
	void OnMouseDown()
	{
		GetComponent <Renderer>().enabled = !(GetComponent<Renderer>().enabled);//toggle the renderer when the mouse is pressed
	}
}
