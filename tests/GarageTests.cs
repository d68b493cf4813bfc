/*
 * Drives the garage scene the way a player would. Text commands such as tap, slide, toggle, type
 * and wait go through the World base class's Run, and the tests then read back on-screen text,
 * CarData.Current, the garage car's components and what DataSerializer wrote. Do turns any line
 * the host prints into a failure, so a command that misses its object cannot pass silently. Coin
 * figures follow from the 100-coin balance shown at start, a video reward of 250 and the prices
 * the assertions imply. The last group covers refusals: browsing wrap-around, too few coins, and
 * each way a rewarded video can end.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GarageTests : World
{
    /// <summary>
    /// Divided by 256, so it only equals a level-bar colour built with the same arithmetic.
    /// </summary>
    static readonly Color Green = new Color(95f / 256f, 125f / 256f, 65f / 256f, 1);

    /// <summary>Runs host commands that must all reach their control (no line printed).</summary>
    static void Do(params string[] lines) => Assert.Equal("", Run(lines).Trim());

    /// <summary>Opens the garage and one of its customization panels (input comes back after 0.2 s).</summary>
    static void Panel(string button) => Do("tap btn_Garage", "tap " + button, "wait 0.3");

    /// <summary>
    /// Returns the first controller found, so it relies on only one car being in the scene, which
    /// BrowsingShowsEachCarAndItsLockState checks.
    /// </summary>
    static RCC_CarControllerV3 GarageCar() => Object.FindObjectOfType<RCC_CarControllerV3>();

    /// <summary>
    /// Uses activeInHierarchy, so an object switched on under a hidden parent still counts as not
    /// shown.
    /// </summary>
    static bool Shown(string name) => Obj(name).activeInHierarchy;

    /// <summary>The text under a named object, or under a child of it (a/b).</summary>
    static string Label(string path)
    {
        string[] names = path.Split('/');
        Transform t = Obj(names[0]).transform;
        // The first name is looked up scene-wide with Obj, and each later name goes down one level
        // with Transform.Find; a missing child leaves t null and the next step throws.
        foreach (string child in names.Skip(1)) t = t.Find(child);
        // GetComponentInChildren also checks the object itself, so the Text may sit on the named
        // object or below it.
        return t.GetComponentInChildren<Text>().text;
    }

    /// <summary>Earns the video reward from the main menu with a video that plays to the end.</summary>
    static void EarnByVideo()
    {
        // Queues one video that ends Finished; without this the watch button reports that no video
        // is loaded.
        Advertisement.LoadVideo(ShowResult.Finished);
        // From the 100-coin start this leaves 350, as
        // AFinishedVideoInTheGarageGivesTheRewardAndSavesIt shows.
        Do("tap btn_WatchVideo", "tap YES");
    }

    [Fact]
    public void StartOpensTheMainMenuWithTheSavedCoinsAndQuitEndsTheProgram()
    {
        // Runs the real entry point instead of Run, so the world is reset and the save folder set
        // before Main reads stdin.
        Player.Reset();
        Application.persistentDataPath = saves;
        // Three lines: if Main kept reading after btn_Quit, the second show would print the coins
        // again and Assert.Single would fail.
        System.Console.SetIn(new StringReader("show\ntap btn_Quit\nshow\n"));
        Program.Main();
        string printed = log.ToString();
        Assert.Equal("Garage", Scene());
        Assert.Single(Regex.Matches(printed, "txt_CoinsCount: "));
        Assert.Contains("txt_CoinsCount: 100", printed);
        Assert.Contains("playerNameText: Player", printed);
    }

    [Fact]
    public void BrowsingShowsEachCarAndItsLockState()
    {
        // Car 0 starts unlocked; cars 1 and 2 show NOT AVAILABLE and the unlock panel.
        Do("tap btn_Garage", "tap btn_NextCar");
        Assert.Equal(1, CarData.Current.CarID);
        Assert.Contains("txt_CarState: NOT AVAILABLE", Run("show"));
        Assert.True(Shown("unlockCarPanel"));
        Do("tap btn_NextCar");
        Assert.Equal(2, CarData.Current.CarID);
        Assert.True(Shown("unlockCarPanel"));
        Do("tap btn_PrevCar", "tap btn_PrevCar");
        Assert.Equal(0, CarData.Current.CarID);
        Assert.DoesNotContain("NOT AVAILABLE", Run("show"));
        Assert.True(Shown("upgradePanel"));
        // Switching cars replaces the displayed car instead of adding another.
        Assert.Single(Object.FindObjectsOfType<RCC_CarControllerV3>());
    }

    [Fact]
    public void BuyingACarSpendsItsPriceAndUnlocksIt()
    {
        EarnByVideo();
        // 350 coins after the video and 50 after buying, so car 1 costs 300 here.
        Do("tap btn_Garage", "tap btn_NextCar", "tap btn_UnlockCar");
        Assert.Equal("50", TextOf("txt_CoinsCount"));
        Assert.True(CarData.Current.CarIsUnlocked);
        Assert.False(Shown("txt_CarState"));
        Assert.True(Shown("upgradePanel"));
    }

    [Fact]
    public void AnUpgradeAskedAndConfirmedSpendsTurnsABarAndMovesThePriceOn()
    {
        // The question shows the first engine step's price; nothing is spent until YES.
        Do("tap btn_Garage", "tap btn_PowerUpgrade");
        Assert.Equal("UPGRADE ENGINE?\nPRICE 50", TextOf("question"));
        Do("tap YES");
        // 100 - 50 leaves 50, the first level bar turns green and the next step is offered at 150.
        Assert.Equal("50", TextOf("txt_CoinsCount"));
        Assert.Equal(Green, Get<Image>("PowerLevel_0").color);
        Assert.NotEqual(Green, Get<Image>("PowerLevel_1").color);
        Assert.Equal("150", TextOf("txt_PowerUpgradePrice"));
        Assert.Equal(1, CarData.Current.EnginePowerUpgradeID);
    }

    [Fact]
    public void APreviewedColourAndABoughtPaintAreAppliedToTheCar()
    {
        Panel("btn_CarColorCust");
        // Tapping a colour or paint only previews it; the button reads BUY because paint 1 is not
        // owned.
        Do("tap Color_2", "tap Paint_1");
        Assert.Equal("BUY", Label("btn_BuyApplyPaintJob"));
        // The confirmed purchase takes the balance from 100 to 20 and marks paint 1 as owned.
        Do("tap btn_BuyApplyPaintJob", "tap YES");
        Assert.Equal("20", TextOf("txt_CoinsCount"));
        Assert.Equal("OWN", Label("Paint_1/Price"));
        // Once owned, the same button applies without a question; this writes both ids and
        // textures to the car material and closes the panel.
        Do("tap btn_BuyApplyPaintJob");
        CarData car = CarData.Current;
        Assert.Equal((2, 1), (car.CarColorID, car.CarPaintID));
        Assert.Same(CarColors.GetMatCap(2), car.CarMaterial.GetTexture("_Matcap"));
        Assert.Same(car.GetCarPaintTexture(1), car.CarMaterial.GetTexture("_Texture"));
        Assert.False(Shown("go_CustomizeCarColorPanel"));
    }

    [Fact]
    public void BoughtWheelsAreSelectedAndPutOnTheGarageCar()
    {
        Panel("btn_WheelsCust");
        // Wheel 1 costs 90, taking 100 down to 10.
        Do("tap Wheel_1", "tap btn_BuyApplyWheels", "tap YES");
        Assert.Equal("10", TextOf("txt_CoinsCount"));
        // Saved explicitly here so the unlock flag can be read back from car 0's file.
        CarData.Current.TrySave();
        DataSerializer.LoadCarData(0, out CarDataS saved);
        Assert.True(saved.wheelUnlocked[1]);
        // The second tap applies the now-owned wheels.
        Do("tap btn_BuyApplyWheels");
        Assert.Equal(1, CarData.Current.WheelsID);
        Assert.All(GarageCar().allWheelColliders, w =>
            Assert.Same(CarWheels.GetRimMesh(1), w.wheelModel.GetChild(1).GetComponent<MeshFilter>().sharedMesh));
        // Without distinct rims, the check above would pass even if no rim were swapped.
        Assert.NotSame(CarWheels.GetRimMesh(0), CarWheels.GetRimMesh(1));
    }

    [Fact]
    public void SlidSuspensionIsAppliedToTheCarAndItsData()
    {
        Panel("btn_SuspensionCust");
        // Slider values reach CarData and the wheels only when Apply is tapped.
        Do("slide sld_SuspensionDistance 0.1", "slide sld_SuspensionSpring 30000", "slide sld_SuspensionDamper 4000", "tap btn_ApplySuspension");
        CarData car = CarData.Current;
        Assert.Equal((0.1f, 30000f, 4000f), (car.SuspensionDistance, car.SuspensionSpringForce, car.SuspensionSpringDamper));
        Assert.All(GarageCar().GetComponentsInChildren<WheelCollider>(), w =>
            Assert.Equal((0.1f, 30000f, 4000f), (w.suspensionDistance, w.suspensionSpring.spring, w.suspensionSpring.damper)));
    }

    [Fact]
    public void SlidCamberIsAppliedFrontAndRearApart()
    {
        Panel("btn_CamberCust");
        Do("slide sld_CamberFront 3", "slide sld_CamberRear -2", "tap btn_ApplyCamber");
        Assert.Equal((3f, -2f), (CarData.Current.CamberFront, CarData.Current.CamberRear));
        RCC_CarControllerV3 rcc = GarageCar();
        // The order is front left, front right, rear left, rear right, so fronts take the front
        // value and rears the rear one.
        Assert.Equal(new[] { 3f, 3f, -2f, -2f }, new[] { rcc.FrontLeftWheelCollider, rcc.FrontRightWheelCollider,
            rcc.RearLeftWheelCollider, rcc.RearRightWheelCollider }.Select(w => w.camber));
    }

    [Fact]
    public void AFinishedVideoInTheGarageGivesTheRewardAndSavesIt()
    {
        Advertisement.LoadVideo(ShowResult.Finished);
        Do("tap btn_WatchVideo");
        Assert.Equal("WATCH A VIDEO TO EARN 250 COINS ?", TextOf("question"));
        Do("tap YES");
        // 100 + 250 = 350, shown, announced and written to the game save.
        Assert.Equal("350", TextOf("txt_CoinsCount"));
        Assert.Equal("+ 250 COINS!", TextOf("notifyText"));
        DataSerializer.LoadGameData(out GameDataS saved);
        Assert.Equal(350, saved.coins);
    }

    [Fact]
    public void ATypedNameUpToTenLettersIsShownAndSaved()
    {
        // The input object is named inputFIeld in the scene. Twelve typed characters are cut to
        // the first ten.
        Do("tap btn_PlayerName", "type inputFIeld SpeedRacer99", "tap btn_Apply");
        Assert.Equal("SpeedRacer", TextOf("playerNameText"));
        // Applying hides the input helper by disabling its canvas.
        Assert.False(Get<Canvas>("InputFieldHelper").enabled);
        DataSerializer.LoadGameData(out GameDataS saved);
        Assert.Equal("SpeedRacer", saved.playerName);
    }

    [Fact]
    public void ChosenSettingsTakeEffectAndAreSavedOnApply()
    {
        // Toggling tilt selects the Mobile controller with accelerometer steering, saved as
        // controllerID 1. An AA slider value of 2 gives antiAliasing 4, while the save keeps 2.
        Do("tap btn_Settings", "toggle tgl_Tilt", "slide sld_AA 2", "slide sld_Sfx 0.3", "slide sld_Audio 0.6", "tap btn_ApplyAndClose");
        Assert.Equal(RCC_Settings.ControllerType.Mobile, RCC_Settings.Instance.controllerType);
        Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
        Assert.Equal(4, QualitySettings.antiAliasing);
        Assert.Equal((0.3f, 0.6f), (AudioManager.Instance.sfxSource.volume, AudioManager.Instance.musicSource.volume));
        Assert.False(Shown("SETTINGS"));
        DataSerializer.LoadGameSettings(out SettingsData saved);
        Assert.Equal((1, 2, 0.3f, 0.6f), (saved.controllerID, saved.AA, saved.sfxVolume, saved.audioVolume));
    }

    [Fact]
    public void GarageAndMenuSwitchCanvasesAndMoveTheCamera()
    {
        // In each mode the camera moves to the exact position of that mode's view marker.
        Transform cam = Obj("MainCamera").transform;
        Do("tap btn_Garage");
        Assert.False(Get<Canvas>("mainCanvas").enabled);
        Assert.True(Get<Canvas>("garageCanvas").enabled);
        Assert.Equal(Obj("carGarageView").transform.position, cam.position);
        Do("tap btn_LeaveGarage");
        Assert.True(Get<Canvas>("mainCanvas").enabled);
        Assert.False(Get<Canvas>("garageCanvas").enabled);
        Assert.Equal(Obj("carMainView").transform.position, cam.position);
    }

    // ---- rules and error paths ------------------------------------------------------------------

    [Fact]
    public void BrowsingWrapsAroundBothEnds()
    {
        // Previous from car 0 wraps to 2 and next from 2 back to 0, so three cars are browsed.
        Do("tap btn_Garage", "tap btn_PrevCar");
        Assert.Equal(2, CarData.Current.CarID);
        Do("tap btn_NextCar");
        Assert.Equal(0, CarData.Current.CarID);
    }

    [Fact]
    public void AnUpgradeShortOfCoinsOffersTheVideoInstead()
    {
        // After the first upgrade 50 coins remain against a price of 150, so the second tap offers
        // a video instead.
        Do("tap btn_Garage", "tap btn_PowerUpgrade", "tap YES", "tap btn_PowerUpgrade");
        Assert.Equal("NOT ENOUGH COINS!\nWATCH A VIDEO TO GET 250 ?", TextOf("question"));
        Advertisement.LoadVideo(ShowResult.Finished);
        Do("tap YES");
        // The video adds 250 (50 to 300) but does not buy the upgrade, which stays at step 1.
        Assert.Equal("300", TextOf("txt_CoinsCount"));
        Assert.Equal(1, CarData.Current.EnginePowerUpgradeID);
    }

    [Fact]
    public void ACarDearerThanTheCoinsStaysLocked()
    {
        // 100 coins cannot pay for car 1, so balance, lock and NOT AVAILABLE stay as they were.
        Do("tap btn_Garage", "tap btn_NextCar", "tap btn_UnlockCar");
        Assert.Equal("100", TextOf("txt_CoinsCount"));
        Assert.False(CarData.Current.CarIsUnlocked);
        Assert.True(Shown("txt_CarState"));
    }

    [Fact]
    public void WithNoVideoLoadedThePlayerIsTold()
    {
        // No LoadVideo call, so no video is queued.
        Do("tap btn_WatchVideo", "tap YES");
        Assert.Equal("COULD NOT PLAY VIDEO !\nNO VIDEO LOADED!", TextOf("notifyText"));
        Assert.Equal("100", TextOf("txt_CoinsCount"));
    }

    [Fact]
    public void AdsNotInitializedAreStartedAgainAndThePlayerIsTold()
    {
        // Returns the ad service to uninitialized; the failed attempt both reports no connection
        // and initializes it again.
        Advertisement.ResetForNewWorld();
        Do("tap btn_WatchVideo", "tap YES");
        Assert.Equal("COULD NOT PLAY VIDEO !\nNO INTERNET CONNECTION!", TextOf("notifyText"));
        Assert.True(Advertisement.isInitialized);
    }

    [Fact]
    public void ASkippedVideoIsOnlyLogged()
    {
        // A skipped video pays nothing and opens no panel; its only trace is a log line.
        Advertisement.LoadVideo(ShowResult.Skipped);
        Do("tap btn_WatchVideo", "tap YES");
        Assert.Contains("VIDEO WAS SKIPPED", log.ToString());
        Assert.False(Shown("notifyPanel"));
        Assert.Equal("100", TextOf("txt_CoinsCount"));
    }

    [Fact]
    public void AFailedVideoTellsOfAnUnknownError()
    {
        Advertisement.LoadVideo(ShowResult.Failed);
        Do("tap btn_WatchVideo", "tap YES");
        Assert.Equal("COULD NOT PLAY VIDEO !\nUNKNOWN ERROR. TRY NEXT TIME!", TextOf("notifyText"));
        Assert.Equal("100", TextOf("txt_CoinsCount"));
    }
}
