/*
 * Fills one track's menu entry from a Track: its ID, mode, best time and score, play counts, star
 * ratings and lock state. Init assigns a track and icon and refreshes the entry, and Start
 * refreshes it again. The unlock and load actions are handed to a LevelsMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackUI : MonoBehaviour {

    [SerializeField] private Image ui_TrackImage;
    [SerializeField] private Text ui_TrackID;
	[SerializeField] private Text ui_BestTime;
	[SerializeField] private GameObject[] ui_StarsTime = new GameObject[5];
    [SerializeField] private Text ui_BestDrift;
	[SerializeField] private GameObject[] ui_StarsDrift = new GameObject[5];
    [SerializeField] private Text ui_Track_Type;
    [SerializeField] private Text ui_Track_Type_Time;
    [SerializeField] private Text ui_Track_Type_Score;
    [SerializeField] private Text ui_TimedPlayedTime;
    [SerializeField] private Text ui_TimedPlayedDrift;

    [SerializeField] private GameObject levelLock;
    [SerializeField] public Track track;

    public void Init(Track _track, Sprite icon)
    {
        // The icon must not be null, since its name is read first.
        Debug.Log(icon.name);
        ui_TrackImage.sprite = icon;
        track = _track;
        InitUI();
    }

    void Start()
    {
        InitUI();
    }

	void InitUI()
	{
        ui_TrackID.text = track.TrackID.ToString();
        ui_Track_Type_Time.text = "TIME ATTACK";
        ui_Track_Type_Score.text = "DRIFT";
        // Mode values other than these three leave the mode text unchanged.
        switch (track._TimeAttackMode)
        {
            case TimeAttackMode.checkpoints:
                ui_Track_Type.text = "CHECKPOINTS";
                break;
            case TimeAttackMode.toFinishLine:
                ui_Track_Type.text = "TO FINISH LINE";
                break;
            case TimeAttackMode.laps:
                ui_Track_Type.text = "LAPS";
                break;
        }
        // A best time that is not below Track.maxTime shows as a placeholder, meaning no time has
        // been set.
        if (track.BestTime < Track.maxTime)
            ui_BestTime.text = Misc.FormatTime(track.BestTime);
        else
            ui_BestTime.text = "- : -- : ---";


        ui_TimedPlayedTime.text = track.TimesPlayedTime.ToString();


        // The first StarsBestTime entries are tinted gold, so that count must not exceed the array
        // length (five by default). This method only ever sets stars to gold.
        if (track.StarsBestTime > 0)
        {
            for (int i = 0; i < track.StarsBestTime; i++)
            {
                ui_StarsTime[i].GetComponent<Graphic>().color = new Color(1, 0.785f, 0.0f, 1.0f);
            }
        }

        ui_BestDrift.text = Misc.FormatPoints(track.BestScore);
        ui_TimedPlayedDrift.text = track.TimesPlayedDrift.ToString();

        if (track.StarsBestDrift > 0)
        {
            for (int i = 0; i < track.StarsBestDrift; i++)
            {
                ui_StarsDrift[i].GetComponent<Graphic>().color = new Color(1, 0.785f, 0.0f, 1.0f);
            }
        }


        // An unlocked track hides the lock overlay. A locked one writes the price into the
        // overlay's child named "PRICE", which must have a Text component.
        if (track.IsLocked == false)
        {
            if (levelLock)
            {
                levelLock.SetActive(false);
            }
        }
        else
        {
            if (levelLock)
            {
                levelLock.transform.FindChild("PRICE").GetComponent<Text>().text = Misc.FormatCash(track.TrackPrice);
            }
        }
    }

    /// <summary>
    /// Asks the LevelsMenu on the root object to try the unlock, and only when the track is locked
    /// and has an overlay.
    /// </summary>
    public void TryUnlockTrack()
    {
        if (track.IsLocked == true && levelLock)
            transform.root.GetComponent<LevelsMenu>().TryToUnlockLevel(track.TrackID);
       
    }

    public void UnlockTrack()
    {
        track.UnlockTrack();

        if (levelLock)
            levelLock.SetActive(false);
    }

    /// <summary>
    /// Uses the first LevelsMenu found in the scene, passing the track ID and the chosen mode text.
    /// </summary>
    public void LoadLevel(string levelType)
    {
        LevelsMenu menu = GameObject.FindObjectOfType<LevelsMenu>();
        menu.LoadLevel(track.TrackID, levelType);

    }
}
