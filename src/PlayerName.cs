/*
 * Shows the stored player name and lets the player change it through the shared InputFieldHelper
 * window, copying the applied text into GameData.PlayerName.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayerName : MonoBehaviour {

    private UnityAction applyPlayerName;
    private UnityAction cancelApplyingPlayerName;

    public Text playerNameText;

    private Text refPlayerNameText;

    public delegate void OnPlayerNameApply(string _name);
    public event OnPlayerNameApply onPlayerNameApply;

    public delegate void OnPlayerNameCanceled();
    public event OnPlayerNameCanceled onPlayerNameCancel;

    void Awake()
    {
        // The delegates are built once here, so EnterName receives the same instances on each
        // call.
        applyPlayerName = ApplyPlayerName;
        cancelApplyingPlayerName = CancelApplyingPlayerName;
    }

    void Start () {

        playerNameText.text = GameData.PlayerName;
    }   

    public void EnableInputPlayerNameField()
    {
        InputFieldHelper.Instance().EnterName(applyPlayerName, cancelApplyingPlayerName, ref refPlayerNameText);
    }

    private void ApplyPlayerName()
    {
        // Only EnableInputPlayerNameField sets refPlayerNameText, so this must run after that call
        // has wired in the helper's Text.
        playerNameText.text = refPlayerNameText.text;
        GameData.PlayerName = playerNameText.text;

        Debug.Log("Player name is: " + playerNameText.text);
    }

    private void CancelApplyingPlayerName()
    {
        Debug.Log("Player name enter canceled!");
    }
}
