/*
 * Builds the track selection screen, shows career stats and coins, and starts races or track
 * unlocks from it. Awake loads every asset under the tracks data folder and every track icon from
 * Resources, then pairs them by index with the scene's track buttons sorted by object name.
 * LoadLevel writes the chosen track and mode into GameData and loads its scene after a short
 * delay. A static field keeps the scrollbar position so the list reopens where it was left.
 * Unlocking goes through a confirmation panel whose Yes callback uses the index and price stored
 * by TryToUnlockLevel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class LevelsMenu : MonoBehaviour
{
    [SerializeField]
    private Text txt_TotalGamesPlayed;
    [SerializeField]
    private Text txt_TotalCrashes;
    [SerializeField]
    private Text txt_Coins;
    [SerializeField]
    private Scrollbar levelsScrollBar;
    [SerializeField]
    private Track[] tracks;
    [SerializeField]
    private TrackUI[] tracksButtons;

    /// <summary>
    /// Holds the track ID for the delayed OnLoadLevel call, because Invoke cannot pass arguments.
    /// </summary>
    private int trackToLoad;

    private ModalPanel modalPanel;
    private UnityAction noAction;
    private UnityAction yesAction;
    private UnityAction cancelAction;
    private ConfirmationType confrimType;
    /// <summary>
    /// Zero-based index into tracksButtons, taken from the one-based ID given to TryToUnlockLevel.
    /// </summary>
    private int levelToUnlock;

    /// <summary>
    /// Being static, this value outlives this object across scene loads.
    /// </summary>
    private static float levelsMenuScrollRectLastPosValue = 1;
    /// <summary>
    /// The price is captured when the unlock is requested, so the amount deducted matches the
    /// amount shown in the prompt.
    /// </summary>
    private int trackPrice = 0;

    public void InitTracks()
    {
        Object[] TracksData = Resources.LoadAll("Data/TracksData");
        Sprite[] icons = Resources.LoadAll<Sprite>("Sprites/Tracks_Icons");

        // Any loaded object that is not a Track becomes null through the as cast.
        tracks = new Track[TracksData.Length];
        for (int i = 0; i < TracksData.Length; i++)
        {
            tracks[i] = TracksData[i] as Track;
        }

        tracksButtons = FindObjectsOfType<TrackUI>();
        
        List<TrackUI> allTracksTemp = new List<TrackUI>();

        for( int i = 0; i < tracksButtons.Length; i++ )
        {
            allTracksTemp.Add(tracksButtons[i]);
        }

        // Sorting by GameObject name gives the buttons a stable order, because FindObjectsOfType
        // gives no order to rely on.
        allTracksTemp = allTracksTemp.OrderBy( x => x.name ).ToList();

        tracksButtons = allTracksTemp.ToArray();


        foreach( Sprite s in icons )
        {
            Debug.Log( s.name );
        }


        // Track i gets button i and icon i, so there must be at least as many buttons and icons as
        // tracks.
        for (int i = 0; i < tracks.Length; i++)
        {
            tracksButtons[i].Init(tracks[i], icons[i]);
        }
    }

    void Awake()
    {
        InitTracks();
    }

    IEnumerator Start()
    {
        // Yielding a plain value resumes on the next frame, so the labels and the scrollbar are
        // set one frame after Start begins.
        yield return true;

        txt_TotalGamesPlayed.text = GameData.TotalGameRuns.ToString();
        txt_TotalCrashes.text = GameData.TotalCrashes.ToString();
        txt_Coins.text = Misc.FormatCash(GameData.Coins);

        // On the first run the list is set to 1 and that value is remembered; later visits restore
        // the value that LoadLevel stored.
        if (GameData.RunsForFirstTime)
        {
            levelsScrollBar.value = 1;
            GameData.RunsForFirstTime = false;
            levelsMenuScrollRectLastPosValue = levelsScrollBar.value;
        }
        else
        {
            levelsScrollBar.value = levelsMenuScrollRectLastPosValue;
        }

    }

    public void GoToGarage()
    {
        LoadingScreen.ShowLoadingScreen();
        GameData.Instance.menuToLoad = GoToMenu.mainMenu;
        Invoke("OnLoadGarage", .1f);
    }

    void OnLoadGarage()
    {
        SceneManager.LoadScene("Garage");
    }

    public void LoadLevel(int _trackID, string levelType)
    {
        LoadingScreen.ShowLoadingScreen();

        // Track IDs are one-based: ID 1 selects tracks[0].
        GameData.CurrentTrack = tracks[_trackID - 1];

        // Any string other than "time" selects the highScore mode.
        if (levelType == "time")
        {
            GameData.CurrentTrackType = TrackType.bestTime;
        }
        else
        {
            GameData.CurrentTrackType = TrackType.highScore;
        }

        GameData.LastLevelPlayed = GameData.CurrentTrack.TrackID;
        levelsMenuScrollRectLastPosValue = levelsScrollBar.value;

        trackToLoad = _trackID;
        Invoke("OnLoadLevel", .25f);
    }

    public void OnLoadLevel()
    {
        // Track scenes sit two build indices past their ID: track 1 loads scene 3 and track 4
        // loads scene 6.
        SceneManager.LoadScene(trackToLoad + 2);
    }

    public void TryToUnlockLevel(int _levelID)
    {
        levelToUnlock = _levelID - 1;
        trackPrice = tracksButtons[levelToUnlock].track.TrackPrice;

        // This coin check only decides whether to prompt; coins are deducted in Confirm_YES after
        // the player agrees.
        if (GameData.Coins >= trackPrice)
        {
            ConfirmAction("UNLOCK TRACK\n" + Misc.FormatCash(tracksButtons[levelToUnlock].track.TrackPrice), ConfirmationType.unlockTrack);
        }
        else
        {
            Notifier.Notify("NOT ENOUGHT COINS TO UNLOCK THE TRACK", 2f);
        }
    }

    void ConfirmAction(string _message, ConfirmationType _confirmType)
    {
        confrimType = _confirmType;
        // The callbacks read confrimType, levelToUnlock and trackPrice from fields, so a second
        // request made before answering overwrites them.
        ModalPanel.Instance().Confirm(_message, Confirm_YES, Confirm_NO);
    }

    void Confirm_YES()
    {
        switch (confrimType)
        {
            case ConfirmationType.unlockTrack:

                Debug.Log("NEW TRACK UNLOCKED!");
                tracksButtons[levelToUnlock].UnlockTrack();
                GameData.CoinsSpent(trackPrice);
                txt_Coins.text = Misc.FormatCash(GameData.Coins);
                break;
        }
    }

    void Confirm_NO()
    {
        switch (confrimType)
        {
            case ConfirmationType.unlockTrack:

                Debug.Log("NEW TRACK UNLOCKING DENIED!");
                break;
        }
    }

    void Confirm_CANCEL()
    {
        Debug.Log("ACTION CANCELED!");
    }


}
