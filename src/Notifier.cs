using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent message box; Notify shows a message for some seconds.
/// </summary>
public class Notifier : MonoBehaviour
{
    [SerializeField] private GameObject notifyPanel;
    [SerializeField] private Text notifyText;

    private static Notifier notifier;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Only the first instance is used, as with EventsManager.
        if (!notifier)
        {
            notifier = this;
        }
    }

    /// <summary>
    /// A later message replaces the shown one and restarts the timer. The timer runs on scaled
    /// time.
    /// </summary>
    public static void Notify(string message, float seconds)
    {
        notifier.notifyText.text = message;
        notifier.notifyPanel.SetActive(true);

        notifier.CancelInvoke("Hide");
        notifier.Invoke("Hide", seconds);
    }

    void Hide()
    {
        notifyPanel.SetActive(false);
    }
}
