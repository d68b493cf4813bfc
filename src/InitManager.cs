/*
 * On its first frame, this component loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitManager : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene(1);
    }
}
