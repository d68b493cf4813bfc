using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Persistent overlay shown before a scene load; it hides once the next scene has loaded.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    [SerializeField] private GameObject loadingPanel;

    private static LoadingScreen loadingScreen;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (!loadingScreen)
        {
            loadingScreen = this;
        }
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public static void ShowLoadingScreen()
    {
        loadingScreen.loadingPanel.SetActive(true);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        loadingPanel.SetActive(false);
    }
}
