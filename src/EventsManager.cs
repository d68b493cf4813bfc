/*
 * Acts as a persistent hub of C# events for pause, unpause, game over and completed rewarded
 * videos. Static methods raise them on the shared Instance, so callers need no reference to the
 * hub.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventsManager : MonoBehaviour
{
    public static EventsManager Instance;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Only the first awakened copy becomes Instance; later copies still persist but events are
        // never raised through them.
        if (!Instance)
        {
            Instance = this;
        }
    }

    public delegate void OnGameOverEvent(CompletionState completionState);
    public event OnGameOverEvent onGameOver;

    public delegate void OnGamePausedEvent();
    public event OnGamePausedEvent onGamePaused;

    public delegate void OnGameUnausedEvent();
    public event OnGameUnausedEvent onGameUnpaused;

    public delegate void OnRewardedVideoCompleteEvent();
    public event OnRewardedVideoCompleteEvent onRewardedVideoComplete;

    public static void GamePaused()
    {
        // Returns quietly when no hub exists or nobody has subscribed, so raising an event is
        // harmless in scenes without listeners.
        if (!Instance)
            return;

        if (Instance.onGamePaused != null)
        {
            Instance.onGamePaused();
        }
    }

    public static void GameUnpaused()
    {
        if (!Instance)
            return;

        if (Instance.onGameUnpaused != null)
        {
            Instance.onGameUnpaused();
        }
    }

    public static void GameOver(CompletionState completionState)
    {
        if (!Instance)
            return;

        if (Instance.onGameOver != null)
        {
            Instance.onGameOver(completionState);
        }
    }

    public static void RewardedVideoComplete()
    {
        if (!Instance)
            return;

        if (Instance.onRewardedVideoComplete != null)
        {
            Instance.onRewardedVideoComplete();
        }
    }

}
