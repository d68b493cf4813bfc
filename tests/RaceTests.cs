/*
 * Plays the race scenes through host commands. Levels and StartRace load a track from the levels
 * menu, and Go waits out the lead-in. touch and hit stand in for driving through triggers and
 * colliding. The HUD, GameData and the Track asset from Resources are then read back. Do fails on
 * any host output, so CheckpointsGoInOrderAndTheLastCompletes calls Run where it needs the printed
 * refusal. Tests that play two races call Restart between them. The rules section calls Track and
 * GameData directly to fix star thresholds, records, play counts and payouts.
 */
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The levels menu and the race jobs (13-26), then the rules they rest on.</summary>
public class RaceTests : World
{
    // ---- helpers ---------------------------------------------------------------------------------

    /// <summary>Host commands that must all reach their target (the host prints nothing then).</summary>
    static void Do(params string[] lines) => Assert.Equal("", Run(lines).Trim());

    /// <summary>
    /// Half a second lets the levels scene load before the next tap.
    /// </summary>
    static void Levels() => Do("tap btn_LoadLevels", "wait 0.5");

    /// <summary>From the garage or the levels menu, starts TRACK in mode "Time" or "Drift".</summary>
    static void StartRace(int track, string mode)
    {
        if (Scene() == "Garage") Levels();
        // Track ids are padded to two digits, so track 1 with Time taps Track_01/btn_Time.
        Do($"tap Track_{track:00}/btn_{mode}", "wait 0.5");
    }

    /// <summary>Taps Start and waits past the one-second lead-in: the clock runs.</summary>
    static void Go() => Do("tap Start", "wait 1.5");

    /// <summary>
    /// The touches come in the order the game requires; out-of-order touches are refused.
    /// </summary>
    static void Checkpoints() => Do("touch Checkpoint_01", "touch Checkpoint_02", "touch Checkpoint_03");

    static string Card(int track, string field) =>
        Obj($"Track_{track:00}").transform.Find(field).GetComponent<Text>().text;

    /// <summary>
    /// The first active object tagged Player; inactive ones are skipped.
    /// </summary>
    static GameObject Car() => Player.Objects.First(o => o.activeInHierarchy && o.CompareTag("Player"));

    static Vector3 Velocity() => Car().GetComponent<Rigidbody>().velocity;

    /// <summary>
    /// Loads the same Track asset the game updates, so records and play counts can be checked
    /// without the UI.
    /// </summary>
    static Track Asset(int id) => Resources.Load<Track>($"Data/TracksData/Track_{id:00}");

    static bool Completed() => Get<Text>("txt_Complete").enabled;

    /// <summary>
    /// Returns an empty string while the state label is disabled, so a race still running reads as
    /// empty.
    /// </summary>
    static string State() => Get<Text>("txt_State").enabled ? TextOf("txt_State") : "";

    // ---- jobs ------------------------------------------------------------------------------------

    [Fact]
    public void LevelsMenuFillsEveryCardAndShowsGamesAndCrashes()
    {
        StartRace(1, "Time");
        Go();
        // A hit of 30 crashes the run. Track 1 therefore gets one play and no best time, and one
        // game and one crash are counted.
        Do("hit Crate 30", "wait 0.5", "tap LoadMenu", "wait 0.5");
        Assert.Equal("Levels", Scene());
        string[] modes = { "CHECKPOINTS", "LAPS", "TO FINISH LINE", "" };
        for (int id = 1; id <= 4; id++)
        {
            Assert.Equal(id.ToString(), Card(id, "ui_TrackID"));
            Assert.Equal(modes[id - 1], Card(id, "ui_Track_Type"));
            Assert.Equal("- : -- : ---", Card(id, "ui_BestTime"));
            Assert.Equal(id == 1 ? "1" : "0", Card(id, "ui_TimedPlayedTime"));
            // Only track 4 is locked; its price reads 500.
            Assert.Equal(id == 4, Obj($"Track_{id:00}").transform.Find("levelLock").gameObject.activeSelf);
        }
        Assert.Equal("500", TextOf("PRICE"));
        Assert.Equal(GameData.TotalGameRuns.ToString(), TextOf("txt_TotalGamesPlayed"));
        Assert.Equal("1", TextOf("txt_TotalGamesPlayed"));
        Assert.Equal("1", TextOf("txt_TotalCrashes"));
    }

