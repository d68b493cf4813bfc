// Scenes 3..: one race scene per track asset, varying by the track's TimeAttackMode: GameManager
// (spawn point first), UIManager and its canvases, TrackSetup, CP_Tracker, checkpoints or
// waypoints, pickups, boost field, gate, crate, the CrossPlatformInput virtual buttons.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static partial class Scenes
{
    /// <summary>
    /// Built by the closure Boot registers for each track; First throws when no loaded track has
    /// this ID, and Boot only passes IDs it found.
    /// </summary>
    public static void Race(int trackId)
    {
        // The mode picks the course built further down: checkpoints, waypoints, or neither.
        TimeAttackMode mode = Resources.LoadAll<Track>("Data/TracksData").First(t => t.TrackID == trackId)._TimeAttackMode;

        TrackSetup setup = Go("TrackSetup", null, typeof(TrackSetup)).GetComponent<TrackSetup>();
        GameManager gm = Go("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        // The spawn point is GameManager's first child, at the origin, 10 units before WP0 and 50
        // before the first checkpoint.
        Go("SpawnPoint", gm.transform, Vector3.zero);
        UIManager ui = Go("UIManager", null, typeof(UIManager)).GetComponent<UIManager>();
        Set(gm, "uiManager", ui);

        // CANVAS_INFO: the mode's info panel and the Start button.
        Transform info = RaceCanvas(ui, "canvasInfo", "CANVAS_INFO");
        Set(ui, "infoTrackType", Txt("infoTrackType", info));
        Set(ui, "infoBest", Txt("infoBest", info));
        Set(ui, "infoStars", Many(5, i => Img("infoStar_" + i, info, false)));
        Set(ui, "infoTargets", Many(5, i => Txt("infoTarget_" + i, info)));
        Set(ui, "infoTargetCoins", Many(5, i => Txt("infoTargetCoins_" + i, info)));
        Set(ui, "infoFields", Many(3, i => Txt("infoField_" + i, info)));
        // A list of one label, the one on the info canvas.
        setup.trackTypeLabels = new List<Text> { Txt("txt_TrackTypeLabel", info) };
        // Tapping START raises the CrossPlatformInput button "Start" instead of calling a method.
        VirtualButton("Start", info, "START");

        // CANVAS_INGAME: timer, scores, counters, messages, nitro, pause.
        Transform ingame = RaceCanvas(ui, "canvasInGame", "CANVAS_INGAME");
        Set(ui, "trackType", Txt("trackType", ingame));
        // Group stores the new object in the UIManager field of the same name and returns its
        // transform for the children.
        Transform timer = Group(ui, "group_Timer", ingame);
        Set(ui, "timer", Txt("timer", timer));
        Set(ui, "timerProgress", Img("timerProgress", timer));
        Set(ui, "timerHand", Img("timerHand", timer));
        Set(ui, "totalScore", Txt("totalScore", Group(ui, "group_TotalScore", ingame)));
        Transform drift = Group(ui, "group_DriftScore", ingame);
        Set(ui, "driftScore", Txt("driftScore", drift));
        Transform multi = Ui("group_DriftMulti", drift).transform;
        Set(ui, "driftMulti", Txt("driftMulti", multi));
        Set(ui, "driftMultiProgressBar", Img("driftMultiProgressBar", multi));
        // The in-race coin count starts as "0".
        Set(ui, "coins", Txt("coins", Group(ui, "group_Coins", ingame), "0"));
        Set(ui, "airTimeScore", Txt("airTimeScore", Group(ui, "group_AirTime", ingame)));
        Set(ui, "onTrackScore", Txt("onTrackScore", Group(ui, "group_OnTrack", ingame)));
        Set(ui, "otherScoreTotal", Txt("otherScoreTotal", Group(ui, "group_Other", ingame)));
        // Each counter holds its label at child 0 and the text UIManager writes at child 1.
        Counter(ui, "group_Checkpoints", ingame, "CHECKPOINTS", "txt_Checkpoints");
        Counter(ui, "group_Laps", ingame, "LAPS", "txt_Laps");
        Transform message = Group(ui, "messageInGameGroup", ingame);
        Set(ui, "messageInGameLabel", Txt("messageInGameLabel", message, "MESSAGE"));
        Set(ui, "messageInGameText", Txt("messageInGameText", message));
        // Nitro widgets are public UIManager fields set directly; btn_Nitro gets no click handler.
        ui.img_NitroBG = Img("img_NitroBG", ingame);
        ui.img_NitroBar = Img("img_NitroBar", ui.img_NitroBG.transform);
        ui.btn_Nitro = Btn("btn_Nitro", ingame, null, "NITRO");
        ui.txt_NitrosCount = Txt("txt_NitrosCount", ingame);
        Btn("btn_Pause", ingame, ui.PauseGame, "II");
        Set(ui, "rccDashBoard", Go("RCC_DashboardInputs", ingame, typeof(RCC_DashboardInputs)));

        // CANVAS_COMPLETE: results, targets and stars, coins, the video button and the way on.
        Transform complete = RaceCanvas(ui, "canvasComplete", "CANVAS_COMPLETE");
        Set(ui, "trackType2", Txt("trackType2", complete));
        Set(ui, "targets", Many(5, i => Txt("target_" + i, complete)));
        Set(ui, "stars", Many(5, i => Img("star_" + i, complete, false)));
        Set(ui, "best", Txt("best", complete));
        Set(ui, "current", Txt("current", complete));
        Set(ui, "newRecord", Img("newRecord", complete, false));
        Set(ui, "coinsCurrentLabel", Txt("coinsCurrentLabel", complete));
        // coinsCurrent carries Text, CanvasGroup and CanvasGroupControl together, not a Text
        // alone.
        Set(ui, "coinsCurrent", Ui("coinsCurrent", complete, typeof(Text), typeof(CanvasGroup), typeof(CanvasGroupControl)));
        Set(ui, "coinsTotalLabel", Txt("coinsTotalLabel", complete, "COINS"));
        Set(ui, "coinsTotal", Txt("coinsTotal", complete));
        Button video = VirtualButton("ShowRewardedVideo", complete, "DOUBLE COINS");
        // Deactivated before it is stored, so a tap reports "not active" until something activates
        // it.
        video.gameObject.SetActive(false);
        Set(ui, "btn_WatchVideo", video);
        // The same three virtual buttons are built again under the completion-state canvas; both
        // copies raise the same named CrossPlatformInput buttons.
        VirtualButtons(complete);

        // CANVAS_COMPLETION_STATE: child 0 holds the "complete" text (0) and the state text (1).
        Transform state = RaceCanvas(ui, "canvasCompletionState", "CANVAS_COMPLETION_STATE", true);
        Transform stateTexts = Ui("StateTexts", state).transform;
        // Both texts exist but start disabled, so Show lists neither.
        Txt("txt_Complete", stateTexts, "COMPLETE!").enabled = false;
        Txt("txt_State", stateTexts).enabled = false;
        VirtualButtons(state);

        // The pause canvas, hidden until PauseGame.
        Transform pause = RaceCanvas(ui, "canvasPause", "CANVAS_PAUSE", true);
        // The whole pause canvas object is deactivated, so its buttons report "not active" until
        // PauseGame.
        pause.gameObject.SetActive(false);
        Btn("btn_Unpause", pause, ui.UnpauseGame, "RESUME");
        Btn("btn_PauseRestart", pause, ui.Restart, "RESTART");
        Btn("btn_PauseLoadMenu", pause, ui.LoadMenu, "MENU");
        Btn("btn_PauseGarage", pause, ui.GotoGarage, "GARAGE");

        // The course: checkpoints, waypoints (laps, finish line) or nothing (until out), 50 m apart along z.
        GameObject tracker = Go("CP_Tracker", null, typeof(CP_Tracker));
        Go("Arrow", tracker.transform, typeof(MeshRenderer));
        // Fresh lists; only the checkpoints mode fills the time list, and the drift list stays
        // empty.
        setup.objectsToEnableTime = new List<GameObject>();
        setup.objectsToEnableDrift = new List<GameObject>();
        if (mode == TimeAttackMode.checkpoints)
        {
            CheckpointsManager cps = Go("CheckpointsManager", null, typeof(CheckpointsManager)).GetComponent<CheckpointsManager>();
            // Checkpoint_01 at z 50, Checkpoint_02 at 100, Checkpoint_03 at 150.
            cps.checkpoints = Many(3, i => Checkpoint(cps, "Checkpoint_" + (i + 1).ToString("00"), new Vector3(0f, 0f, 50f * (i + 1)))).ToList();
            // Drift on this track is free roam: the checkpoints and their arrow are time attack's.
            setup.objectsToEnableTime.AddRange(new[] { cps.gameObject, tracker });
        }
        else if (mode == TimeAttackMode.laps || mode == TimeAttackMode.toFinishLine)
        {
            WaypointSystem waypoints = Go("WaypointSystem", null, typeof(WaypointSystem)).GetComponent<WaypointSystem>();
            // A circuit only for laps; toFinishLine uses the same waypoints without one.
            waypoints.circuitTrack = mode == TimeAttackMode.laps;
            Set(waypoints, "gameManager", gm);
            for (int i = 0; i < 3; i++)
            {
                // WaypointSystem names them WP0, WP1, WP2 on enable.
                GameObject wp = Go("WP" + i, waypoints.transform, new Vector3(0f, 0f, 10f + 50f * i), typeof(BoxCollider), typeof(WaypointController));
                wp.GetComponent<BoxCollider>().isTrigger = true;
                wp.GetComponent<BoxCollider>().size = new Vector3(20f, 5f, 1f);
                // The index becomes the type, so WP0 to WP2 take the enum's values 0, 1 and 2 in
                // order.
                wp.GetComponent<WaypointController>().type = (WaypointController.CheckpointType)i;
            }
        }

        // Pickups, a boost field, a gate with its trigger, a crate.
        Set(Pickup<Coin>("Coin_Single", new Vector3(0f, 0.5f, 20f), CollectableType.coin), "coinType", CoinType.single);
        Set(Pickup<Coin>("Coin_Double", new Vector3(0f, 0.5f, 30f), CollectableType.coin), "coinType", CoinType.doulbe);
        Set(Pickup<Coin>("Coin_Big", new Vector3(0f, 0.5f, 40f), CollectableType.coin), "coinType", CoinType.big);
        Pickup<Nitro>("Nitro", new Vector3(2f, 0.5f, 25f), CollectableType.nitro);
        // The boost field is a trigger at z 60, after every checkpoint but the last.
        Go("GroundBoostField", null, new Vector3(0f, 0f, 60f), typeof(BoxCollider), typeof(GroundBoostField)).GetComponent<BoxCollider>().isTrigger = true;
        // The gate is a solid collider with its Animator disabled, so it stays put until something
        // enables the Animator.
        GameObject gate = Go("Gate", null, new Vector3(0f, 1.5f, 80f), typeof(BoxCollider), typeof(MeshRenderer), typeof(Animator));
        gate.GetComponent<Animator>().enabled = false;
        // The unlocker's trigger sits at z 70, 10 units before the gate it targets.
        Unlocker unlocker = Go("Unlocker", null, new Vector3(0f, 0f, 70f), typeof(BoxCollider), typeof(Unlocker)).GetComponent<Unlocker>();
        unlocker.GetComponent<BoxCollider>().isTrigger = true;
        Set(unlocker, "unlockType", UnlockType.code);
        Set(unlocker, "objToUnlock", gate);
        Go("Crate", null, new Vector3(3f, 0.5f, 90f), typeof(BoxCollider), typeof(MeshRenderer), typeof(Crate));

        // Scene helpers: camera effects, a moving obstacle, a clickable sign, the FPS label.
        GameObject camera = Go("RaceCamera", null, new Vector3(0f, 3f, -8f), typeof(Camera), typeof(EnableCameraDepthTexture), typeof(CameraOverlay));
        Go("Overlay", camera.transform, new Vector3(0f, 3f, -7f), typeof(MeshFilter), typeof(MeshRenderer));
        CubeMover cube = Go("MovingCube", null, new Vector3(-5f, 0.5f, 100f), typeof(BoxCollider), typeof(MeshRenderer), typeof(CubeMover)).GetComponent<CubeMover>();
        // xSpeed 2 and maxMovement 10 for the moving cube at x -5.
        cube.xSpeed = 2f;
        cube.maxMovement = 10f;
        // The billboard's collider makes it a target for `tap Billboard`, which sends OnMouseDown
        // to it.
        Go("Billboard", null, new Vector3(-8f, 3f, 30f), typeof(BoxCollider), typeof(MeshRenderer), typeof(DisableRendererOnMouseDown), typeof(EditModeGridSnap));
        Go("Fps", null, typeof(Fps));

        // Needed for the race buttons to take taps.
        EventSystem();
    }

    /// <summary>A race canvas with the CanvasGroup and CanvasGroupControl UIManager shows it through.</summary>
    static Transform RaceCanvas(UIManager ui, string field, string name, bool animator = false)
    {
        // Completion-state and pause canvases add an Animator; every race canvas gets CanvasGroup
        // and CanvasGroupControl.
        Canvas canvas = animator ? Cnv(name, ui.transform, true, typeof(CanvasGroup), typeof(CanvasGroupControl), typeof(Animator))
                                 : Cnv(name, ui.transform, true, typeof(CanvasGroup), typeof(CanvasGroupControl));
        Set(ui, field, canvas);
        return canvas.transform;
    }

    static Transform Group(UIManager ui, string field, Transform parent)
    {
        // The group object is named after the UIManager field it fills.
        GameObject group = Ui(field, parent);
        Set(ui, field, group);
        return group.transform;
    }

    /// <summary>A counter group: child 0 its label, child 1 the "x / y" text UIManager writes.</summary>
    static void Counter(UIManager ui, string field, Transform parent, string label, string text)
    {
        // The label goes in first so the text lands at child 1.
        Transform group = Group(ui, field, parent);
        Txt("label", group, label);
        Txt(text, group);
    }

    /// <summary>A CrossPlatformInput virtual button: its tap is the button-up GameManager polls.</summary>
    static Button VirtualButton(string name, Transform parent, string label) =>
        Btn(name, parent, () => CrossPlatformInputManager.SetButtonUp(name), label);

    /// <summary>
    /// Built under both the completion and the completion-state canvases.
    /// </summary>
    static void VirtualButtons(Transform parent)
    {
        VirtualButton("Restart", parent, "RESTART");
        VirtualButton("LoadMenu", parent, "MENU");
        VirtualButton("GotoGarage", parent, "GARAGE");
    }

    static Checkpoint Checkpoint(CheckpointsManager manager, string name, Vector3 at)
    {
        // Each checkpoint is a 20 by 5 by 1 trigger across the course with an Animator, a Label
        // child and a Border image.
        GameObject go = Go(name, manager.transform, at, typeof(BoxCollider), typeof(Animator), typeof(Checkpoint));
        go.GetComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<BoxCollider>().size = new Vector3(20f, 5f, 1f);
        Checkpoint cp = go.GetComponent<Checkpoint>();
        Set(cp, "cpLabel", Go("Label", go.transform, typeof(CanvasGroup)));
        Set(cp, "border", Img("Border", go.transform));
        Set(cp, "cpManager", manager);
        // An empty sprite array.
        Set(cp, "allSprites", new Sprite[0]);
        return cp;
    }

    static T Pickup<T>(string name, Vector3 at, CollectableType type) where T : Collectable
    {
        // Each pickup is a trigger box with a renderer; its CollectableType is stored on the
        // component.
        T pickup = Go(name, null, at, typeof(MeshRenderer), typeof(BoxCollider), typeof(T)).GetComponent<T>();
        pickup.GetComponent<BoxCollider>().isTrigger = true;
        Set(pickup, "type", type);
        return pickup;
    }
}
