// Scene 1, Garage: the main menu and the garage (GarageManager and its widgets), the camera, the
// confirmation window, the player-name input, the settings panel.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds scene 1 as Boot registers it, wiring each widget into GarageManager, CineCam,
    /// PlayerName, InputFieldHelper or SettingsUI as it is created.
    /// </summary>
    public static void Garage()
    {
        GarageManager gm = Go("GarageManager", null, typeof(GarageManager)).GetComponent<GarageManager>();
        // One entry per CarData asset under Data/CarData, in the order LoadAll returns; unlike the
        // tracks in Boot, they are not sorted here.
        gm.cars = Resources.LoadAll<CarData>("Data/CarData").ToList();

        // Four empty objects at fixed positions serve as the camera's views for the main menu, the
        // garage, paint and wheels.
        CineCam cam = Go("MainCamera", null, typeof(Camera), typeof(CineCam)).GetComponent<CineCam>();
        Set(cam, "carMainView", Go("carMainView", null, new Vector3(0f, 2f, -7f)));
        Set(cam, "carGarageView", Go("carGarageView", null, new Vector3(4f, 2.5f, -5f)));
        Set(cam, "paintView", Go("paintView", null, new Vector3(-4f, 2f, -3f)));
        Set(cam, "wheelsView", Go("wheelsView", null, new Vector3(-3f, 0.8f, 1.5f)));

        // Always on top: the coins.
        Set(gm, "txt_CoinsCount", Txt("txt_CoinsCount", Cnv("topCanvas").transform));

        // The main menu.
        Canvas mainCanvas = Cnv("mainCanvas");
        Transform main = mainCanvas.transform;
        Set(gm, "mainCanvas", mainCanvas);
        Btn("btn_Garage", main, gm.GoToGarage, "GARAGE");
        Set(gm, "btn_LoadLevels", Btn("btn_LoadLevels", main, gm.LoadLevelsLevel, "PLAY"));
        Btn("btn_WatchVideo", main, gm.UI_AttemptWatchAVideo, "FREE COINS");
        Btn("btn_Quit", main, gm.QuitGame, "QUIT");
        // Declared before the settings button so its click can capture it; it is assigned further
        // down, and taps come only after Garage has finished building the scene.
        GameObject settingsPanel = null;
        Btn("btn_Settings", main, () => settingsPanel.SetActive(true), "SETTINGS");
        // Assigned directly, not through Set.
        gm.dbg_DebugLog = Txt("dbg_DebugLog", main);
        // The name widget sits on the main canvas, so it is only reachable while that canvas is
        // enabled.
        PlayerName playerName = Ui("PlayerName", main, typeof(PlayerName)).GetComponent<PlayerName>();
        playerName.playerNameText = Txt("playerNameText", playerName.transform);
        Btn("btn_PlayerName", playerName.transform, playerName.EnableInputPlayerNameField, "EDIT NAME");

        // The garage: disabled until GoToGarage.
        Canvas garageCanvas = Cnv("garageCanvas", null, false);
        Transform garage = garageCanvas.transform;
        Set(gm, "garageCanvas", garageCanvas);
        Set(gm, "btn_PrevCar", Btn("btn_PrevCar", garage, gm.PreviousCar, "<"));
        Set(gm, "btn_NextCar", Btn("btn_NextCar", garage, gm.NextCar, ">"));
        Btn("btn_LeaveGarage", garage, gm.LeaveGarage, "BACK");
        Set(gm, "txt_CarState", Txt("txt_CarState", garage, "NOT AVAILABLE"));
        // Both car-state panels start hidden; unlockCarPanel holds the price text and the buy
        // button.
        Set(gm, "carNotAvailablePanel", Panel("carNotAvailablePanel", garage, false));
        GameObject unlockPanel = Panel("unlockCarPanel", garage, false);
        Set(gm, "unlockCarPanel", unlockPanel);
        Set(gm, "txt_CarUnlockPrice", Txt("txt_CarUnlockPrice", unlockPanel.transform));
        Btn("btn_UnlockCar", unlockPanel.transform, gm.UnlockCar, "BUY CAR");

        // The upgrade panel starts visible under the garage canvas, with one row per upgrade built
        // by UpgradeRow.
        GameObject upgradePanel = Panel("upgradePanel", garage, true);
        Set(gm, "upgradePanel", upgradePanel);
        UpgradeRow(gm, upgradePanel.transform, "Power", "btn_PowerUpgrade", gm.TryUpgradeEnginePower);
        UpgradeRow(gm, upgradePanel.transform, "Steering", "btn_SteeringUpgrade", gm.TryUpgradeSteering);
        UpgradeRow(gm, upgradePanel.transform, "Stability", "btn_StabilityUpgrade", gm.TryUpgradeStability);
        UpgradeRow(gm, upgradePanel.transform, "Nitro", "btn_NitroUpgreade", gm.TryUpgradeNitro);

        // Lock image, label and unlock button for customization; PAINT, SUSPENSION and CAMBER are
        // handed to GarageManager, WHEELS is not.
        Set(gm, "img_CustomizationLock", Img("img_CustomizationLock", garage));
        Set(gm, "txt_CustomizationLabel", Txt("txt_CustomizationLabel", garage, "CUSTOMIZATION"));
        Set(gm, "btn_Customization", Btn("btn_Customization", garage, gm.UnlockCustomiztion, "UNLOCK"));
        Set(gm, "btn_CarColorCust", Btn("btn_CarColorCust", garage, () => gm.ShowCustomizationPanel("CarColor"), "PAINT"));
        Btn("btn_WheelsCust", garage, () => gm.ShowCustomizationPanel("Wheels"), "WHEELS");
        Set(gm, "btn_SuspensionCust", Btn("btn_SuspensionCust", garage, () => gm.ShowCustomizationPanel("Suspension"), "SUSPENSION"));
        Set(gm, "btn_CamberCust", Btn("btn_CamberCust", garage, () => gm.ShowCustomizationPanel("Camber"), "CAMBER"));

        // Colour and paint panel: child 1 the apply button, child 3 -> 0 the paints' content.
        Transform colorPanel = Panel("go_CustomizeCarColorPanel", garage, false).transform;
        Set(gm, "go_CustomizeCarColorPanel", colorPanel);
        // Creation order sets the children: Title 0, apply 1, revert 2, PaintsScroll 3, Colors 4,
        // which gives the indices named above; inserting a widget earlier shifts them.
        Txt("Title", colorPanel, "PAINT");
        Set(gm, "btn_BuyApplyPaintJob", Btn("btn_BuyApplyPaintJob", colorPanel, () => gm.ApplyRevertCarColor("apply"), "SELECT"));
        Btn("btn_RevertCarColor", colorPanel, () => gm.ApplyRevertCarColor("revert"), "BACK");
        Transform paints = Ui("Content", Ui("PaintsScroll", colorPanel).transform).transform;
        // Ten paint buttons; i is the factory's parameter, so each button keeps its own index for
        // PreviewCarPaint.
        Set(gm, "carPaintsList", Many(10, i =>
        {
            Button paint = Btn("Paint_" + i, paints, () => gm.PreviewCarPaint(i));
            Img("Icon", paint.transform);
            Panel("Marker", paint.transform, false);
            // The price text is a child of the Price image, one level below the button.
            Txt("Text", Img("Price", paint.transform).transform);
            return paint;
        }));
        Transform colors = Ui("Colors", colorPanel).transform;
        // One swatch per entry of CarColors.Instance.colors; the list keeps each button's Image.
        Set(gm, "carColorsList", Many(CarColors.Instance.colors.Length, i =>
        {
            Button color = Btn("Color_" + i, colors, () => gm.PreviewCarColor(i));
            Panel("Marker", color.transform, false);
            return color.GetComponent<Image>();
        }));

        // Wheels panel: child 1 the apply button, child 3 the list, child 4 the scrollbar.
        Transform wheelsPanel = Panel("go_CustomizeWheelsPanel", garage, false).transform;
        Set(gm, "go_CustomizeWheelsPanel", wheelsPanel);
        // Children: Title 0, apply 1, revert 2, WheelsList 3, and the Scrollbar 4, which must stay
        // the last one added.
        Txt("Title", wheelsPanel, "WHEELS");
        Set(gm, "btn_BuyApplyWheels", Btn("btn_BuyApplyWheels", wheelsPanel, () => gm.ApplyRevertWheels("apply"), "SELECT"));
        Btn("btn_RevertWheels", wheelsPanel, () => gm.ApplyRevertWheels("revert"), "BACK");
        Transform wheels = Ui("WheelsList", wheelsPanel).transform;
        // One entry per CarWheels.GetWheelsCount; the list holds the GameObjects, each with Frame,
        // Text, Icon and a hidden Marker.
        Set(gm, "carWheelsList", Many(CarWheels.GetWheelsCount, i =>
        {
            Button wheel = Btn("Wheel_" + i, wheels, () => gm.PreviewWheels(i));
            Img("Frame", wheel.transform);
            Txt("Text", wheel.transform);
            Img("Icon", wheel.transform);
            Panel("Marker", wheel.transform, false);
            return wheel.gameObject;
        }));
        Add<Scrollbar>("Scrollbar", wheelsPanel);

        // Suspension: GarageManager tells the sliders apart by their minimums.
        Transform suspPanel = Panel("go_CustomizeSuspensionPanel", garage, false).transform;
        Set(gm, "go_CustomizeSuspensionPanel", suspPanel);
        // All three call PreviewSuspension; their minimums 0.05, 20000 and 2000 must stay distinct
        // for the sliders to be told apart.
        Set(gm, "suspensionSlidersList", new[] {
            Sld("sld_SuspensionDistance", suspPanel, 0.05f, 0.3f, gm.PreviewSuspension),
            Sld("sld_SuspensionSpring", suspPanel, 20000f, 50000f, gm.PreviewSuspension),
            Sld("sld_SuspensionDamper", suspPanel, 2000f, 5000f, gm.PreviewSuspension) });
        Btn("btn_ApplySuspension", suspPanel, () => gm.ApplyRevertSuspension("apply"), "APPLY");
        Btn("btn_RevertSuspension", suspPanel, () => gm.ApplyRevertSuspension("revert"), "BACK");

        Transform camberPanel = Panel("go_CustomizeCamberPanel", garage, false).transform;
        Set(gm, "go_CustomizeCamberPanel", camberPanel);
        // Both share the range -10 to 10, so each has its own handler instead.
        Set(gm, "camberSlidersList", new[] {
            Sld("sld_CamberFront", camberPanel, -10f, 10f, gm.PreviewFrontCamber),
            Sld("sld_CamberRear", camberPanel, -10f, 10f, gm.PreviewRearCamber) });
        Btn("btn_ApplyCamber", camberPanel, () => gm.ApplyRevertCamber("apply"), "APPLY");
        Btn("btn_RevertCamber", camberPanel, () => gm.ApplyRevertCamber("revert"), "BACK");

        // The player-name input window: its canvas stays off until EnterName.
        InputFieldHelper input = Cnv("InputFieldHelper", null, false, typeof(InputFieldHelper)).GetComponent<InputFieldHelper>();
        Set(gm, "inputFieldCanvas", input);
        input.inputFIeld = Add<InputField>("inputFIeld", input.transform);
        input.inputFieldText = Txt("inputFieldText", input.inputFIeld.transform);
        // Points the field at its child text, so the typed text is what inputFieldText shows.
        input.inputFIeld.textComponent = input.inputFieldText;
        // Any change of text, including one made by `type`, calls OnLetterEntered; the new text is
        // not passed on.
        input.inputFIeld.onValueChanged.AddPersistentListener(text => input.OnLetterEntered());
        // Both buttons get no click handler here.
        input.btn_Apply = Btn("btn_Apply", input.transform, null, "OK");
        input.btn_Cancel = Btn("btn_Cancel", input.transform, null, "CANCEL");

        // Settings: SettingsUI fills its controls on enable; the SETTINGS panel opens from the menu.
        SettingsUI settings = Cnv("SettingsUI", null, true, typeof(SettingsUI)).GetComponent<SettingsUI>();
        // The canvas is enabled but the panel starts inactive, so its controls stay unreachable
        // until the SETTINGS button activates it.
        settingsPanel = Panel("SETTINGS", settings.transform, false);
        Transform s = settingsPanel.transform;
        settings.tgl_Controller = Add<ToggleGroup>("tgl_Controller", s);
        string[] controllers = { "tgl_Custom", "tgl_Tilt", "tgl_SteeringWheel" };
        for (int i = 0; i < 3; i++)
        {
            // A copy per iteration, so the listeners keep 0, 1 and 2; a captured i would read 3 in
            // every one after the loop.
            int id = i;
            // Only the toggle switched on chooses (the group switches the others off).
            Tgl(controllers[i], settings.tgl_Controller.transform, settings.tgl_Controller)
                .onValueChanged.AddPersistentListener(on => { if (on) settings.ChooseController(id); });
        }
        settings.tgl_Sfx = Tgl("tgl_Sfx", s);
        settings.sld_Sfx = Sld("sld_Sfx", s, 0f, 1f, settings.SetSFXVolume);
        settings.tgl_Audio = Tgl("tgl_Audio", s);
        settings.sld_Audio = Sld("sld_Audio", s, 0f, 1f, settings.SetAudioVolume);
        settings.sld_CarSfx = Sld("sld_CarSfx", s, 0f, 1f, settings.SetCarSFXVolume);
        settings.sld_AA = Sld("sld_AA", s, 0f, 2f, settings.SetAA);
        // With whole numbers the range 0 to 2 leaves only the values 0, 1 and 2.
        settings.sld_AA.wholeNumbers = true;
        Btn("btn_ApplyAndClose", s, settings.ApplyAndClose, "APPLY");

        Modal();
        // Without an EventSystem, Commands rejects every tap in this scene.
        EventSystem();
    }

    /// <summary>One upgrade row: label, price (in a panel GarageManager shows), the + button, three level bars.</summary>
    static void UpgradeRow(GarageManager gm, Transform parent, string key, string button, UnityAction click)
    {
        // Example: key "Power" gives a row Power with txt_PowerUpgradeLabel "POWER",
        // txt_PowerUpgradePrice inside PowerPrice, the + button and img_PowerUpgrades from
        // PowerLevel_0, 1 and 2.
        Transform row = Ui(key, parent).transform;
        Set(gm, "txt_" + key + "UpgradeLabel", Txt("txt_" + key + "UpgradeLabel", row, key.ToUpper()));
        Set(gm, "txt_" + key + "UpgradePrice", Txt("txt_" + key + "UpgradePrice", Ui(key + "Price", row).transform));
        Set(gm, button, Btn(button, row, click, "+"));
        Set(gm, "img_" + key + "Upgrades", Many(3, i => Img(key + "Level_" + i, row)));
    }
}