    [Fact]
    public void UnlockingTrack4TakesItsPriceAndIsSaved()
    {
        Levels();
        Do("tap Track_04/btn_Unlock");
        // The expected text is given exactly as the game writes it.
        Assert.StartsWith("NOT ENOUGHT COINS", TextOf("notifyText"));
        Do("tap btn_GoToGarage", "wait 0.5");
        // Two finished videos: 100 + 2 × 250 = 600.
        for (int i = 0; i < 2; i++)
        {
            Advertisement.LoadVideo(ShowResult.Finished);
            Do("tap btn_WatchVideo", "tap YES");
        }
        Assert.Equal("600", TextOf("txt_CoinsCount"));
        Levels();
        Do("tap Track_04/btn_Unlock", "tap YES");
        // 600 - 500 = 100, shown in the levels menu's own coin counter.
        Assert.Equal("100", TextOf("txt_Coins"));
        Assert.False(Obj("Track_04").transform.Find("levelLock").gameObject.activeSelf);
        DataSerializer.LoadTrackData(4, out TrackS saved);
        DataSerializer.LoadGameData(out GameDataS game);
        Assert.False(saved.isLocked);
        Assert.Equal(100, game.coins);
    }

    [Fact]
    public void TimeAndDriftButtonsLoadTheTrackWithTheirInfoPanel()
    {
        StartRace(1, "Time");
        Assert.Equal("Track_01", Scene());
        Assert.Equal("TIME ATTACK", TextOf("infoTrackType"));
        // Time mode on track 1 is the checkpoint variant with a 1:00 target. Drift on the same
        // track is free roam with a 100-point target and no checkpoint manager.
        Assert.Equal("TIME ATTACK - CHECKPOINTS", TextOf("infoField_0"));
        Assert.Equal("1:00", TextOf("infoTarget_0"));
        Assert.Equal("0 / 3", TextOf("txt_Checkpoints"));
        Assert.True(Obj("CheckpointsManager").activeSelf);
        Restart();
        StartRace(1, "Drift");
        Assert.Equal("Track_01", Scene());
        Assert.Equal("DRIFT", TextOf("infoTrackType"));
        Assert.Equal("DRIFT - FREE ROAM", TextOf("infoField_0"));
        Assert.Equal("100", TextOf("infoTarget_0"));
        Assert.False(Obj("CheckpointsManager").activeSelf);
    }

