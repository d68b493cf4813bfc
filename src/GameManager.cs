/*
 * Runs a single race session from spawn to results. Start places the chosen car at the first
 * child's position and waits. The Start button then launches StartPlaying, which picks a count-up
 * Timer for best-time tracks or a CountDown for high-score tracks; both raise the session flag and
 * stop when it clears or time runs out. Each frame, high-score totals are pulled from the car and
 * pushed to the UI through the property setters. Crashed, SessionComplete and GameOver fix one
 * completion state, PostSessionComplete plays the results, and a rewarded video routed through
 * AdsManager can double the coins.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityStandardAssets.CrossPlatformInput;

[Serializable]
public class GameManager : MonoBehaviour
{
    #region COMPONENTS

    [SerializeField]
    UIManager uiManager;
    #endregion

    #region SCORE

    [SerializeField]
    int totalScore;

    [SerializeField]
    int coinsScore;

    [SerializeField]
    int driftScore, otherScore, airTimeSCore, onTrackScore;

    [SerializeField]
    int driftMulti;

    [SerializeField]
    float driftMultiProgress;

    #endregion

    Track track;
    float raceTime;
    bool sessionRunning;
    Car player;

    CompletionState completionState;
    float timePassed;

    float normalizedTimer;
    int lapsCompleted;

    AdsManager adsManager;

    UnityAction rewardedVideoComplete;
    UnityAction rewardedVideoFailed;

    VideoPlayFailReason failReason;

    private void Awake()
    {
        // ShowAd repeats this lookup if it found nothing here.
        adsManager = FindObjectOfType<AdsManager>();

        if (!uiManager)
            uiManager = FindObjectOfType<UIManager>();

        // Starts as playing, so exactly one of Crashed, SessionComplete or GameOver can later
        // claim the ending.
        completionState = CompletionState.playing;
        
        Reset();
    }

    // Use this for initialization      
    void Start()
    {
        track = GameData.CurrentTrack;

        // The first child marks the spawn point. Its position is added to the car prefab's own
        // position, and the car faces along the child's forward axis.
        Transform sp = transform.GetChild(0);

        Vector3 pos = Vector3.zero;
        Quaternion rot = Quaternion.identity;

        if (sp)
        {
            pos = sp.position;
            rot = Quaternion.LookRotation(sp.forward);
        }

        GameObject go = Instantiate(CarData.Current.car, CarData.Current.car.transform.position + pos, rot);
        player = go.GetComponent<Car>();

        raceTime = track.RaceTime;
        uiManager.ManageCanvasInfo(true);

        // -1 asks Unity for the platform's default frame rate instead of a fixed cap.
        Application.targetFrameRate = -1;
    }

    private void OnDisable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (CrossPlatformInputManager.GetButtonUp("Start"))
        {
            StartCoroutine(StartPlaying());
        }

        if (CrossPlatformInputManager.GetButtonUp("Restart"))
            RestartLevel();

        if (CrossPlatformInputManager.GetButtonUp("LoadMenu"))
        {
            GameData.Instance.menuToLoad = GoToMenu.mainMenu;
            LoadMenu();
        }

        if (CrossPlatformInputManager.GetButtonUp("GotoGarage"))
        {
            GameData.Instance.menuToLoad = GoToMenu.garage;
            GotoGarage();
        }

        if(CrossPlatformInputManager.GetButtonUp("ShowRewardedVideo"))
        {
            // A rewarded video is offered only once the session flag has been cleared, which
            // Crashed and SessionComplete do.
            if (!sessionRunning)
            {
                TryShowingAd("rewarded");
            }
            else
            {
                Debug.Log("Can not show ad - the session has not been completed");
            }
        }

        switch (track._TrackType)
        {
            case TrackType.bestTime:
                break;
            case TrackType.highScore:
                if (sessionRunning)
                {
                    DriftScore = player.DriftScore;
                    DriftMulti = player.DriftMulti;
                    DriftMultiProgress = player.DriftMultiProgress;
                    AirTimeScore = player.AirTimeScore;
                    // Only drift points are multiplied. For example, drift 200, multiplier 3, air
                    // time 50 and other 100 give 200 × 3 + 50 + 100 = 750.
                    TotalScore = DriftScore * driftMulti + AirTimeScore + OtherScore;
                }
                break;
        }
    }

    IEnumerator CountDown()
    {
        sessionRunning = true;
        GameData.sessionRunning = sessionRunning;
        EnablePlayer();

        // Counts down from the track's race time. StartPlaying set raceTime to the same value, so
        // the normalized timer starts at 1.
        timePassed = track.RaceTime;

        string time = string.Empty;

        bool bTimePassed = false;

        while (true)
        {
            timePassed -= Time.deltaTime;

            TimeSpan t = TimeSpan.FromSeconds(timePassed);
            time = Misc.FormatTime(t);
            uiManager.Timer = time;

            normalizedTimer = timePassed / raceTime;
            // Lerp(1, 0, n) is 1 − n clamped to 0..1, so the dial fills as time drains: with 90
            // seconds and 30 left, n is about 0.33 and the dial shows about 0.67. The second
            // argument is degrees per second of race, which is 4 for 90 seconds.
            uiManager.UpdateTimer(Mathf.Lerp(1, 0, normalizedTimer), 360 / raceTime);

            if (timePassed < 0)
            {
                bTimePassed = true;
                break;
            }

            // Crashed or SessionComplete clear the flag, which ends the loop without taking the
            // time-out branch.
            if (!sessionRunning)
                break;

            yield return null;
        }

        if (bTimePassed)
        {
            // The display is pinned to zero because the final frame normally takes the remaining
            // time below zero.
            TimeSpan t = TimeSpan.FromSeconds(0);
            time = Misc.FormatTime(t);
            uiManager.Timer = time;

            // What expiring time means depends on the mode: surviving until out and free roam
            // (checkpoints, scored by drifting alone) complete the session, finish line and laps fail it.
            if (track._TimeAttackMode == TimeAttackMode.untilOut)
                SessionComplete();
            else if (track._TimeAttackMode == TimeAttackMode.checkpoints)
                SessionComplete();
            else if (track._TimeAttackMode == TimeAttackMode.toFinishLine)
                GameOver();
            else if (track._TimeAttackMode == TimeAttackMode.laps)
                GameOver();
        }
    }

    IEnumerator Timer()
    {
        sessionRunning = true;
        GameData.sessionRunning = sessionRunning;
        EnablePlayer();
        
        // Counts up from zero against raceTime, which for best-time tracks is the first target
        // time plus five seconds.
        timePassed = 0;

        string time = string.Empty;

        bool bTimePassed = false;

        while (true)
        {
            timePassed += Time.deltaTime;

            TimeSpan t = TimeSpan.FromSeconds(timePassed);
            time = Misc.FormatTime(t);
            uiManager.Timer = time;

            normalizedTimer = timePassed / raceTime;
            // Here the dial fills directly with elapsed time: 20 seconds of a 45-second limit
            // gives about 0.44.
            uiManager.UpdateTimer(normalizedTimer, 360 / raceTime);
           
            if (timePassed > raceTime)
            {
                bTimePassed = true;
                break;
            }

            if (!sessionRunning)
                break;

            yield return null;
        }

        if (bTimePassed)
        {
            // Clamps the shown time to the limit, because the frame that crossed it overshoots,
            // and then ends the run as time up.
            timePassed = raceTime;
            TimeSpan t = TimeSpan.FromSeconds(timePassed);
            time = Misc.FormatTime(t);
            uiManager.Timer = time;
            
            GameOver();
        }
    }
    #region SESSION EVENTS

    public void Reset()
    {
        // Clears every score except coins, so a scratch in high-score mode wipes drift, air and
        // other points but keeps collected coins; the multiplier progress bar is also left
        // untouched.
        TotalScore = 0;
        DriftScore = 0;
        OnTrackScore = 0;
        OtherScore = 0;
        DriftMulti = 0;
        AirTimeScore = 0;
        Debug.Log("Game Manager Gets Reset()");
    }

    public void CoinCollected(CoinType cType)
    {
        switch (cType)
        {
            case CoinType.single:
                // Single coins add 1, double coins 2 and big coins 100; the UI label and the
                // pickup sound follow after the switch.
                CoinsScore += 1;
                break;
            case CoinType.doulbe:
                CoinsScore += 2;
                break;
            case CoinType.big:
                CoinsScore += 100;
                break;
        }
        
        uiManager.Coins = CoinsScore.ToString();
        AudioManager.CoinCollected();
    }

    public void NitroCollected()
    {
        player.NitroCollected();
    }

    public void CarScratched()
    {
        // Scratches cost points only on high-score tracks; best-time tracks ignore them.
        if (track._TrackType == TrackType.highScore)
        {
            uiManager.PrintInGameMessage("SCORE RESET");
            Reset();
        }
    }

    public void Crashed()
    {
        // Whichever ending arrives first wins, and later calls to Crashed, SessionComplete or
        // GameOver return here without effect.
        if (completionState != CompletionState.playing)
            return;

        completionState = CompletionState.crashed;

        // The crash counter lives on GameData and, because of the guard above, rises at most once
        // per session.
        GameData.TotalCrashes++;

        // As on completion, clearing sessionRunning ends the running timer loop.
        sessionRunning = false;
        GameData.sessionRunning = sessionRunning;
        StopPlayer();

        StartCoroutine("PostSessionComplete");
    }

    public void SessionComplete()
    {
        if (completionState != CompletionState.playing)
            return;

        completionState = CompletionState.complete;

        // The results coroutine is started before the flag is cleared and the car is stopped, so
        // its first steps run immediately, up to its first yield.
        StartCoroutine("PostSessionComplete");
        sessionRunning = false;
        GameData.sessionRunning = sessionRunning;
        StopPlayer();
    }

    public void GameOver()
    {
        if (completionState != CompletionState.playing)
            return;

        completionState = CompletionState.timeIsUp;

        // The timer loops call this after they have already left their loop, so clearing the flag
        // is not needed to stop them.
        StopPlayer();
        StartCoroutine("PostSessionComplete");
    }

    void EnablePlayer()
    {
        player.SessionStarts();
    }

    void StopPlayer()
    {
        player.Complete();
    }

    /// <summary>
    /// Completion records time and score on the track, sets up the target times or scores, raises
    /// game over, and then steps the UI through completion text, the state panel and the results
    /// panel over about 3.5 seconds. Time up and crash instead mark the track failed and show the
    /// game-over panel at once, with an interstitial attempted one second later.
    /// </summary>
    IEnumerator PostSessionComplete()
    {
        if (completionState == CompletionState.complete)
        {
            track.InitCompleteData(TimePassed, TotalScore);

            switch (track._TrackType)
            {
                case TrackType.bestTime:
                    uiManager.SetupTargetTimes(track.TargetTimes);
                    break;
                case TrackType.highScore:
                    uiManager.SetupTargetScores(track.TargetScores);
                    break;
            }

            EventsManager.GameOver(completionState);
            // Only the completed branch notifies GameData; the failure branch raises the event
            // alone.
            GameData.OnGameOver(completionState);

            uiManager.InitSessionCompleteData();

            yield return null;

            uiManager.ShowCompleteText();

            yield return new WaitForSeconds(0.25f);

            uiManager.ManageCanvasIngame(false);

            yield return new WaitForSeconds(0.25f);

            uiManager.ManageCanvasCompletionState(true);

            yield return new WaitForSeconds(2f);

            uiManager.ManageCanvasCompletionState(false);

            uiManager.ManageCanvasComplete(true);

            yield return new WaitForSeconds(1f);

            uiManager.PostInitSessionCompleteData();
        }
        else if(completionState==CompletionState.timeIsUp || completionState==CompletionState.crashed)
        {
            track.Failed();

            EventsManager.GameOver(completionState);

            // Invoke by name delays the interstitial call by one second, and AdsManager still
            // applies its own conditions before showing one.
            Invoke("TryShowStaticAd", 1f);

            uiManager.ManageCanvasIngame(false);
            uiManager.ManageCanvasCompletionState(true);
            uiManager.ShowGameOverPanel(completionState);
        }
    }

    void TryShowStaticAd()
    {
            adsManager.ShowStaticInterstitial();
    }

    IEnumerator StartPlaying()
    {
        uiManager.ManageCanvasInfo(false);
        uiManager.ManageCanvasIngame(true);

        switch (track._TrackType)
        {
            case TrackType.bestTime:
                // Best-time tracks get the first target time plus five seconds, so a 40-second
                // target gives 45 seconds before time is up. High-score tracks use the track's
                // race time as their countdown.
                raceTime = track.TargetTimes[0] + 5;
                // The clock starts one second after the in-game canvas is shown.
                yield return new WaitForSeconds(1f);
                StartCoroutine(Timer());
                break;
            case TrackType.highScore:
                raceTime = track.RaceTime;
                yield return new WaitForSeconds(1f);
                StartCoroutine(CountDown());
                break;
        }
    }

    public void LapCompleted()
    {
        lapsCompleted++;
        uiManager.LapComplete(lapsCompleted, track.lapsToComplete);

        // With three laps to complete, the second lap shows the one-lap warning and the third ends
        // the session.
        if (lapsCompleted == track.lapsToComplete - 1)
            uiManager.PrintInGameMessage("ONE LAP TO GO!");

        if (lapsCompleted == track.lapsToComplete)
            SessionComplete();
    }

    #endregion

    #region MAIN FUNCTIONS

    public void RestartLevel()
    {
        LoadingScreen.ShowLoadingScreen();
        // Reloads the active scene by build index, which rebuilds this manager and starts its
        // session state from scratch.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadMenu()
    {
        LoadingScreen.ShowLoadingScreen();
        SceneManager.LoadScene("Levels");
    }

    public void GotoGarage()
    {
        LoadingScreen.ShowLoadingScreen();
        SceneManager.LoadScene("Garage");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    #endregion

    #region PROPERTIES

    public TrackType _TrackType
    {
        get { return track._TrackType; }
    }

    public float TimePassed
    {
        get { return timePassed; }
    }

    public int CoinsScore
    {
        get { return coinsScore; }
        private set { coinsScore = value; }
    }

    public int CoinsCollected
    {
        get { return coinsScore; }
    }

    public int TargetCoins
    {
        get { return track.TargetCoinsEarned; }
    }

    public int AirTimeScore
    {
        get
        {
            return airTimeSCore;
        }

        private set
        {
            airTimeSCore = value;
            uiManager.AirTmeScore = value + "";
        }
    }

    public int TotalScore
    {
        get
        {
            return totalScore;
        }

        private set
        {
            totalScore = value;
            // Formatted by Misc.FormatPoints, whereas drift and air-time scores are shown as raw
            // integers.
            uiManager.TotalScore =  Misc.FormatPoints(totalScore);
        }
    }

    public void AddOtherScore(int _scoreCurrent, ScoreType _type)
    {
        // Every score type adds to OtherScore; only near misses and object pickups also print a
        // message.
        OtherScore += _scoreCurrent;

        switch (_type)
        {
            case ScoreType.buildingDestroyed:
                break;
            case ScoreType.lampPostDestroyed:
                break;
            case ScoreType.nearMiss:
                uiManager.PrintInGameMessage("NEAR MISS");                
                break;
            case ScoreType.objectPickUp:
                uiManager.PrintInGameMessage("OBJECT PICK UP");
                break;
            case ScoreType.mulyiplierForFindingPowerUp:
                break;
            case ScoreType.multiplierForOffRoad:
                break;
            case ScoreType.trafficLightBroken:
                break;
            case ScoreType.traficCarHit:
                break;
            case ScoreType.treeDestroyed:
                break;
            default:
                break;
        }
    }

    public int OtherScore
    {
        get
        {
            return otherScore;
        }

        private set
        {
            otherScore = value;
            uiManager.OtherScore = Misc.FormatPoints(otherScore);
        }
    }

    public int DriftScore
    {
        get
        {
            return driftScore;
        }

        private set
        {
            driftScore = value;
            uiManager.DriftScore = value + "";
        }
    }

    public int OnTrackScore
    {
        get
        {
            return onTrackScore;
        }

        private set
        {
            onTrackScore = value;
            uiManager.OnTrackScore = value + "";
        }
    }

    public int DriftMulti
    {
        get
        {
            return driftMulti;
        }

        private set
        {
            driftMulti = value;
            // Shown with a leading x, so a multiplier of 3 reads "x3".
            uiManager.DriftMulti = "x" + value;
        }
    }

    public float DriftMultiProgress
    {
        get { return driftMultiProgress; }
        private set
        {
            driftMultiProgress = value;
            // Image.fillAmount works in the range 0 to 1, so the car's progress value sets the
            // filled fraction of the bar.
            uiManager.DriftMultiProgressBar.fillAmount = driftMultiProgress;
        }
    }

    public Track _Track
    {
        get { return track; }
    }

    public int TrackID
    {
        get
        {
            // Returns -1 when no track is assigned, as before Start has run.
            return track ? track.TrackID : -1;
        }
    }

    #endregion

    #region ADVERTISEMENT
    public void TryShowingAd(string _type)
    {
        // Both accepted strings request a rewarded video, and any other string does nothing.
        if (_type == "rewarded")
        {
            ShowAd(AdType.rewardedVideo);
        }
        else if (_type == "video")
        {
            ShowAd(AdType.rewardedVideo);
        }
    }

    public void ShowAd(AdType adType)
    {
        if (!adsManager)
            adsManager = FindObjectOfType<AdsManager>();

        if (!adsManager)
        {
            Debug.Log("Ads Manager is missing");
            return;
        }

        // The delegates are kept in fields and handed to AdsManager, which stores them and calls
        // one when the video finishes, is skipped or fails.
        rewardedVideoComplete = RewardedVideoComplete;
        rewardedVideoFailed = RewardedVideoFailed;

        // The failure callback reads the reason from the ads manager, which sets it on every path.
        adsManager.TryShowingAd(adType, rewardedVideoComplete, rewardedVideoFailed, ref failReason);
    }

    private void RewardedVideoComplete()
    {
        Notifier.Notify("COINS DOUBLED", 1.5f);
        // StartCoroutine by name passes 1.5 as the wait, so the coins are granted after the notice
        // has shown for that long.
        StartCoroutine("DoubleCoins", 1.5f);
    }

    void RewardedVideoFailed()
    {
        // A skipped video is only logged, while every other known reason shows the player a
        // notice.
        switch (adsManager.FailedReason)
        {
            case VideoPlayFailReason.noInternet:
                Notifier.Notify("COULD NOT PLAY VIDEO !\nNO INTERNET CONNECTION!", 3f);
                break;
            case VideoPlayFailReason.noVideoLoaded:
                Notifier.Notify("COULD NOT PLAY VIDEO !\nNO VIDEO LOADED!", 3f);
                break;
            case VideoPlayFailReason.videoSkipped:
                Debug.Log("VIDEO WAS SKIPPED");
                break;
            case VideoPlayFailReason.videoFailed:
                Notifier.Notify("COULD NOT PLAY VIDEO !\nUNKNOWN ERROR. TRY NEXT TIME!", 3f);
                break;
            case VideoPlayFailReason.notInitialized:
                Notifier.Notify("COULD NOT PLAY VIDEO !\nAD SERVIES NOT INITIALIZED. TRY NEXT TIME!", 3f);
                break;
            default:
                break;
        }
    }

    IEnumerator DoubleCoins(float waitValue)
    {
        yield return new WaitForSeconds(waitValue);
        Debug.Log(CoinsCollected + TargetCoins);
        // Adds collected plus target coins to the saved total, while the UI shows twice that sum:
        // 30 collected and a 20-coin target add 50 and display 100.
        GameData.Instance.AddCoint(CoinsCollected + TargetCoins);
        uiManager.DoubleCoins((CoinsCollected + TargetCoins) * 2);
    }
    #endregion
}
