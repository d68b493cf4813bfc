/*
 * Only logs a message when an object tagged Player hits the crate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Crate : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Player")
        {
            Debug.Log("Player Col");
        }
    }
}
