/*
 * Drives the pre-race info panel, the in-race HUD, the pause screen and the end-of-race screens
 * for one track. Awake resolves the canvas references and hides the optional counter groups.
 * OnEnable leaves each canvas object inactive. One frame after Start, InitLevel fills the info
 * panel and picks which groups to show, based on the track type and time attack mode. During play,
 * the string properties and the counter, timer and message methods write only to UI elements. At
 * the end, InitSessionCompleteData fills the record lines, and PostInitSessionCompleteData plays a
 * timed coin tally that may end by showing the video button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [Header( "CANVASES  ==============================\n")]
    [SerializeField]
    Canvas canvasInfo;
    [SerializeField]
    Canvas canvasInGame;
    [SerializeField]
    Canvas canvasComplete;
    [SerializeField]
    Canvas canvasCompletionState;
    [SerializeField]
    Canvas canvasPause;

    [Header("")]
    [Header( "NITRO/BOOST ============================\n" )]
    [SerializeField]
    public Image img_NitroBG;
    [SerializeField]
    public Image img_NitroBar;
    [SerializeField]
    public Button btn_Nitro;
    [SerializeField]
    public Text txt_NitrosCount;


    [Header("")]
    [Header(  "INFO PANEL  ============================\n" )]
    [SerializeField]
    Text infoTrackType;
    [SerializeField]
    Text infoBest;
    [SerializeField]
    Image[] infoStars;
    [SerializeField]
    Text[] infoTargets;
    [SerializeField]
    Text[] infoTargetCoins;
    [SerializeField]
    Text[] infoFields;

    [Header("")]
    [Header("GROUPS    ==============================")]
    [SerializeField]
    GameObject group_Timer;
    [SerializeField]
    GameObject group_TotalScore;
    [SerializeField]
    GameObject group_DriftScore;
    [SerializeField]
    GameObject group_Coins;
    [SerializeField]
    GameObject group_AirTime;
    [SerializeField]
    GameObject group_OnTrack;
    [SerializeField]
    GameObject group_Other;
    [SerializeField]
    GameObject group_Checkpoints;
    [SerializeField]
    GameObject group_Laps;


    [Header("")]
    [Header("VARIABLES ==============================")]
    [SerializeField]
    Text[] targets;
    [SerializeField]
    Graphic[] stars;
    [SerializeField]
    Text trackType;
    [SerializeField]
    Text trackType2;
    [SerializeField]
    Image timerProgress;
    [SerializeField]
    Image timerHand;
    [SerializeField]
    Text timer;
    [SerializeField]
    Text driftScore;
    [SerializeField]
    Text driftMulti;
    [SerializeField]
    Image driftMultiProgressBar;
    [SerializeField]
    Text totalScore;
    [SerializeField]
    Text coins;
    [SerializeField]
    Text airTimeScore;
    [SerializeField]
    Text onTrackScore;
    [SerializeField]
    Text otherScoreTotal;
    [SerializeField]
    Text best;
    [SerializeField]
    Text current;
    [SerializeField]
    Text coinsCurrent;
    [SerializeField]
    Text coinsCurrentLabel;
    [SerializeField]
    Text coinsTotal;
    [SerializeField]
    Text coinsTotalLabel;
    [SerializeField]
    Graphic newRecord;
    [SerializeField]
    GameObject messageInGameGroup;
    [SerializeField]
    Text messageInGameLabel;
    [SerializeField]
    Text messageInGameText;

    [Header("")]
    [Header("OTHERS    ==============================")]
    [SerializeField]
    RCC_DashboardInputs rccDashBoard;
    [SerializeField]
    Button btn_WatchVideo;

    /// <summary>
    /// Found once in Awake; InitLevel, the navigation methods and the end screens read track and
    /// coin data through it.
    /// </summary>
    GameManager gameManager;

    void Awake()
    {
        gameManager = FindObjectOfType<GameManager>();

        // Any canvas left unassigned in the inspector is looked up by GameObject name; canvasPause
        // has no such lookup and must be assigned.
        if (!canvasInfo)
            canvasInfo = GameObject.Find("CANVAS_INFO").GetComponent<Canvas>();

        if (!canvasInGame)
	        canvasInGame = GameObject.Find("CANVAS_INGAME").GetComponent<Canvas>();

        if (!canvasComplete)
	        canvasComplete = GameObject.Find("CANVAS_COMPLETE").GetComponent<Canvas>();

        if (!canvasCompletionState)
            canvasCompletionState = GameObject.Find("CANVAS_COMPLETION_STATE").GetComponent<Canvas>();

        // The checkpoint and lap counters start hidden; InitLevel shows them only for the matching
        // time attack mode.
        if (group_Checkpoints != null)
        {
            group_Checkpoints.SetActive(false);
        }

        if (group_Laps != null)
            group_Laps.SetActive(false);


    }

    /// <summary>
    /// This runs after Awake on the same object, so the name lookups have already filled these
    /// fields. Each canvas keeps its Canvas component on but its GameObject inactive, so activating
    /// the object alone later makes it visible.
    /// </summary>
    void OnEnable()
	{
        canvasInfo.enabled = true;
        canvasInfo.gameObject.SetActive(false);

        canvasInGame.enabled = true;
        canvasInGame.gameObject.SetActive(false);

        canvasComplete.enabled = true;
        canvasComplete.gameObject.SetActive(false);

        canvasCompletionState.enabled = true;
        canvasCompletionState.gameObject.SetActive(false);
	}

    IEnumerator Start()
    {
        yield return true;
        InitLevel();
    }

    void InitLevel()
    {
        int starCount;
        // The star count comes from the best result for the current mode, so infoStars must hold
        // at least that many entries.
        if (gameManager._Track._TrackType == TrackType.bestTime)
        {
            starCount = gameManager._Track.StarsBestTime;
        }
        else
	    {
	        starCount = gameManager._Track.StarsBestDrift;
	    }


        for ( int i = 0; i < starCount; i++ )
        {
            infoStars[i].gameObject.SetActive(true);
        }

        messageInGameGroup.SetActive(false);

        // The mode sub-checks read GameData.CurrentTrack, while the type, best result and targets
        // come from gameManager._Track.
        if (gameManager._Track._TrackType == TrackType.bestTime)
        {
            _TrackType = "TIME ATTACK";
            infoTrackType.text = "TIME ATTACK";
            // A best time that is not below Track.maxTime shows as a placeholder instead of a
            // formatted time.
            infoBest.text = gameManager._Track.BestTime < Track.maxTime ? Misc.FormatTime(gameManager._Track.BestTime) : "- : -- : ---";

            if (GameData.CurrentTrack._TimeAttackMode == TimeAttackMode.checkpoints)
            {
                infoFields[0].text = "TIME ATTACK - CHECKPOINTS";
                infoFields[1].text = "CHECK ALL THE CHECKPOINTS AS FAST AS POSSIBLE";
                infoFields[2].text = "* COLLECT NITROS AND MOVE OVER BOOST FIELDS TO SPEED UP\n* WATCH OUT FOR OBSTACLES";

                CheckpointsManager cpManager = FindObjectOfType<CheckpointsManager>();
                // The checkpoint counter appears only if a CheckpointsManager exists in the scene;
                // it starts at 0 / N, where N is that manager's checkpoint count.
                if (cpManager != null)
                {
                    group_Checkpoints.SetActive(true);
                    group_Checkpoints.transform.GetChild(1).GetComponent<Text>().text = "0 / " + cpManager.CheckpointsCount;
                }
                else
                {
                    group_Checkpoints.SetActive(false);
                }
            }
            else if (GameData.CurrentTrack._TimeAttackMode == TimeAttackMode.toFinishLine)
            {
                infoFields[0].text = "TIME ATTACK - TO FINISH LINE";
                infoFields[1].text = "REACH THE FINISH LINE AS FAST AS POSSIBLE";
                infoFields[2].text = "* COLLECT NITROS AND MOVE OVER BOOST FIELDS TO SPEED UP\n* WATCH OUT FOR OBSTACLES";
            }
            else if (GameData.CurrentTrack._TimeAttackMode == TimeAttackMode.laps)
            {
                infoFields[0].text = "TIME ATTACK - LAPS";
                infoFields[1].text = "COMPLETE THE LAPS AS FAST AS POSSIBLE";
                infoFields[2].text = "* COLLECT NITROS AND MOVE OVER BOOST FIELDS TO SPEED UP\n* WATCH OUT FOR OBSTACLES";

                if (group_Laps != null)
                {
                    group_Laps.transform.GetChild(1).GetComponent<Text>().text = "0 / " + GameData.CurrentTrack.lapsToComplete;
                    group_Laps.SetActive(true);
                }
            }

            // Exactly five targets are written, so infoTargets, infoTargetCoins and the track's
            // target arrays each need at least five entries.
            for (int i = 0; i < 5; i++)
            {
                infoTargetCoins[i].text = Misc.FormatCash(gameManager._Track.TargetCoins[i]);
                infoTargets[i].text = Misc.FormatTimeShort(gameManager._Track.TargetTimes[i]);
            }

            // Time attack hides every score group and the drift multiplier; the drift branch
            // leaves those groups as they are set in the scene.
            group_TotalScore.SetActive(false);
            group_DriftScore.SetActive(false);
            group_AirTime.SetActive(false);
            group_OnTrack.SetActive(false);
            group_Other.SetActive(false);

            ManageDriftMultiplier(false);

        }
        else if (gameManager._Track._TrackType == TrackType.highScore)//drift
        {
            // Only highScore reaches this point; a type that is neither leaves the panel and
            // labels untouched.
            _TrackType = "DRIFT";
            infoTrackType.text = "DRIFT";
            infoBest.text = Misc.FormatPoints(gameManager._Track.BestScore);

            DriftScore = "0";
            TotalScore = "0";

            // Drift reuses the time attack mode field: checkpoints mode is presented as free roam,
            // and no checkpoint counter is shown.
            if (GameData.CurrentTrack._TimeAttackMode == TimeAttackMode.checkpoints)
            {
                infoFields[0].text = "DRIFT - FREE ROAM";
                infoFields[1].text = "MAKE AS HIGHER SCORE AS POSSIBLE WHILE DRIFTING FREELY WHERE POSSIBLE";
                infoFields[2].text = "* IF YOU SCRATCH THE CAR THE SCORE WILL BE RESET!\n* STABILITY CONTROLS ARE DISABLES IN THIS MODE";
            }
            else if (GameData.CurrentTrack._TimeAttackMode == TimeAttackMode.toFinishLine)
            {
                infoFields[0].text = "DRIFT - TO FINISH LINE";
                infoFields[1].text = "REACH THE FINISH LINE AND MAKE AS HIGHER SCORE AS POSSIBLE";
                infoFields[2].text = "* IF YOU SCRATCH THE CAR THE SCORE WILL BE RESET!\n* STABILITY CONTROLS ARE DISABLES IN THIS MODE";
            }
            else if (GameData.CurrentTrack._TimeAttackMode == TimeAttackMode.laps)
            {
                infoFields[0].text = "DRIFT - LAPS";
                infoFields[1].text = "COMPLETE THE LAPS AND MAKE AS HIGHER SCORE AS POSSIBLE";
                infoFields[2].text = "* IF YOU SCRATCH THE CAR THE SCORE WILL BE RESET!\n* STABILITY CONTROLS ARE DISABLES IN THIS MODE";

                if (group_Laps != null)
                {
                    group_Laps.transform.GetChild(1).GetComponent<Text>().text = "0 / " + GameData.CurrentTrack.lapsToComplete;
                    group_Laps.SetActive(true);
                }
            }

            for (int i = 0; i < 5; i++)
            {
                infoTargetCoins[i].text = Misc.FormatCash(gameManager._Track.TargetCoins[i]);
                infoTargets[i].text = Misc.FormatPoints(gameManager._Track.TargetScores[i]);
            }
        }
    }

    public void CheckpointChecked( int _checked, int totalCPs )
    {
        // This overwrites the second child's text, so 3 of 10 checked reads 3 / 10;
        // group_Checkpoints must be assigned.
        group_Checkpoints.transform.GetChild(1).GetComponent<Text>().text = _checked + " / " + totalCPs;
    }

    public void LapComplete( int currentLaps, int totalLaps )
    {
        // Uses the same layout as the checkpoint counter: lap 2 of 5 reads 2 / 5.
        group_Laps.transform.GetChild(1).GetComponent<Text>().text = currentLaps + " / " + totalLaps;
    }

    public string Coins
    {
        get
        {
            return coins.text;
        }
        set
        {
            coins.text = value;
        }
    }

    public string AirTmeScore 
    {
        get
        {
            return airTimeScore.text;
        }
        set
        {
           airTimeScore.text = value;
        }
    }

    public string OnTrackScore
    {
        get
        {
            return onTrackScore.text;
        }
        set
        {
            onTrackScore.text  =value;
        }
    }

    public string OtherScore
    {
        get
        {
            return otherScoreTotal.text;
        }
        set
        {
            otherScoreTotal.text = value;
        }
    }

    public void PrintInGameMessage( string _message)
    {
        // Switching the group off and on again makes its components get OnDisable and OnEnable
        // even when a message is already showing.
        messageInGameGroup.SetActive(false);
        messageInGameText.text = _message;
        messageInGameGroup.SetActive(true);

        // The hide is scheduled only if the group is actually visible. CancelInvoke restarts the
        // timer, so messages shown at 0 s and 2 s stay up until 5 s.
        if (messageInGameGroup.activeInHierarchy)
        {
            CancelInvoke("DisableMessageInGameGroup");
            Invoke("DisableMessageInGameGroup", 3f);
        }
    }

    public void LoadMenu()
    {
        // Time.timeScale is global and persists across scene loads, so it is reset to 1 before
        // handing off to GameManager.
        UnpauseGame();
        gameManager.LoadMenu();
    }

    public void GotoGarage()
    {
        UnpauseGame();
        gameManager.GotoGarage();
    }

    public void Restart()
    {
        UnpauseGame();
        gameManager.RestartLevel();
    }

    public void PauseGame()
    {
        // The paused event is raised before Time.timeScale drops to 0; UnpauseGame does the
        // reverse, restoring time before it raises the resumed event.
        EventsManager.GamePaused();
        canvasInGame.gameObject.SetActive(false);
        canvasPause.gameObject.SetActive(true);
        // Playing from normalized time 0 restarts the pause animation at its first frame on every
        // pause.
        canvasPause.GetComponent<Animator>().Play("PauseGame", 0, 0);
        Time.timeScale = 0;
    }

    public void UnpauseGame()
    {
        Time.timeScale = 1;
        canvasInGame.gameObject.SetActive(true);
        canvasPause.gameObject.SetActive(false);
        EventsManager.GameUnpaused();
    }

    void DisableMessageInGameGroup()
    {
        messageInGameGroup.SetActive(false);
    }

    public void ManageCanvasInfo(bool state)
    {
        // Each managed canvas must carry a CanvasGroupControl component, because visibility here
        // goes through that component.
        CanvasInfo.GetComponent<CanvasGroupControl>().SetActive(state);
    }

    public void ManageCanvasIngame(bool state)
    {
        CanvasIngame.GetComponent<CanvasGroupControl>().SetActive(state);
    }

    public void ManageCanvasComplete(bool state)
    {
        canvasComplete.GetComponent<CanvasGroupControl>().SetActive(state);
    }

    public void ManageCanvasCompletionState(bool state)
    {
        canvasCompletionState.GetComponent<CanvasGroupControl>().SetActive(state);
    }

    public void ManageDriftMultiplier(bool state)
    {
        // Toggles the parent of the multiplier text, so the whole block under that parent shows or
        // hides together.
        driftMulti.transform.parent.gameObject.SetActive(state);
    }

    public void SetupTargetTimes( float[] _targets )
    {
        // The loop runs over the label count, so _targets needs at least targets.Length entries;
        // any extra values are ignored.
        for( int i = 0; i < targets.Length; i++ )
        {
            targets[i].text = Misc.FormatTimeShort(_targets[i]);
        }
    }

    public void SetupTargetScores( int[] _targets )
    {
        for( int i = 0; i < targets.Length; i++)
        {
            targets[i].text = Misc.FormatPoints(_targets[i]);
        }
    }

    public void ShowGameOverPanel( CompletionState state )
    {
        // The state text is the second child of the completion canvas's first child, and its
        // Graphic is cast to Text.
        Text sText = canvasCompletionState.transform.GetChild(0).GetChild(1).gameObject.GetComponent<Graphic>() as Text;

        // Only timeIsUp and crashed set a message; any other state keeps the existing text.
        switch ( state )
        {
            case CompletionState.timeIsUp:

                sText.text = "TIME IS UP!";
                break;

            case CompletionState.crashed:

                sText.text = "CRASHED!";
                break;
        }

        sText.enabled = true;
        // Enabling the Animator starts the completion panel's animation.
        canvasCompletionState.GetComponent<Animator>().enabled = true;


    }

    public void ShowCompleteText()
    {
        // Enables the first child of the completion canvas's first child, next to the state text
        // used by ShowGameOverPanel.
        canvasCompletionState.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Graphic>().enabled = true;
    }

    public Canvas CanvasInfo
    {
        get
        {
            return canvasInfo;
        }
    }

    public Canvas CanvasIngame
    {
        get
        {
            return canvasInGame;
        }
    }

    public Canvas CanvasComplete
    {
        get
        {
            return canvasComplete;
        }
    }

    public Canvas CanvasCompletionState
    {
        get
        {
            return canvasCompletionState;
        }
    }

    public Text Best
    {
        get
        {
            return best;
        }
        private set
        {
            best = value;
        }
    }

    public Text Current
    {
        get
        {
            return current;
        }
        private set
        {
            current = value;
        }
    }

    public Text CoinsCurrent
    {
        get
        {
            return coinsCurrent;
        }
        private set
        {
            coinsCurrent = value;
        }
    }

    public Text CoinsTotal
    {
        get
        {
            return coinsTotal;
        }
        private set
        {
            coinsTotal = value;
        }
    }

    public void InitSessionCompleteData()
    {
        Track currentTrack = gameManager._Track;

        switch( currentTrack._TrackType)
        {
            case TrackType.bestTime:

                Best.text = currentTrack.BestTime < Track.maxTime ? Misc.FormatTime(currentTrack.BestTime) : "- : -- : ---";
                Current.text = Misc.FormatTime(currentTrack.CurrentTime);
                break;

            case TrackType.highScore:

                Best.text = Misc.FormatPoints( currentTrack.BestScore );
                Current.text = Misc.FormatPoints(currentTrack.CurrentScore);

                break;
        }

        // This shows the balance without this session's coins: 1500 coins with 200 collected and
        // 300 target coins shows 1000. A negative result is clamped to 0.
        int tCoins = GameData.Coins - gameManager.CoinsCollected - gameManager.TargetCoins;

        if (tCoins < 0)
            tCoins = 0;

        coinsTotal.text =  Misc.FormatCash( tCoins );

        // The record badge is only switched on here, never off.
        if ( currentTrack.NewRecord )
        {
            newRecord.gameObject.SetActive(true);
        }
    }

    public void PostInitSessionCompleteData()
    {
        StartCoroutine("OnPostInitSessionCompleteData");
    }
    
    /// <summary>
    /// Reveals the coin tally in steps: collected coins, then stars after 0.5 s, earned coins after
    /// another 0.5 s and the total after 1 s. WaitForSeconds uses scaled time, so the sequence
    /// stalls while Time.timeScale is 0.
    /// </summary>
    IEnumerator OnPostInitSessionCompleteData()
    {
        Track currentTrack = gameManager._Track;
        // The total is computed once here, so 200 collected and 300 target coins show 200, then +
        // 300, then 500.
        int cCoins = gameManager.CoinsCollected + gameManager.TargetCoins;
        coinsCurrent.text = gameManager.CoinsCollected > 0 ? Misc.FormatCash(gameManager.CoinsCollected) : "0";
        coinsCurrentLabel.text = "COLLECTED";
        coinsCurrent.GetComponent<CanvasGroupControl>().FadeIn();

        yield return new WaitForSeconds(.5f);

        // Sets the active state of the first StarsCurrent entries of stars, so that array must
        // have at least that many entries.
        for (int i = 0; i < currentTrack.StarsCurrent; i++ )
        {
            stars[i].gameObject.SetActive(trackType);
        }

        yield return new WaitForSeconds(.5f);

        coinsCurrent.text = gameManager.TargetCoins > 0 ? "+ " + Misc.FormatCash(gameManager.TargetCoins) : "0";
        coinsCurrentLabel.text = "EARNED";
        coinsCurrent.GetComponent<CanvasGroupControl>().FadeIn();

        yield return new WaitForSeconds(1f);

        coinsCurrent.text = cCoins > 0 ? Misc.FormatCash(cCoins) : "0";
        coinsCurrentLabel.text = "TOTAL";
        coinsCurrent.GetComponent<CanvasGroupControl>().FadeIn();

        // The video button appears only when the run brought in coins.
        if (cCoins > 0)
        {
            yield return new WaitForSeconds(.05f);         
            btn_WatchVideo.gameObject.SetActive(true);
        }
    }

    public void DoubleCoins( int _value )
    {
        // Shows whatever value the caller passes and replays the fade; no doubling is done here.
        coinsCurrent.text = Misc.FormatCash(_value);
        coinsCurrent.GetComponent<CanvasGroupControl>().FadeIn();
    }

    public string _TrackType
    {
        get
        {
            return trackType.text;
        }

        // Writes both track type labels, while the getter reads only the first.
        set
        {
            trackType.text = value;
            trackType2.text = value;
        }
    }

    public string DriftScore
    {
        get
        {
            return driftScore.text;
        }
        set
        {
            driftScore.text = value;
        }
    }

    public string DriftMulti
    {
        get
        {
            return driftMulti.text;
        }
        set
        {
            driftMulti.text = value;
        }
    }

    public Image DriftMultiProgressBar
    {
        get
        {
            return driftMultiProgressBar;
        }
    }

    public string TotalScore
    {
        get
        {
            return totalScore.text;
        }
        set
        {
            totalScore.text = value;
        }
    }

    public string Timer
    {
        get
        {
            return timer.text;
        }
        set
        {
            timer.text = value;
        }
    }

    public void UpdateTimer(float normalizedTime, float step)
    {
        // fillAmount takes a value from 0 to 1, so normalizedTime must already be scaled to that
        // range.
        timerProgress.fillAmount = normalizedTime;
        // Turns the hand by step degrees per second, clockwise for a positive step; with step 6 it
        // makes a full turn every 60 s. Scaled deltaTime stops it while the game is paused.
        timerHand.transform.Rotate(Vector3.forward, -step * Time.deltaTime);

        
    }

    public RCC_DashboardInputs RCCDashBoard
    {
        get
        {
            return rccDashBoard;
        }
    }
}