    [Fact]
    public void TimeAttackByCheckpointsShowsResultsStarsRecordAndPaysCoins()
    {
        StartRace(1, "Time");
        Go();
        // All three checkpoints are passed within the first second of the clock, then six seconds
        // let the results screen come up.
        Checkpoints();
        Do("wait 6");
        Assert.Equal("3 / 3", TextOf("txt_Checkpoints"));
        Assert.True(Obj("CANVAS_COMPLETE").activeSelf);
        Assert.Equal(Misc.FormatTime(Asset(1).BestTime), TextOf("best"));
        Assert.Equal(TextOf("best"), TextOf("current"));
        // Under a second beats the 35 s threshold, so all five stars and a first record. The
        // 50-coin target takes 100 to 150.
        Assert.StartsWith("0 : 00 :", TextOf("current"));
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(Obj("star_" + i).activeSelf));
        Assert.True(Obj("newRecord").activeSelf);
        Assert.Equal("50", TextOf("coinsCurrent"));
        Assert.Equal(150, GameData.Coins);
        Assert.Equal(1, Asset(1).TimesPlayedTime);
    }

    [Fact]
    public void LapsTrackCompletesAfterTwoLapsAndFinishLineTrackAfterOnePass()
    {
        StartRace(2, "Time");
        Go();
        // The opening WP0 starts the course and each WP0 after WP2 ends a lap, so the second and
        // third WP0 give 2 / 2.
        Do("touch WP0", "touch WP1", "touch WP2", "touch WP0", "touch WP1", "touch WP2", "touch WP0", "wait 0.1");
        Assert.Equal("2 / 2", TextOf("txt_Laps"));
        Assert.True(Completed());
        Restart();
        StartRace(3, "Time");
        Go();
        // On the point-to-point track one pass from WP0 to WP2 finishes.
        Do("touch WP0", "touch WP1", "touch WP2", "wait 0.1");
        Assert.True(Completed());
        Assert.Equal(1, Asset(3).TimesPlayedTime);
    }

    [Fact]
    public void TimeAttackEndsFiveSecondsPastTheFirstTargetAndRouteDriftFailsAtTimeUp()
    {
        StartRace(1, "Time");
        Go();
        // Go leaves about 0.5 s on the clock, so this reaches about 64.5 s, still under the 1:00
        // target plus 5 s.
        Do("wait 64");
        Assert.Equal("", State());
        Do("wait 1");
        Assert.Equal("TIME IS UP!", State());
        // One more second passes 65 s; the clock stops and shows exactly 1 : 05 : 000.
        Assert.Equal("1 : 05 : 000", TextOf("timer"));
        Assert.Equal(1, Asset(1).TimesPlayedTime);
        Assert.False(Completed());
        Restart();
        StartRace(3, "Drift");
        Go();
        // Drift counts down from a minute. On the route track, reaching zero is a time-up, unlike
        // free roam below, where it completes.
        Do("wait 61");
        Assert.Equal("0 : 00 : 000", TextOf("timer"));
        Assert.Equal("TIME IS UP!", State());
    }

    [Fact]
    public void DriftScoresAnglesAndAirTimeAScratchResetsThemAndFreeRoamCompletesAtTimeUp()
    {
        StartRace(1, "Drift");
        Go();
        // 2.5 s of driving scores 200 to 300 drift points at x2, and the total is drift × 2.
        Do("drive 10 30", "wait 2.5", "drive 0 0");
        int drift = int.Parse(TextOf("driftScore"));
        Assert.InRange(drift, 200, 300);
        Assert.Equal("x2", TextOf("driftMulti"));
        Assert.Equal(Misc.FormatPoints(drift * 2), TextOf("totalScore"));
        // One second airborne adds about 100 points, added to the total without the multiplier.
        Do("air on", "wait 1");
        Assert.InRange(int.Parse(TextOf("airTimeScore")), 90, 110);
        Assert.Equal(Misc.FormatPoints(drift * 2 + int.Parse(TextOf("airTimeScore"))), TextOf("totalScore"));
        // A hit of 5 is a scratch: every score and the multiplier go back to zero and x1, but the
        // race goes on. A hit of 20 crashes instead.
        Do("air off", "hit Crate 5");
        Assert.Equal(("0", "x1", "0", "0"), (TextOf("driftScore"), TextOf("driftMulti"), TextOf("airTimeScore"), TextOf("totalScore")));
        Assert.Equal("SCORE RESET", TextOf("messageInGameText"));
        Assert.StartsWith("0 : 55 :", TextOf("timer"));
        // 56 more seconds run the countdown to zero, which completes free roam; the first score is
        // then both current and best.
        Do("drive 10 30", "wait 56");
        Assert.Equal("0 : 00 : 000", TextOf("timer"));
        Assert.True(Completed());
        string score = TextOf("totalScore");
        Assert.NotEqual("0", score);
        Assert.Equal((score, score), (TextOf("current"), TextOf("best")));
        Assert.Equal(1, Asset(1).TimesPlayedDrift);
    }

    [Fact]
    public void AHardHitCrashesTheCarAndCountsACrash()
    {
        StartRace(1, "Time");
        Go();
        // An impact of 20 is enough to crash.
        Do("hit Crate 20", "wait 0.5");
        Assert.Equal("CRASHED!", State());
        string timer = TextOf("timer");
        Do("wait 1");
        // After the crash the timer stays frozen and the session is over.
        Assert.Equal((timer, false), (TextOf("timer"), GameData.sessionRunning));
        Assert.Equal(1, GameData.TotalCrashes);
        Assert.False(Car().GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal(1, Asset(1).TimesPlayedTime);
    }

    [Fact]
    public void AFailedRaceShowsACachedInterstitialOnlyOnceFiveMinutesHavePassed()
    {
        // An interstitial is cached first. After the first failure it is still there, so it was
        // not shown then.
        Chartboost.CacheForTest(CBLocation.HomeScreen);
        StartRace(1, "Time");
        Go();
        Do("hit Crate 20", "wait 1.5");
        Assert.True(Chartboost.hasInterstitial(CBLocation.HomeScreen));
        // 300 s later the second failure uses it and it is gone.
        Do("tap Restart", "wait 300");
        Go();
        Do("hit Crate 20", "wait 1.5");
        Assert.False(Chartboost.hasInterstitial(CBLocation.HomeScreen));
    }

    [Fact]
    public void CoinsNitroBoostFieldAndGateDoTheirPart()
    {
        StartRace(1, "Time");
        Go();
        // Coin values: single 1, double 2 (total 3), big 100 (total 103).
        Do("touch Coin_Single");
        Assert.Equal("1", TextOf("coins"));
        Do("touch Coin_Double");
        Assert.Equal("3", TextOf("coins"));
        Do("touch Coin_Big");
        Assert.Equal("103", TextOf("coins"));
        Do("touch GroundBoostField");
        // The boost field sets forward speed to 10, checked to three decimals.
        Assert.Equal(10f, Velocity().z, 3);
        Do("touch Nitro");
        Assert.Equal("1", TextOf("txt_NitrosCount"));
        Do("tap btn_Nitro");
        Assert.Equal("0", TextOf("txt_NitrosCount"));
        Do("wait 3.5");
        // 3.5 s after the nitro fires, forward speed is about 40.
        Assert.InRange(Velocity().z, 39f, 41f);
        Do("touch Unlocker", "wait 1.2");
        // The unlocker has lowered the gate to y = -2 within 1.2 s.
        Assert.Equal(-2f, Obj("Gate").transform.position.y, 2);
    }

    [Fact]
    public void PauseFreezesTheClockRestartReloadsAndTheWayBackLeadsToMenuOrGarage()
    {
        StartRace(1, "Time");
        Go();
        // The short wait lets the pause take effect before the timer is read.
        Do("tap btn_Pause", "wait 0.1");
        string time = TextOf("timer");
        Do("wait 1");
        Assert.Equal(time, TextOf("timer"));
        Assert.True(Obj("CANVAS_PAUSE").activeSelf);
        Do("tap btn_Unpause", "wait 0.5");
        Assert.NotEqual(time, TextOf("timer"));
        Do("tap btn_Pause", "tap btn_PauseRestart", "wait 0.5");
        // Restarting from pause reloads the track with the time scale back at 1 and the info panel
        // showing.
        Assert.Equal(("Track_01", 1f), (Scene(), Time.timeScale));
        Assert.True(Obj("CANVAS_INFO").activeSelf);
        Go();
        Do("tap btn_Pause", "tap btn_PauseLoadMenu", "wait 0.5");
        Assert.Equal("Levels", Scene());
        StartRace(1, "Time");
        Go();
        // GotoGarage on the crash screen opens the garage canvas directly rather than the main
        // menu.
        Do("hit Crate 30", "wait 0.5", "tap GotoGarage", "wait 0.5");
        Assert.Equal("Garage", Scene());
        Assert.True(Get<Canvas>("garageCanvas").enabled);
    }

    [Fact]
    public void AFinishedVideoAfterTheRaceDoublesItsCoins()
    {
        StartRace(1, "Time");
        Go();
        Checkpoints();
        Do("wait 6");
        // The race paid its 50 (100 to 150).
        Assert.Equal(150, GameData.Coins);
        Advertisement.LoadVideo(ShowResult.Finished);
        Do("tap ShowRewardedVideo", "wait 2");
        // The video pays the race's 50 again, so 200, and the race's coin line reads 100.
        Assert.Equal(200, GameData.Coins);
        Assert.Equal("100", TextOf("coinsCurrent"));
    }

    [Fact]
    public void CoinsUpgradesRecordsSettingsAndNameSurviveARestart()
    {
        StartRace(1, "Time");
        Go();
        Checkpoints();
        // Earns 150 and spends 50 on the first engine step; the audio volume and the name below
        // are also set, and each must come back after Restart.
        Do("wait 6", "tap GotoGarage", "wait 0.5", "tap btn_PowerUpgrade", "tap YES", "tap btn_LeaveGarage");
        Do("tap btn_Settings", "slide sld_Audio 0.25", "tap btn_ApplyAndClose");
        Do("tap btn_PlayerName", "type inputFIeld Ayla", "tap btn_Apply");
        // Taken before Restart so they can be compared with what the new start loads.
        string coins = GameData.Coins.ToString(), best = Misc.FormatTime(Asset(1).BestTime);
        Restart();
        Assert.Equal(coins, TextOf("txt_CoinsCount"));
        Assert.Equal(1, CarData.Current.EnginePowerUpgradeID);
        Assert.Equal(0.25f, Get<Slider>("sld_Audio").value, 3);
        // The saved volume reaches the music source as well as the slider.
        Assert.Equal(0.25f, Get<AudioSource>("musicSource").volume, 3);
        Assert.Equal("Ayla", TextOf("playerNameText"));
        Levels();
        Assert.Equal(best, Card(1, "ui_BestTime"));
        Assert.Equal("1", Card(1, "ui_TimedPlayedTime"));
    }

    [Fact]
    public void MusicPlaysInTheGaragePauseMutesItAndACoinSounds()
    {
        AudioSource music = Get<AudioSource>("musicSource"), sfx = Get<AudioSource>("sfxSource");
        AudioResources clips = AudioManager.Instance.audioResources;
        Assert.True(music.isPlaying);
        // Music runs from the start on the first track.
        Assert.Same(clips.musicTracks[0], music.clip);
        StartRace(1, "Time");
        Go();
        Do("tap btn_Pause");
        Assert.True(music.mute);
        Do("tap btn_Unpause", "touch Coin_Single");
        Assert.False(music.mute);
        // Exactly one one-shot: the coin's sound, the first collectable clip.
        Assert.Equal(1, sfx.oneShotCount);
        Assert.Same(clips.collectableSFX[0], sfx.lastOneShot);
    }

    [Fact]
    public void SceneHelpersDoTheirThingAsTheRaceRuns()
    {
        Assert.Equal(60, Application.targetFrameRate);                       // FrameRate, in Init
        StartRace(1, "Time");
        Transform billboard = Obj("Billboard").transform, cube = Obj("MovingCube").transform;
        billboard.position = new Vector3(-8.3f, 3.1f, 30.2f);
        Do("wait 1");
        Camera camera = Get<Camera>("RaceCamera");
        Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);      // EnableCameraDepthTexture
        float height = Mathf.Tan(30f * Mathf.Deg2Rad) * 2f;                 // CameraOverlay: 1 m ahead, fov 60
        // With fov 60 the half angle is 30°, so 1 m ahead the overlay is 2 × tan 30° ≈ 1.155 tall.
        Assert.Equal(height, Obj("Overlay").transform.localScale.y, 3);
        Assert.Equal(height * camera.aspect, Obj("Overlay").transform.localScale.x, 3);
        Assert.Equal(new Vector3(-8.3f, 3.1f, 30.2f), billboard.position);  // EditModeGridSnap: not while playing
        Assert.Contains("FPS :30", GUI.Labels);                              // Fps
        float x = cube.position.x;                                           // CubeMover: out 10 m, then back
        Do("wait 1");
        // The cube moves out at 2 m/s: +2 after one second.
        Assert.Equal(x + 2f, cube.position.x, 1);
        Do("wait 4");
        x = cube.position.x;
        Do("wait 0.5");
        // After five seconds in all it has covered the 10 m and turned back, so half a second
        // moves it 1 m the other way.
        Assert.Equal(x - 1f, cube.position.x, 1);
        Do("tap Billboard");                                                 // DisableRendererOnMouseDown
        Assert.False(Get<MeshRenderer>("Billboard").enabled);
        // A second tap turns the renderer on again.
        Do("tap Billboard");
        Assert.True(Get<MeshRenderer>("Billboard").enabled);
    }

    // ---- rules -----------------------------------------------------------------------------------

    [Fact]
    public void BestTimeStarsAtEachThresholdRecordOnlyWhenFasterPlaysCounted()
    {
        Track track = Asset(1);
        track._TrackType = TrackType.bestTime;
        // Thresholds are 35, 40, 45, 50 and 60 s: at or under 35 gives 5 stars and each later band
        // one fewer, so 40.5 gives 3 and over 60 none. Only the first 35 is a record; the closing
        // repeat equals it but does not beat it.
        var cases = new[] { (35f, 5, true), (35.5f, 4, false), (40f, 4, false), (40.5f, 3, false), (45f, 3, false),
            (45.5f, 2, false), (50f, 2, false), (50.5f, 1, false), (60f, 1, false), (60.5f, 0, false), (35f, 5, false) };
        foreach (var (time, stars, record) in cases)
        {
            track.InitCompleteData(time, 999);
            Assert.Equal((time, stars, record), (time, track.StarsCurrent, track.NewRecord));
        }
        // Eleven calls give eleven timed plays and no drift plays, and the save holds the same.
        Assert.Equal((35f, 5, 11, 0), (track.BestTime, track.StarsBestTime, track.TimesPlayedTime, track.TimesPlayedDrift));
        DataSerializer.LoadTrackData(1, out TrackS saved);
        Assert.Equal((35f, 5, 11), (saved.bestTime, saved.bestStarsTime, saved.timesPlayedTime));
    }

    [Fact]
    public void DriftStarsAtEachThresholdRecordOnlyWhenHigherPlaysCounted()
    {
        Track track = Asset(2);
        track._TrackType = TrackType.highScore;
        // 500 or more gives 5 stars, then 400, 300, 200 and 100 give 4 to 1, and under 100 none;
        // the repeated 500 is no record.
        var cases = new[] { (500, 5, true), (499, 4, false), (400, 4, false), (399, 3, false), (300, 3, false),
            (299, 2, false), (200, 2, false), (199, 1, false), (100, 1, false), (99, 0, false), (500, 5, false) };
        foreach (var (score, stars, record) in cases)
        {
            track.InitCompleteData(1f, score);
            Assert.Equal((score, stars, record), (score, track.StarsCurrent, track.NewRecord));
        }
        Assert.Equal((500, 5, 11, 0), (track.BestScore, track.StarsBestDrift, track.TimesPlayedDrift, track.TimesPlayedTime));
        // Drift runs leave the best time at maxTime.
        Assert.Equal(Track.maxTime, track.BestTime);
    }

    [Fact]
    public void FailedCountsAPlayInItsModeAndKeepsTheRecords()
    {
        Track track = Asset(1);
        track._TrackType = TrackType.bestTime;
        // Failed counts one play in the mode of the current track type and leaves best values and
        // stars untouched.
        track.Failed();
        Assert.Equal((1, 0), (track.TimesPlayedTime, track.TimesPlayedDrift));
        track._TrackType = TrackType.highScore;
        track.Failed();
        Assert.Equal((1, 1), (track.TimesPlayedTime, track.TimesPlayedDrift));
        Assert.Equal((Track.maxTime, 0, 0, 0), (track.BestTime, track.BestScore, track.StarsBestTime, track.StarsBestDrift));
        DataSerializer.LoadTrackData(1, out TrackS saved);
        Assert.Equal((1, 1), (saved.timesPlayedTime, saved.timesPlayedDrift));
    }

    [Fact]
    public void PayoutIsCollectedPlusTargetCoinsAndOnlyOnComplete()
    {
        StartRace(1, "Time");
        Go();
        // Coin_Big is collected, then the crash ends the run.
        Do("touch Coin_Big", "hit Crate 30", "wait 1");
        GameData.OnGameOver(CompletionState.crashed);
        GameData.OnGameOver(CompletionState.timeIsUp);
        // Later OnGameOver calls for crashed or timeIsUp pay nothing either, so coins stay 100.
        Assert.Equal(100, GameData.Coins);
        Do("tap Restart", "wait 0.5");
        Go();
        Do("touch Coin_Single", "touch Coin_Double", "touch Coin_Big");
        Checkpoints();
        Do("wait 1");
        // A completed run pays 100 held + 103 collected + 50 target = 253.
        Assert.Equal(100 + 103 + 50, GameData.Coins);
        Assert.Equal("100", TextOf("coinsTotal"));
    }

    [Fact]
    public void CircuitCountsALapOnTheWp0PassAfterTheLast()
    {
        StartRace(2, "Time");
        Go();
        // One pass WP0 to WP2 is not a lap yet; the lap counts on the next WP0.
        Do("touch WP0", "touch WP1", "touch WP2");
        Assert.Equal("0 / 2", TextOf("txt_Laps"));
        Do("touch WP0");
        Assert.Equal("1 / 2", TextOf("txt_Laps"));
        Assert.Equal("ONE LAP TO GO!", TextOf("messageInGameText"));
        Assert.False(Completed());
    }

    /// <summary>The car leaves waypoint NAME on its back side, driving the wrong way through it
    /// (the host's touch always leaves ahead, so the trigger exit is sent here as physics would).</summary>
    static void ExitBehind(string name)
    {
        Transform wp = Obj(name).transform;
        // Places the car 5 m behind the waypoint along its forward axis, so the exit is on the
        // wrong side.
        Car().transform.position = wp.position - wp.forward * 5f;
        // Sends the trigger exit to the waypoint object with the car's BoxCollider.
        wp.gameObject.SendMessage("OnTriggerExit", Car().GetComponent<BoxCollider>());
        Do("wait 0.1");
    }

    [Fact]
    public void PointToPointCompletesAtTheLastAndAWrongWayExitCountsNothing()
    {
        StartRace(3, "Time");
        Go();
        // A wrong-way exit at WP0 does not start the route, so WP1 and WP2 after it do not finish.
        ExitBehind("WP0");
        Do("touch WP1", "touch WP2", "wait 0.1");
        Assert.False(Completed());
        Do("touch WP0", "touch WP1");
        // A wrong-way exit at the last waypoint does not finish either; only the forward pass of
        // WP2 below does.
        ExitBehind("WP2");
        Assert.False(Completed());
        Do("touch WP2", "wait 0.1");
        Assert.True(Completed());
    }

    [Fact]
    public void CheckpointsGoInOrderAndTheLastCompletes()
    {
        StartRace(1, "Time");
        Go();
        // Checkpoint 2's collider is off and checkpoint 3 is inactive until the one before is
        // passed; Run captures the host's explanation.
        Assert.Contains("collider is disabled", Run("touch Checkpoint_02"));
        Assert.Contains("is not active", Run("touch Checkpoint_03"));
        Assert.Equal("0 / 3", TextOf("txt_Checkpoints"));
        Do("touch Checkpoint_01", "touch Checkpoint_02", "wait 0.1");
        Assert.Equal("2 / 3", TextOf("txt_Checkpoints"));
        Assert.Equal("Last Checkpoint...", TextOf("messageInGameText"));
        Assert.False(Completed());
        Do("touch Checkpoint_03", "wait 0.1");
        Assert.True(Completed());
        // The tracker is hidden once the last checkpoint is passed.
        Assert.False(Obj("CP_Tracker").activeSelf);
    }

    [Fact]
    public void AfterACrashNeitherCheckpointsNorTheClockChangeTheEnd()
    {
        StartRace(1, "Time");
        Go();
        Do("hit Crate 30");
        Checkpoints();
        // After a crash, checkpoints and more than 65 s of clock change nothing: no completion, no
        // payout, one play and no best time.
        Do("wait 66");
        Assert.Equal("CRASHED!", State());
        Assert.False(Completed());
        Assert.Equal((100, 1, Track.maxTime), (GameData.Coins, Asset(1).TimesPlayedTime, Asset(1).BestTime));
    }

    [Fact]
    public void AfterCompletingACrashChangesNothing()
    {
        StartRace(1, "Time");
        Go();
        Checkpoints();
        Do("wait 0.5");
        // Calling Crashed after completion counts no crash, sets no state, and keeps the payout of
        // 50 and the single play.
        Get<GameManager>("GameManager").Crashed();
        Do("wait 1");
        Assert.Equal((0, "", 150, 1), (GameData.TotalCrashes, State(), GameData.Coins, Asset(1).TimesPlayedTime));
        Assert.True(Completed());
    }
}
